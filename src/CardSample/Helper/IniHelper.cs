using System;
using System.IO;

namespace CardSample.Helper
{
    /// <summary>
    /// Reads one value from an ini file in managed code. Like the Windows profile API with an
    /// empty default, it gives "" when the file, the section or the key is absent.
    /// </summary>
    class IniHelper
    {
        private string path;

        public IniHelper(string path)
        {
            this.path = path;
        }

        public string Read(string section, string key)
        {
            if (!File.Exists(path))
                return "";

            bool inSection = false;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("["))
                {
                    // Section and key names compare as Windows compares them, ignoring case.
                    int end = line.IndexOf(']');
                    inSection = end > 0 && string.Equals(line.Substring(1, end - 1).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }

                int eq = line.IndexOf('=');
                if (inSection && eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(eq + 1).Trim();
            }

            return "";
        }
    }
}
