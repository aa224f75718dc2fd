#!/usr/bin/env bash
# Builds the library into bin/, then serves this example site on 127.0.0.1 with Debian's
# fastcgi-mono-server4 behind nginx-light. Port: first argument, else $PORT, else 8080.
set -euo pipefail
site=$(cd "$(dirname "$0")" && pwd)
port=${1:-${PORT:-8080}}
fcgi_port=$((port + 1))
dotnet build "$site/example.csproj" -nologo -v quiet
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
worker_processes 1;
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events { }
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    server {
        listen 127.0.0.1:$port;
        root $site;
        index Default.aspx;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_index Default.aspx;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$fcgi_port;
        }
    }
}
CONF
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fcgi_port > "$run/fastcgi.log" 2>&1 &
fcgi=$!
trap 'kill $fcgi 2>/dev/null; rm -rf "$run"' EXIT
echo "BelteMex example: http://127.0.0.1:$port/Default.aspx"
nginx -c "$run/nginx.conf"
