// Stand-in for the analyzer EVBENOR-Studio.exe (the product's core, not in the repository):
// the diagnostic rules. Each one is a plain textual check on one code line:
//   V501  identical sub-expressions on both sides of ==, !=, <=, >=, &&, ||, -, /, %, &, |, ^
//   V559  an assignment '=' at the top level of the condition of if / while / for
//   V570  a variable assigned to itself: "x = x;"
// The codes and their meaning are those of the option page "Detectable Errors"
// (003_BelraVexObmeRix/src/OptionsPageDetectableErrors.cs).
using System;
using System.Collections.Generic;
using System.Text;

namespace EvbenorStudioStandIn
{
    public static class Rules
    {
        // Binary operator precedence, higher binds tighter. Used to decide whether the tokens next
        // to an operator really are its whole operands.
        private static readonly Dictionary<string, int> BinaryPrecedence = new Dictionary<string, int>
        {
            { "*", 13 }, { "/", 13 }, { "%", 13 },
            { "+", 12 }, { "-", 12 },
            { "<<", 11 }, { ">>", 11 },
            { "<", 10 }, { ">", 10 }, { "<=", 10 }, { ">=", 10 },
            { "==", 9 }, { "!=", 9 },
            { "&", 8 }, { "^", 7 }, { "|", 6 },
            { "&&", 5 }, { "||", 4 },
            { "?", 3 }, { ":", 3 },
            { "=", 2 }, { "+=", 2 }, { "-=", 2 }, { "*=", 2 }, { "/=", 2 }, { "%=", 2 },
            { "&=", 2 }, { "|=", 2 }, { "^=", 2 }, { "<<=", 2 }, { ">>=", 2 },
            { ",", 1 },
        };

        private static readonly HashSet<string> V501Operators = new HashSet<string>
        {
            "==", "!=", "<=", ">=", "&&", "||", "-", "/", "%", "&", "|", "^",
        };

        // Keywords that end an operand on its left (they are never part of one).
        private static readonly HashSet<string> StatementKeywords = new HashSet<string>
        {
            "return", "case", "throw", "new", "delete", "else", "do", "if", "while", "for", "switch",
            "goto", "typedef", "using", "namespace", "class", "struct", "enum", "union", "public",
            "private", "protected", "operator", "template", "typename", "default", "co_return",
        };

        public static List<Finding> Check(SourceFile file)
        {
            List<Finding> findings = new List<Finding>();
            bool continuedDirective = false;
            for (int n = 0; n < file.CodeLines.Length; n++)
            {
                string code = file.CodeLines[n];
                string trimmed = code.TrimStart();
                // Preprocessor lines, with their '\' continuations, are not code.
                bool directive = continuedDirective || trimmed.StartsWith("#");
                continuedDirective = directive && code.TrimEnd().EndsWith("\\");
                if (directive)
                    continue;

                List<Token> tokens = Tokenizer.Tokenize(code, file.RawLines[n]);
                if (tokens.Count == 0)
                    continue;
                CheckIdenticalOperands(file, n + 1, tokens, findings);
                CheckAssignmentInCondition(file, n + 1, tokens, findings);
                CheckSelfAssignment(file, n + 1, tokens, findings);
            }
            return findings;
        }

        // ---------------------------------------------------------------- V501
        private static void CheckIdenticalOperands(SourceFile file, int line, List<Token> t, List<Finding> findings)
        {
            for (int k = 1; k < t.Count - 1; k++)
            {
                if (t[k].Kind != TokenKind.Punct || !V501Operators.Contains(t[k].Text))
                    continue;
                // "-a", "&a": unary, not the operator looked for.
                if (!EndsOperand(t[k - 1]))
                    continue;
                int opPrec = BinaryPrecedence[t[k].Text];
                int leftStart = LeftOperandStart(t, k, opPrec);
                int rightEnd = RightOperandEnd(t, k, opPrec);
                if (leftStart < 0 || rightEnd < 0)
                    continue;
                string left = Join(t, leftStart, k - 1);
                string right = Join(t, k + 1, rightEnd);
                if (left != right || IsLiteralOnly(t, leftStart, k - 1))
                    continue;
                findings.Add(new Finding
                {
                    File = file,
                    Line = line,
                    Code = "V501",
                    Level = 1,
                    Message = "There are identical sub-expressions '" + RawSpan(file.RawLines[line - 1], t, leftStart, k - 1)
                              + "' to the left and to the right of the '" + t[k].Text + "' operator.",
                });
            }
        }

        /// <summary>
        /// First token of the left operand of the binary operator at <paramref name="op"/>: the
        /// tokens before it up to an opening bracket, a statement boundary or an operator that binds
        /// less tightly (operators of the same precedence belong to the operand: left to right).
        /// -1 when the tokens there cannot be an operand.
        /// </summary>
        private static int LeftOperandStart(List<Token> t, int op, int opPrec)
        {
            int i = op - 1;
            while (i >= 0)
            {
                Token tok = t[i];
                if (tok.Is(")") || tok.Is("]"))
                {
                    int open = MatchBackward(t, i);
                    if (open < 0)
                        return -1;
                    i = open - 1;
                    continue;
                }
                if (IsStop(tok))
                    break;
                if (tok.Kind == TokenKind.Punct)
                {
                    int prec;
                    bool unary = IsPrefixOperator(tok) && (i == 0 || !EndsOperand(t[i - 1]));
                    if (!unary && BinaryPrecedence.TryGetValue(tok.Text, out prec))
                    {
                        if (prec < opPrec)
                            break;
                    }
                    else if (!unary && !IsMemberAccess(tok))
                    {
                        return -1;
                    }
                }
                i--;
            }
            int start = i + 1;
            return start <= op - 1 ? start : -1;
        }

        /// <summary>
        /// Last token of the right operand of the binary operator at <paramref name="op"/>: the
        /// tokens after it up to a closing bracket, a statement boundary or an operator that binds
        /// less or equally tightly. -1 when the tokens there cannot be an operand.
        /// </summary>
        private static int RightOperandEnd(List<Token> t, int op, int opPrec)
        {
            int i = op + 1;
            while (i < t.Count)
            {
                Token tok = t[i];
                if (tok.Is("(") || tok.Is("["))
                {
                    int close = MatchForward(t, i);
                    if (close < 0)
                        return -1;
                    i = close + 1;
                    continue;
                }
                if (IsStop(tok))
                    break;
                if (tok.Kind == TokenKind.Punct)
                {
                    int prec;
                    bool unary = IsPrefixOperator(tok) && (i == op + 1 || !EndsOperand(t[i - 1]));
                    if (!unary && BinaryPrecedence.TryGetValue(tok.Text, out prec))
                    {
                        if (prec <= opPrec)
                            break;
                    }
                    else if (!unary && !IsMemberAccess(tok) && !tok.Is("++") && !tok.Is("--"))
                    {
                        return -1;
                    }
                }
                i++;
            }
            int end = i - 1;
            return end >= op + 1 ? end : -1;
        }

        private static bool IsStop(Token tok)
        {
            return tok.Is("(") || tok.Is("[") || tok.Is("{") || tok.Is(")") || tok.Is("]") || tok.Is("}") || tok.Is(";")
                   || (tok.Kind == TokenKind.Identifier && StatementKeywords.Contains(tok.Text));
        }

        private static bool IsPrefixOperator(Token tok)
        {
            return tok.Is("-") || tok.Is("+") || tok.Is("*") || tok.Is("&") || tok.Is("!") || tok.Is("~")
                   || tok.Is("++") || tok.Is("--");
        }

        private static bool IsMemberAccess(Token tok)
        {
            return tok.Is(".") || tok.Is("->") || tok.Is("::") || tok.Is(".*") || tok.Is("->*");
        }

        /// <summary>Whether an expression can end with this token (so that an operator after it is binary).</summary>
        private static bool EndsOperand(Token tok)
        {
            return tok.Is(")") || tok.Is("]") || tok.Is("++") || tok.Is("--") || tok.Kind == TokenKind.Number
                   || tok.Kind == TokenKind.String || tok.Kind == TokenKind.Char || IsOperandName(tok);
        }

        // ---------------------------------------------------------------- V559
        private static void CheckAssignmentInCondition(SourceFile file, int line, List<Token> t, List<Finding> findings)
        {
            for (int k = 0; k < t.Count; k++)
            {
                if (t[k].Kind != TokenKind.Identifier)
                    continue;
                string keyword = t[k].Text;
                if (keyword != "if" && keyword != "while" && keyword != "for")
                    continue;
                int open = k + 1;
                if (open < t.Count && t[open].Kind == TokenKind.Identifier && t[open].Text == "constexpr")
                    open++;
                if (open >= t.Count || !t[open].Is("("))
                    continue;
                int close = MatchForward(t, open);
                int end = close < 0 ? t.Count - 1 : close - 1;   // a condition that goes on in the next line is cut here
                int condStart = open + 1;
                int condEnd = end;

                // "for (init; condition; step)": only the middle part is a condition.
                // "if (init; condition)" (C++17): the part after the ';'.
                List<int> semicolons = TopLevelIndexes(t, condStart, condEnd, ";");
                if (keyword == "for")
                {
                    if (semicolons.Count < 1)
                        continue;
                    condStart = semicolons[0] + 1;
                    condEnd = semicolons.Count > 1 ? semicolons[1] - 1 : condEnd;
                }
                else if (semicolons.Count > 0)
                {
                    condStart = semicolons[semicolons.Count - 1] + 1;
                }
                if (condStart > condEnd)
                    continue;

                List<int> assignments = TopLevelIndexes(t, condStart, condEnd, "=");
                if (assignments.Count == 0)
                    continue;
                // "if (T x = f())" declares x and tests it: not an assignment.
                if (LooksLikeDeclaration(t, condStart, assignments[0] - 1))
                    continue;
                string condition = RawSpan(file.RawLines[line - 1], t, condStart, condEnd);
                findings.Add(new Finding
                {
                    File = file,
                    Line = line,
                    Code = "V559",
                    Level = 2,
                    Message = "Suspicious assignment inside the condition expression of '" + keyword
                              + "' operator: " + condition + ".",
                });
            }
        }

        // ---------------------------------------------------------------- V570
        private static void CheckSelfAssignment(SourceFile file, int line, List<Token> t, List<Finding> findings)
        {
            for (int k = 1; k < t.Count - 1; k++)
            {
                if (!t[k].Is("="))
                    continue;
                int leftStart = OperandStartBackward(t, k - 1);
                int rightEnd = OperandEndForward(t, k + 1);
                if (leftStart < 0 || rightEnd < 0)
                    continue;
                // The assignment must be a whole statement or a whole argument/initialiser.
                if (leftStart > 0)
                {
                    Token before = t[leftStart - 1];
                    bool ok = before.Is(";") || before.Is("{") || before.Is("}") || before.Is(",") || before.Is("(")
                              || before.Is(")") || before.Is(":")
                              || (before.Kind == TokenKind.Identifier && (before.Text == "else" || before.Text == "do"));
                    if (!ok)
                        continue;
                }
                if (rightEnd + 1 < t.Count)
                {
                    Token after = t[rightEnd + 1];
                    if (!(after.Is(";") || after.Is(",") || after.Is(")")))
                        continue;
                }
                string left = Join(t, leftStart, k - 1);
                string right = Join(t, k + 1, rightEnd);
                if (left != right || IsLiteralOnly(t, leftStart, k - 1))
                    continue;
                findings.Add(new Finding
                {
                    File = file,
                    Line = line,
                    Code = "V570",
                    Level = 1,
                    Message = "The '" + left + "' variable is assigned to itself.",
                });
            }
        }

        // ---------------------------------------------------------------- operands

        /// <summary>
        /// Start index of the postfix expression (name, literal, (…), calls, [index], . -> ::)
        /// that ends at <paramref name="end"/>, or -1 when the tokens there are not one.
        /// </summary>
        private static int OperandStartBackward(List<Token> t, int end)
        {
            int i = end;
            while (true)
            {
                if (i < 0)
                    return -1;
                Token tok = t[i];
                if (tok.Is(")") || tok.Is("]"))
                {
                    int open = MatchBackward(t, i);
                    if (open < 0)
                        return -1;
                    if (tok.Is("]"))
                    {
                        // a[i]: the base comes before the '['.
                        i = open - 1;
                        continue;
                    }
                    i = open;
                    // f(x): the callee comes before the '('.
                    if (i > 0 && IsOperandName(t[i - 1]))
                        i--;
                }
                else if (IsOperandName(tok) || tok.Kind == TokenKind.Number || tok.Kind == TokenKind.String
                         || tok.Kind == TokenKind.Char)
                {
                    // i stays
                }
                else
                {
                    return -1;
                }
                if (i >= 2 && (t[i - 1].Is(".") || t[i - 1].Is("->") || t[i - 1].Is("::")))
                {
                    i -= 2;
                    continue;
                }
                return i;
            }
        }

        /// <summary>End index of the postfix expression that starts at <paramref name="start"/>, or -1.</summary>
        private static int OperandEndForward(List<Token> t, int start)
        {
            if (start >= t.Count)
                return -1;
            int i = start;
            Token tok = t[i];
            if (tok.Is("("))
            {
                i = MatchForward(t, i);
                if (i < 0)
                    return -1;
            }
            else if (!(IsOperandName(tok) || tok.Kind == TokenKind.Number || tok.Kind == TokenKind.String
                       || tok.Kind == TokenKind.Char))
            {
                return -1;
            }
            while (i + 1 < t.Count)
            {
                Token next = t[i + 1];
                if (next.Is("(") || next.Is("["))
                {
                    int close = MatchForward(t, i + 1);
                    if (close < 0)
                        return -1;
                    i = close;
                }
                else if ((next.Is(".") || next.Is("->") || next.Is("::")) && i + 2 < t.Count && IsOperandName(t[i + 2]))
                {
                    i += 2;
                }
                else
                {
                    break;
                }
            }
            return i;
        }

        private static bool IsOperandName(Token tok)
        {
            return tok.Kind == TokenKind.Identifier && !StatementKeywords.Contains(tok.Text);
        }

        private static bool IsLiteralOnly(List<Token> t, int from, int to)
        {
            for (int i = from; i <= to; i++)
                if (t[i].Kind == TokenKind.Identifier)
                    return false;
            return true;
        }

        // "T x", "const T* x", "std::map<K, V>::iterator it", "auto& x": names, '*', '&', '::', '<', '>', ','
        // only, at least two names, and a name last.
        private static bool LooksLikeDeclaration(List<Token> t, int from, int to)
        {
            if (to < from || t[to].Kind != TokenKind.Identifier)
                return false;
            int names = 0;
            bool previousWasName = false;
            for (int i = from; i <= to; i++)
            {
                Token tok = t[i];
                if (tok.Kind == TokenKind.Identifier)
                {
                    names++;
                    // "a b" (two names in a row) is how a declaration starts.
                    previousWasName = true;
                }
                else if (tok.Is("*") || tok.Is("&") || tok.Is("&&") && i > from && previousWasName && i == to - 1
                         || tok.Is("::") || tok.Is("<") || tok.Is(">") || tok.Is(",") || tok.Is(">>"))
                {
                    previousWasName = false;
                }
                else
                {
                    return false;
                }
            }
            return names >= 2;
        }

        private static List<int> TopLevelIndexes(List<Token> t, int from, int to, string punct)
        {
            List<int> result = new List<int>();
            int depth = 0;
            for (int i = from; i <= to && i < t.Count; i++)
            {
                if (t[i].Is("(") || t[i].Is("[") || t[i].Is("{"))
                    depth++;
                else if (t[i].Is(")") || t[i].Is("]") || t[i].Is("}"))
                    depth--;
                else if (depth == 0 && t[i].Is(punct))
                    result.Add(i);
            }
            return result;
        }

        private static int MatchForward(List<Token> t, int open)
        {
            string o = t[open].Text;
            string c = o == "(" ? ")" : o == "[" ? "]" : "}";
            int depth = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (t[i].Is(o))
                    depth++;
                else if (t[i].Is(c) && --depth == 0)
                    return i;
            }
            return -1;
        }

        private static int MatchBackward(List<Token> t, int close)
        {
            string c = t[close].Text;
            string o = c == ")" ? "(" : c == "]" ? "[" : "{";
            int depth = 0;
            for (int i = close; i >= 0; i--)
            {
                if (t[i].Is(c))
                    depth++;
                else if (t[i].Is(o) && --depth == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>The tokens as written, separated where the source has a space between them.</summary>
        private static string Join(List<Token> t, int from, int to)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = from; i <= to; i++)
            {
                if (i > from && NeedsSpace(t[i - 1], t[i]))
                    sb.Append(' ');
                sb.Append(t[i].RawText);
            }
            return sb.ToString();
        }

        private static bool NeedsSpace(Token a, Token b)
        {
            bool wordA = a.Kind != TokenKind.Punct;
            bool wordB = b.Kind != TokenKind.Punct;
            return wordA && wordB;
        }

        private static string RawSpan(string rawLine, List<Token> t, int from, int to)
        {
            int start = t[from].Start;
            int end = t[to].Start + t[to].Length;
            string s = rawLine.Substring(start, end - start);
            return string.Join(" ", s.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
