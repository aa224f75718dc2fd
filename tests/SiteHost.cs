/*
 * Hosts a temporary copy of the example site in its own ASP.NET application domain and drives its
 * pages without a web server. Start builds each named copy once and caches the remote Site proxy,
 * so tests that use the same name share one application and its state. Request hands a Worker to
 * HttpRuntime, which writes the page into a StringWriter and reports the status and Location
 * through overridden callbacks. The caller then blocks on the worker's event until EndOfRequest
 * fires. PostBack scrapes the hidden state fields from an earlier body and posts them together
 * with new fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;

namespace BelteMex.Tests
{
    /// <summary>What a request to the site answered.</summary>
    [Serializable]
    public class SiteResponse
    {
        /// <summary>
        /// Serializable so the answer is copied back by value from the hosting domain; 200 unless
        /// the runtime reported another code through SendStatus.
        /// </summary>
        public int Status;
        /// <summary>
        /// Value of the Location response header, null when the page sent none.
        /// </summary>
        public string Location;
        public string Body;
    }

    /// <summary>
    /// Runs the example site's pages in-process: a copy of example/ with this build's assemblies
    /// in its bin/, hosted by ASP.NET in its own application domain.
    /// </summary>
    public class Site : MarshalByRefObject
    {
        /// <summary>
        /// Keyed by the name given to Start, and also used as the lock, so concurrent starts with
        /// one name build and host a single copy.
        /// </summary>
        private static readonly Dictionary<string, Site> Sites = new Dictionary<string, Site>();

        /// <summary>A copy of the example site; change, when given, edits the copy before it starts.</summary>
        public static Site Start(string name, Action<string> change = null)
        {
            lock (Sites)
            {
                Site site;
                // A later Start with an existing name returns the cached site and ignores its
                // change argument.
                if (!Sites.TryGetValue(name, out site))
                {
                    string here = AppDomain.CurrentDomain.BaseDirectory;
                    // The example folder sits four levels above the test output folder and Pages
                    // three levels above; files from Pages overwrite same-named files copied from
                    // example.
                    string example = Path.GetFullPath(Path.Combine(here, "../../../../example"));
                    // The GUID gives every new site its own folder, so a copy from an earlier run
                    // is never reused.
                    string root = Path.Combine(Path.GetTempPath(), "BelteMexSite-" + name + "-" + Guid.NewGuid().ToString("N"));
                    Copy(example, root);
                    Copy(Path.GetFullPath(Path.Combine(here, "../../../Pages")), root);
                    Directory.CreateDirectory(Path.Combine(root, "bin"));
                    // The build's assemblies go into bin/ so the hosted domain can load Site,
                    // Worker and the controls under test.
                    foreach (string dll in Directory.GetFiles(here, "*.dll"))
                        File.Copy(dll, Path.Combine(root, "bin", Path.GetFileName(dll)), true);
                    // Runs after every file is in place, so it can edit or replace anything before
                    // ASP.NET first reads the copy.
                    if (change != null)
                        change(root);
                    // Creates a new application domain rooted at the copy at virtual path / and
                    // returns a proxy to a Site made inside it; calls on it run there.
                    site = (Site)ApplicationHost.CreateApplicationHost(typeof(Site), "/", root);
                    Sites[name] = site;
                }
                return site;
            }
        }

        /// <summary>
        /// Recursive copy that overwrites existing files and skips subfolders named bin or obj at
        /// every depth.
        /// </summary>
        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(from))
                if (Path.GetFileName(dir) != "bin" && Path.GetFileName(dir) != "obj")
                    Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        /// <summary>
        /// A null lease never expires, so the cached proxy stays usable however long tests leave it
        /// idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>GETs a page, or POSTs form data to it when form is given.</summary>
        public SiteResponse Request(string page, string query = "", string form = null)
        {
            StringWriter output = new StringWriter();
            Worker worker = new Worker(page, query, output, form);
            // The runtime may end the request on another thread, so Done is awaited before status
            // and output are read.
            HttpRuntime.ProcessRequest(worker);
            worker.Done.WaitOne(TimeSpan.FromSeconds(60));
            return new SiteResponse { Status = worker.Status, Location = worker.Location, Body = output.ToString() };
        }

        /// <summary>POSTs fields back to a page, with the view state and event validation of the body it answered.</summary>
        public SiteResponse PostBack(string page, string body, string fields)
        {
            // Copying these hidden fields makes the post arrive as a postback from the exact page
            // that was answered; a field not found is simply not sent.
            foreach (string name in new[] { "__VIEWSTATE", "__EVENTVALIDATION" })
            {
                // Matches only the attribute order name, id, value; the captured group is the raw
                // value between the quotes.
                Match state = Regex.Match(body, "name=\"" + name + "\" id=\"" + name + "\" value=\"([^\"]*)\"");
                if (state.Success)
                    fields += "&" + name + "=" + HttpUtility.UrlEncode(state.Groups[1].Value);
            }
            // fields must already be URL-encoded name=value pairs joined by ampersands.
            return Request(page, "", fields);
        }

        /// <summary>
        /// Synthetic request: a form body turns it into a POST, status and Location are captured
        /// from the runtime's callbacks, and Done is signalled when the request ends.
        /// </summary>
        private class Worker : SimpleWorkerRequest
        {
            private readonly byte[] _body;
            public readonly System.Threading.ManualResetEvent Done = new System.Threading.ManualResetEvent(false);
            public int Status = 200;
            public string Location;

            public Worker(string page, string query, TextWriter output, string form)
                : base(page, query, output)
            {
                // A null form means no body, which selects GET and withholds the content headers
                // below.
                _body = form == null ? null : Encoding.UTF8.GetBytes(form);
            }

            public override string GetHttpVerbName()
            {
                return _body == null ? "GET" : "POST";
            }

            /// <summary>
            /// For a POST only content type and length are supplied, so ASP.NET parses the body as
            /// form fields; every other header comes from the base request.
            /// </summary>
            public override string GetKnownRequestHeader(int index)
            {
                if (_body != null && index == HeaderContentType)
                    return "application/x-www-form-urlencoded";
                if (_body != null && index == HeaderContentLength)
                    return _body.Length.ToString();
                return base.GetKnownRequestHeader(index);
            }

            public override byte[] GetPreloadedEntityBody()
            {
                return _body;
            }

            /// <summary>
            /// The whole body is handed over up front, so the runtime has nothing more to read.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded()
            {
                return _body != null;
            }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                Status = statusCode;
            }

            /// <summary>
            /// Only Location is kept; every other response header is dropped.
            /// </summary>
            public override void SendKnownResponseHeader(int index, string value)
            {
                if (index == HeaderLocation)
                    Location = value;
            }

            /// <summary>
            /// Base handling runs first, then Done releases the thread waiting in Request.
            /// </summary>
            public override void EndOfRequest()
            {
                base.EndOfRequest();
                Done.Set();
            }
        }
    }
}
