// Stand-in for the analyzer EVBENOR-Studio.exe (the product's core, not in the repository):
// splits one code line (comments and literal contents already blanked) into C/C++ tokens.
using System;
using System.Collections.Generic;

namespace EvbenorStudioStandIn
{
    public enum TokenKind { Identifier, Number, String, Char, Punct }

    public sealed class Token
    {
        public TokenKind Kind;
        /// <summary>Text in the code view (literal contents blank).</summary>
        public string Text;
        /// <summary>Text as written in the source line.</summary>
        public string RawText;
        /// <summary>Column of the first character (0-based) and the length in the line.</summary>
        public int Start;
        public int Length;

        public bool Is(string punct)
        {
            return Kind == TokenKind.Punct && Text == punct;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    public static class Tokenizer
    {
        // Longest first, so that ">>=" wins over ">>" and ">".
        private static readonly string[] Puncts =
        {
            ">>=", "<<=", "->*", "...",
            "::", "->", "++", "--", "<<", ">>", "<=", ">=", "==", "!=", "&&", "||",
            "+=", "-=", "*=", "/=", "%=", "&=", "|=", "^=", ".*", "##",
        };

        /// <summary>
        /// Tokens of <paramref name="codeLine"/>; <paramref name="rawLine"/> is the same line as
        /// written (same length and columns) and gives each token's RawText.
        /// </summary>
        public static List<Token> Tokenize(string codeLine, string rawLine)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < codeLine.Length)
            {
                char c = codeLine[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                int start = i;
                TokenKind kind;
                if (char.IsLetter(c) || c == '_' || c == '$')
                {
                    while (i < codeLine.Length && (char.IsLetterOrDigit(codeLine[i]) || codeLine[i] == '_' || codeLine[i] == '$'))
                        i++;
                    kind = TokenKind.Identifier;
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < codeLine.Length && char.IsDigit(codeLine[i + 1])))
                {
                    // Digits, letters (hex, suffixes, exponents), dots, and a sign right after an exponent.
                    while (i < codeLine.Length)
                    {
                        char d = codeLine[i];
                        if (char.IsLetterOrDigit(d) || d == '.' || d == '_' || d == '\'')
                        {
                            i++;
                        }
                        else if ((d == '+' || d == '-') && (codeLine[i - 1] == 'e' || codeLine[i - 1] == 'E'
                                 || codeLine[i - 1] == 'p' || codeLine[i - 1] == 'P'))
                        {
                            i++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    kind = TokenKind.Number;
                }
                else if (c == '"' || c == '\'')
                {
                    // Literal contents are blanks here; the literal runs to the next equal delimiter.
                    int close = codeLine.IndexOf(c, i + 1);
                    i = close < 0 ? codeLine.Length : close + 1;
                    kind = c == '"' ? TokenKind.String : TokenKind.Char;
                }
                else
                {
                    string match = null;
                    foreach (string p in Puncts)
                    {
                        if (string.CompareOrdinal(codeLine, i, p, 0, p.Length) == 0)
                        {
                            match = p;
                            break;
                        }
                    }
                    i += match == null ? 1 : match.Length;
                    kind = TokenKind.Punct;
                }
                tokens.Add(new Token
                {
                    Kind = kind,
                    Text = codeLine.Substring(start, i - start),
                    RawText = rawLine.Substring(start, i - start),
                    Start = start,
                    Length = i - start,
                });
            }
            return tokens;
        }
    }
}
