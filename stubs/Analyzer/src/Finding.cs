// Stand-in for the analyzer EVBENOR-Studio.exe (the product's core, not in the repository):
// one diagnostic and its output line in the "<#~>" format that Utility.GetErrorInfo
// (002_BelraVexObmeRix/src/Utility.cs) parses.
using System;
using System.Text.RegularExpressions;

namespace EvbenorStudioStandIn
{
    public sealed class Finding
    {
        public const string FieldSeparator = "<#~>";

        // Marker strings. They must be equal to the package's resources of the same names
        // (003_BelraVexObmeRix/src/Resources.resx), which GetErrorInfo compares field 0 and
        // field 1 with, and which it looks for in unformatted lines.
        public const string ErrorMessagePattern = "EVBENOR-ERROR";
        public const string TrialMessagePattern = "EVBENOR-TRIAL";
        public const string IncorrectLicense = "EVBENOR-BAD-LICENSE";
        /// <summary>Field 1 of a message that is not a trial message: anything but TrialMessagePattern.</summary>
        public const string NotTrialMark = "";

        /// <summary>Field 4, which 003/002 ignore and 005 shows as the message type.</summary>
        public const string MessageType = "warning";

        public SourceFile File;
        public int Line;            // 1-based
        public string Code;         // "Vnnn"
        public string Message;
        public uint Level;          // 1..3

        /// <summary>
        /// True when the line already carries the "//-Vnnn" mark for this code, which is how the
        /// package records that the user marked the message as a false alarm.
        /// </summary>
        public bool FalseAlarm
        {
            get
            {
                return Regex.IsMatch(File.Raw(Line), "//-" + Regex.Escape(Code) + "(?![0-9])");
            }
        }

        /// <summary>
        /// The 13 fields: marker, trial marker, line, file, type, code, message, false alarm,
        /// level, previous/current/next source line, line-number extension (empty).
        /// </summary>
        public string Format(bool trial)
        {
            string[] fields =
            {
                ErrorMessagePattern,
                trial ? TrialMessagePattern : NotTrialMark,
                Line.ToString(),
                File.FullPath,
                MessageType,
                Code,
                Message,
                FalseAlarm ? "true" : "false",
                Level.ToString(),
                File.Raw(Line - 1),
                File.Raw(Line),
                File.Raw(Line + 1),
                string.Empty,
            };
            for (int i = 0; i < fields.Length; i++)
                fields[i] = Clean(fields[i]);
            return string.Join(FieldSeparator, fields);
        }

        // A field must not hold the separator or a line break, or the line no longer splits into
        // 13 fields.
        private static string Clean(string field)
        {
            return field.Replace(FieldSeparator, "<#~ >").Replace("\r", " ").Replace("\n", " ");
        }
    }
}
