// Stand-in for the analyzer EVBENOR-Studio.exe (the product's core, not in the repository):
// the cfg's "exclude-path" entries. No message is reported for a file that lies under one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace EvbenorStudioStandIn
{
    public sealed class PathFilter
    {
        private readonly List<string> prefixes = new List<string>();
        private readonly List<Regex> masks = new List<Regex>();

        /// <summary>
        /// An entry is a directory ("C:\x\include", "/usr/x") or a mask made by the engine from a
        /// path mask ("*\boost\*"). Paths compare without regard to case or separator kind, as on
        /// Windows.
        /// </summary>
        public PathFilter(IEnumerable<string> excludePaths)
        {
            foreach (string entry in excludePaths)
            {
                string e = Normalize(entry.Trim().Trim('"'));
                if (e.Length == 0)
                    continue;
                if (e.IndexOf('*') >= 0 || e.IndexOf('?') >= 0)
                {
                    string pattern = "^" + Regex.Escape(e).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
                    masks.Add(new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant));
                }
                else
                {
                    prefixes.Add(e.TrimEnd('/'));
                }
            }
        }

        public bool IsExcluded(string file)
        {
            string f = Normalize(file);
            foreach (string p in prefixes)
            {
                if (f.StartsWith(p + "/", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            foreach (Regex r in masks)
            {
                if (r.IsMatch(f))
                    return true;
            }
            return false;
        }

        private static string Normalize(string path)
        {
            return path.Replace('\\', '/');
        }
    }
}
