// Stand-in for the BPM client library's localised UI text (BPM.Resources.UIStrings): the text
// comes from UIStrings.txt, embedded in this assembly.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BPM.Resources
{
    public class UIStrings
    {
        private static Dictionary<string, string> _strings;

        public UIStrings()
        {
            if (_strings == null)
            {
                Dictionary<string, string> strings = new Dictionary<string, string>();
                using (Stream stream = typeof(UIStrings).Assembly.GetManifestResourceStream("BPM.Resources.UIStrings.txt"))
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int equ = line.IndexOf('=');
                        if (!line.StartsWith("#") && equ > 0)
                        {
                            strings[line.Substring(0, equ)] = line.Substring(equ + 1);
                        }
                    }
                }
                _strings = strings;
            }
        }

        /// <summary>The text of a key; null for a key that has none.</summary>
        public string this[string key]
        {
            get
            {
                string text;
                return _strings.TryGetValue(key, out text) ? text : null;
            }
        }
    }
}
