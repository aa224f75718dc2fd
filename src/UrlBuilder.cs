/*
 * Extends UriBuilder with an editable query-string dictionary. The constructors that take a whole
 * URI, URI string or page parse the query into the dictionary, while the scheme and host
 * constructors leave it empty. Callers edit QueryString and then call ToString or Navigate, and
 * both rebuild Query from the dictionary before they read the URI. Navigate redirects the current
 * HTTP response to the resulting path and query.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;

namespace BelteMex
{
    public class UrlBuilder : UriBuilder
    {
        /// <summary>
        /// Created lazily by QueryString or PopulateQueryString. Because it is a StringDictionary,
        /// its keys are stored in lower case.
        /// </summary>
        private StringDictionary _queryString;

        public UrlBuilder()
        {
        }

        public UrlBuilder(string uri)
            : base(uri)
        {
            PopulateQueryString();
        }

        public UrlBuilder(Uri uri)
            : base(uri)
        {
            PopulateQueryString();
        }

        public UrlBuilder(Page page)
            : base(page.Request.Url.AbsoluteUri)
        {
            PopulateQueryString();
        }

        public UrlBuilder(string schemeName, string hostName)
            : base(schemeName, hostName)
        {
        }

        public UrlBuilder(string scheme, string host, int portNumber)
            : base(scheme, host, portNumber)
        {
        }

        public UrlBuilder(string scheme, string host, int port, string pathValue)
            : base(scheme, host, port, pathValue)
        {
        }

        public UrlBuilder(string scheme, string host, int port, string path, string extraValue)
            : base(scheme, host, port, path, extraValue)
        {
        }

        /// <summary>
        /// Works on the last path segment. For the Path "/app/forms/a.aspx", the getter gives
        /// "a.aspx", and setting "b.aspx" makes the Path "/app/forms/b.aspx".
        /// </summary>
        public string PageName
        {
            get
            {
                string path = this.Path;
                return path.Substring(path.LastIndexOf("/") + 1);
            }
            set
            {
                string path = this.Path;
                path = path.Substring(0, path.LastIndexOf("/"));
                this.Path = path + "/" + value;
            }
        }

        public StringDictionary QueryString
        {
            get
            {
                if (_queryString == null)
                    _queryString = new StringDictionary();

                return _queryString;
            }
        }

        /// <summary>
        /// This hides the base ToString with new rather than overriding it, so a call made through
        /// a UriBuilder or object reference gets the base result. As a side effect, it overwrites
        /// Query. The result has no scheme or host.
        /// </summary>
        public new string ToString()
        {
            GetQueryString();
            return this.Uri.PathAndQuery;
        }

        public void Navigate()
        {
            _Navigate(true);
        }

        public void Navigate(bool endResponse)
        {
            _Navigate(endResponse);
        }

        private void _Navigate(bool endResponse)
        {
            string uri = this.ToString();
            // The redirect target is the path and query only, so it stays on the current host.
            HttpContext.Current.Response.Redirect(uri, endResponse);
        }

        private void PopulateQueryString()
        {
            // In UriBuilder, Query includes the leading "?", which is why Substring(1) below drops
            // the first character.
            string query = this.Query;

            if (query != String.Empty && query != null)
            {
                if (_queryString == null)
                    _queryString = new StringDictionary();

                // The dictionary is cleared so that a parse replaces earlier entries instead of
                // merging with them.
                _queryString.Clear();

                string[] pairs = query.Substring(1).Split(new char[] { '&' });
                foreach (string pair in pairs)
                {
                    // Only the first "=" is treated as the split point: for "a=b=c" the value kept
                    // is "b=c". A repeated key keeps its last value, and StringDictionary stores
                    // keys in lower case.
                    string[] parts = pair.Split(new char[] { '=' }, 2);
                    _queryString[parts[0]] = parts.Length > 1 ? parts[1] : String.Empty;
                }
            }
        }

        /// <summary>
        /// Rebuilds Query from the dictionary. Values are trimmed, and pairs whose value is null or
        /// empty are dropped, so {a:"1", b:" "} gives "a=1". Keys and values are not URL-encoded
        /// here.
        /// </summary>
        private void GetQueryString()
        {
            int count = this.QueryString.Count;

            if (count == 0)
            {
                // An empty dictionary clears any query the URI already had.
                this.Query = String.Empty;
                return;
            }

            string[] keys = new string[count];
            string[] values = new string[count];
            string[] pairs = new string[count];

            // The Keys and Values collections of StringDictionary enumerate the same underlying
            // table, so index i in both arrays refers to the same entry.
            _queryString.Keys.CopyTo(keys, 0);
            _queryString.Values.CopyTo(values, 0);

            int pairCount = 0;
            for (int i = 0; i < count; i++)
            {
                string value = values[i];
                if (value != null)
                    value = value.Trim();

                if (!String.IsNullOrEmpty(value))
                {
                    pairs[pairCount] = keys[i] + "=" + value;
                    pairCount++;
                }
            }

            // Only the first pairCount slots are joined, so the unused null slots left by dropped
            // pairs are skipped.
            this.Query = String.Join("&", pairs, 0, pairCount);
        }
    }
}
