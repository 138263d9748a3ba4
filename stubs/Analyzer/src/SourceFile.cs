// Stand-in for the analyzer EVBENOR-Studio.exe (the product's core, not in the repository):
// a C/C++ source file as text lines, with a second view in which comments and the contents of
// string and character literals are blanked, so that the rules only see code.
using System;
using System.IO;
using System.Text;

namespace EvbenorStudioStandIn
{
    public sealed class SourceFile
    {
        /// <summary>Full path, as it is reported in the message lines.</summary>
        public string FullPath { get; private set; }

        /// <summary>The lines as written (no line terminators).</summary>
        public string[] RawLines { get; private set; }

        /// <summary>The same lines, comments and literal contents replaced by spaces.</summary>
        public string[] CodeLines { get; private set; }

        /// <summary>Reads <paramref name="localPath"/>; messages name it <paramref name="reportedPath"/>.</summary>
        public static SourceFile Load(string localPath, string reportedPath)
        {
            string text = File.ReadAllText(localPath, Encoding.Default);
            SourceFile sf = new SourceFile();
            sf.FullPath = reportedPath;
            string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            // A final line terminator does not start a further line.
            if (lines.Length > 1 && lines[lines.Length - 1].Length == 0)
                Array.Resize(ref lines, lines.Length - 1);
            sf.RawLines = lines;
            sf.CodeLines = BlankCommentsAndLiterals(sf.RawLines);
            return sf;
        }

        /// <summary>A file whose text could not be read: it has no lines.</summary>
        public static SourceFile Unreadable(string reportedPath)
        {
            SourceFile sf = new SourceFile();
            sf.FullPath = reportedPath;
            sf.RawLines = new string[0];
            sf.CodeLines = new string[0];
            return sf;
        }

        /// <summary>Text of a 1-based line, or an empty string outside the file.</summary>
        public string Raw(int lineNumber)
        {
            if (lineNumber < 1 || lineNumber > RawLines.Length)
                return string.Empty;
            return RawLines[lineNumber - 1];
        }

        private static string[] BlankCommentsAndLiterals(string[] lines)
        {
            string[] result = new string[lines.Length];
            bool inBlockComment = false;
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                StringBuilder sb = new StringBuilder(line);
                int i = 0;
                while (i < line.Length)
                {
                    if (inBlockComment)
                    {
                        if (line[i] == '*' && i + 1 < line.Length && line[i + 1] == '/')
                        {
                            sb[i] = ' '; sb[i + 1] = ' ';
                            i += 2;
                            inBlockComment = false;
                        }
                        else
                        {
                            sb[i] = ' ';
                            i++;
                        }
                        continue;
                    }
                    char c = line[i];
                    if (c == '/' && i + 1 < line.Length && line[i + 1] == '/')
                    {
                        for (int k = i; k < line.Length; k++) sb[k] = ' ';
                        break;
                    }
                    if (c == '/' && i + 1 < line.Length && line[i + 1] == '*')
                    {
                        sb[i] = ' '; sb[i + 1] = ' ';
                        i += 2;
                        inBlockComment = true;
                        continue;
                    }
                    if (c == '"' || c == '\'')
                    {
                        // The delimiters stay, the contents go; an unterminated literal ends at
                        // the end of the line.
                        int k = i + 1;
                        while (k < line.Length && line[k] != c)
                        {
                            if (line[k] == '\\' && k + 1 < line.Length)
                            {
                                sb[k] = ' ';
                                k++;
                            }
                            sb[k] = ' ';
                            k++;
                        }
                        i = k + 1;
                        continue;
                    }
                    i++;
                }
                result[n] = sb.ToString();
            }
            return result;
        }
    }
}
