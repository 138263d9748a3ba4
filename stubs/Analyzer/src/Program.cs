// Stand-in for the analyzer EVBENOR-Studio.exe, the product's core, which is not in the
// repository. It does the two jobs the package's ProcessingEngine starts it for:
//
//   EVBENOR-Studio.exe --cfg "<source>.EVBENOR-Studio.cfg"
//       reads the cfg ("key = value" lines), checks each line of its "source-file" with two
//       textual rules (V501, V559 of the Detectable Errors page) and prints one line per finding
//       in the 13-field "<#~>" format that Utility.GetErrorInfo parses. With "trial-code" in the
//       cfg the lines are marked as trial messages (the code itself is not checked). Without it
//       the run would need a licence, which nothing here can verify: it prints the licence error.
//   EVBENOR-Studio.exe --analyzer-db-file "<db>" --stage finish
//       ends the project's run. Nothing is left to do, so it prints nothing: every printed line
//       would become a row of the error list.
//
// Exit code 0 = done, 1 = bad arguments or unreadable file; never 2, which the engine takes
// as "Clang could not preprocess".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

public static class Program
{
    // Equal to the package's resources ErrorMessagePattern and TrialMessagePattern (Resources.resx).
    const string ErrorMessagePattern = "EVBENOR-ERROR";
    const string TrialMessagePattern = "EVBENOR-TRIAL";
    const string IncorrectLicense = "EVBENOR-BAD-LICENSE";
    const string Separator = "<#~>";

    // V559: '=' (not ==, <=, >=, !=) at the top level of an if/while condition: nested (...)
    // groups are passed over whole, so "if (f(a = b))" and "while (x) y = 1;" do not match.
    static readonly Regex AssignmentInCondition =
        new Regex(@"\b(if|while)\s*\((?:[^()]|\([^()]*\))*?(?<![=!<>])=(?!=)");

    // V501: the same simple operand (a, x.y, p->q, N::v) on both sides of ==, !=, &&, ||, -,
    // and no * / % + - right next to it that would make it only part of an operand.
    static readonly Regex IdenticalOperands = new Regex(
        @"(?<![\w.>:]|[-+*/%]\s*)([A-Za-z_]\w*(?:(?:\.|->|::)[A-Za-z_]\w*)*)\s*(==|!=|&&|\|\||-(?![->]))\s*\1(?![\w.(\[>:]|\s*[-+*/%(\[])");

    // String and character literals, whose contents the rules must not see.
    static readonly Regex Literal = new Regex(@"([""'])(?:\\.|(?!\1).)*\1");

    public static int Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "--cfg")
            return Analyze(args[1]);
        if (args.Length == 4 && args[0] == "--analyzer-db-file" && args[2] == "--stage" && args[3] == "finish")
            return 0;
        Console.Error.WriteLine("usage: EVBENOR-Studio.exe --cfg \"<cfg file>\" | --analyzer-db-file \"<db file>\" --stage finish");
        return 1;
    }

    static int Analyze(string cfgFile)
    {
        try
        {
            var cfg = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(cfgFile, Encoding.Default))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    cfg[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            string source = cfg["source-file"];
            if (!cfg.ContainsKey("trial-code"))
            {
                Console.WriteLine(IncorrectLicense + ": no valid licence; " + source + " was not analysed.");
                return 0;
            }
            string[] lines = File.ReadAllLines(source, Encoding.Default);

            for (int i = 0; i < lines.Length; i++)
            {
                string code = Literal.Replace(lines[i], "$1$1");
                int comment = code.IndexOf("//");
                if (comment >= 0)
                    code = code.Substring(0, comment);
                if (code.TrimStart().StartsWith("#"))
                    continue;
                foreach (Match m in AssignmentInCondition.Matches(code))
                    Report(source, lines, i, "V559", 2,
                        "Suspicious assignment inside the condition expression of '" + m.Groups[1].Value + "' operator.");
                foreach (Match m in IdenticalOperands.Matches(code))
                    Report(source, lines, i, "V501", 1, "There are identical sub-expressions '" + m.Groups[1].Value
                        + "' to the left and to the right of the '" + m.Groups[2].Value + "' operator.");
            }
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("EVBENOR-Studio: " + e.Message);
            return 1;
        }
    }

    // Fields: marker, trial marker, line, file, type, code, message, false alarm (the line already
    // carries "//-Vnnn"), level, previous/current/next source line, line-number extension.
    static void Report(string source, string[] lines, int i, string code, int level, string message)
    {
        string[] fields =
        {
            ErrorMessagePattern, TrialMessagePattern, (i + 1).ToString(), source, "warning", code, message,
            Regex.IsMatch(lines[i], "//-" + code + @"(?!\d)") ? "true" : "false", level.ToString(),
            i > 0 ? lines[i - 1] : "", lines[i], i + 1 < lines.Length ? lines[i + 1] : "", "",
        };
        Console.WriteLine(string.Join(Separator, fields.Select(f => f.Replace(Separator, " "))));
    }
}
