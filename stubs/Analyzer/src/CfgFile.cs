// Stand-in for the analyzer EVBENOR-Studio.exe (the product's core, not in the repository):
// reader of the per-source-file configuration file "<source>.EVBENOR-Studio.cfg" that
// ProcessingEngine.GenerateAnalyzerCommandLineAndCfgFile writes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace EvbenorStudioStandIn
{
    /// <summary>
    /// One "key = value" per line. The spacing around '=' varies ("key = v", "key=v", "key= v"), so
    /// both sides are trimmed around the FIRST '='. Keys may repeat (exclude-path); empty lines and
    /// lines without '=' are skipped.
    /// </summary>
    public sealed class CfgFile
    {
        private readonly List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();

        public string Path { get; private set; }

        public static CfgFile Load(string path)
        {
            CfgFile cfg = new CfgFile();
            cfg.Path = path;
            // The engine writes the file with Encoding.Default; a BOM, if any, is honoured.
            foreach (string rawLine in File.ReadAllLines(path, Encoding.Default))
            {
                string line = rawLine.TrimEnd('\r');
                int eq = line.IndexOf('=');
                if (eq < 0)
                    continue;
                string key = line.Substring(0, eq).Trim();
                string value = line.Substring(eq + 1).Trim();
                if (key.Length == 0)
                    continue;
                cfg.entries.Add(new KeyValuePair<string, string>(key, value));
            }
            return cfg;
        }

        /// <summary>The last value given for the key, or null when the key is absent.</summary>
        public string Get(string key)
        {
            string result = null;
            foreach (KeyValuePair<string, string> e in entries)
                if (string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase))
                    result = e.Value;
            return result;
        }

        public bool Has(string key)
        {
            return Get(key) != null;
        }

        public List<string> GetAll(string key)
        {
            List<string> result = new List<string>();
            foreach (KeyValuePair<string, string> e in entries)
                if (string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase))
                    result.Add(e.Value);
            return result;
        }
    }
}
