// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): the small part of MSBuild
// evaluation that Visual Studio applies when it reads a .vcxproj: $(Property) and %(Metadata)
// expansion and Condition attributes.
namespace VisualStudioStandIn.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;

    public static class MsBuild
    {
        private static readonly Regex PropertyReference = new Regex(@"\$\(([A-Za-z_][A-Za-z0-9_\-]*)\)");
        private static readonly Regex MetadataReference = new Regex(@"%\(([A-Za-z_][A-Za-z0-9_\-]*)\)");

        /// <summary>
        /// Replaces each $(Name) by lookup(Name); a name lookup does not know is taken from the
        /// environment, as MSBuild does, and is otherwise empty. Property functions $([...]) stay.
        /// </summary>
        public static string Expand(string text, Func<string, string> lookup)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf("$(", StringComparison.Ordinal) < 0)
            {
                return text;
            }

            return PropertyReference.Replace(text, m =>
            {
                string value = lookup(m.Groups[1].Value);

                if (value == null)
                {
                    value = Environment.GetEnvironmentVariable(m.Groups[1].Value);
                }

                return value ?? string.Empty;
            });
        }

        /// <summary>
        /// Replaces each %(Name) by lookup(Name), or by nothing when lookup gives null.
        /// </summary>
        public static string ExpandMetadata(string text, Func<string, string> lookup)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf("%(", StringComparison.Ordinal) < 0)
            {
                return text;
            }

            return MetadataReference.Replace(text, m => lookup(m.Groups[1].Value) ?? string.Empty);
        }

        /// <summary>
        /// On Unix, turns the backslashes of a path value into '/', so paths taken from a Windows
        /// project file name real files here.
        /// </summary>
        public static string NativePath(string path)
        {
            if (path == null || Path.DirectorySeparatorChar == '\\')
            {
                return path;
            }

            return path.Replace('\\', '/');
        }

        /// <summary>
        /// A directory with one trailing separator, as $(ProjectDir) and $(SolutionDir) are.
        /// </summary>
        public static string WithTrailingSeparator(string directory)
        {
            if (string.IsNullOrEmpty(directory))
            {
                return directory;
            }

            char last = directory[directory.Length - 1];
            return (last == '/' || last == '\\') ? directory : directory + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Evaluates an MSBuild condition such as
        /// "'$(Configuration)|$(Platform)'=='Debug|Win32'": == and != (case-insensitive), and, or,
        /// !, parentheses, Exists('path'). An empty condition is true.
        /// </summary>
        public static bool Condition(string condition, Func<string, string> lookup)
        {
            if (string.IsNullOrWhiteSpace(condition))
            {
                return true;
            }

            // Properties are expanded into the whole text before it is split into tokens. A value
            // holding a quote, parenthesis, space, = or ! therefore changes how the condition
            // parses, whereas MSBuild parses first and expands each reference as it evaluates it.
            ConditionParser parser = new ConditionParser(Expand(condition, lookup));
            return parser.Parse();
        }

        private class ConditionParser
        {
            private readonly List<string> tokens = new List<string>();
            private int position;

            public ConditionParser(string text)
            {
                int i = 0;

                while (i < text.Length)
                {
                    char c = text[i];

                    if (char.IsWhiteSpace(c))
                    {
                        i++;
                    }
                    else if (c == '\'')
                    {
                        int end = text.IndexOf('\'', i + 1);

                        if (end < 0)
                        {
                            end = text.Length;
                        }

                        tokens.Add("'" + text.Substring(i + 1, end - i - 1));
                        i = end + 1;
                    }
                    else if ((c == '=' || c == '!') && i + 1 < text.Length && text[i + 1] == '=')
                    {
                        tokens.Add(text.Substring(i, 2));
                        i += 2;
                    }
                    else if (c == '(' || c == ')' || c == '!')
                    {
                        tokens.Add(c.ToString());
                        i++;
                    }
                    else
                    {
                        StringBuilder word = new StringBuilder();

                        while (i < text.Length && !char.IsWhiteSpace(text[i]) && "()'=!".IndexOf(text[i]) < 0)
                        {
                            word.Append(text[i++]);
                        }

                        tokens.Add(word.ToString());
                    }
                }
            }

            public bool Parse()
            {
                return Or();
            }

            private string Peek()
            {
                return position < tokens.Count ? tokens[position] : null;
            }

            private string Next()
            {
                return position < tokens.Count ? tokens[position++] : null;
            }

            private bool Or()
            {
                bool value = And();

                while (string.Equals(Peek(), "or", StringComparison.OrdinalIgnoreCase))
                {
                    Next();
                    bool right = And();
                    value = value || right;
                }

                return value;
            }

            private bool And()
            {
                bool value = Unary();

                while (string.Equals(Peek(), "and", StringComparison.OrdinalIgnoreCase))
                {
                    Next();
                    bool right = Unary();
                    value = value && right;
                }

                return value;
            }

            private bool Unary()
            {
                if (Peek() == "!")
                {
                    Next();
                    return !Unary();
                }

                if (Peek() == "(")
                {
                    Next();
                    bool value = Or();

                    // A missing ')' is passed over here, whereas MSBuild rejects such a malformed
                    // condition with an error.
                    if (Peek() == ")")
                    {
                        Next();
                    }

                    return value;
                }

                string left = Operand();
                string op = Peek();

                if (op == "==" || op == "!=")
                {
                    Next();
                    string right = Operand();
                    bool equal = string.Equals(left, right, StringComparison.OrdinalIgnoreCase);
                    return op == "==" ? equal : !equal;
                }

                // Only a bare 'true' counts as true here. MSBuild also takes on and yes (and
                // !false, !off, !no), and reports any other bare word as an error instead of
                // treating it as false.
                return string.Equals(left, "true", StringComparison.OrdinalIgnoreCase);
            }

            private string Operand()
            {
                string token = Next() ?? string.Empty;

                if (token.StartsWith("'"))
                {
                    return token.Substring(1);
                }

                if (Peek() == "(")
                {
                    // Exists('path'); any other function is false.
                    Next();
                    string path = NativePath(Operand());
                    Next();
                    // A relative path is checked against the process's working directory here,
                    // while MSBuild resolves it against the directory of the project file.
                    bool exists = string.Equals(token, "Exists", StringComparison.OrdinalIgnoreCase) && (File.Exists(path) || Directory.Exists(path));
                    return exists ? "true" : "false";
                }

                return token;
            }
        }
    }
}
