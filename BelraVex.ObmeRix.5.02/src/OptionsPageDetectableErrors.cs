/*
 * Shows each detectable diagnostic code as a boolean property for an options page, and keeps the
 * on/off state of all of them in one shared string of disabled codes. Each getter asks
 * FindInErrors whether its code is absent from
 * SettingsManager.Instance.Settings.DisableDetectableErrors. Each setter goes through the instance
 * ChangeInErrors into the static ChangeInErrors, which edits that string in place through a ref
 * parameter. The string holds upper-case codes, each followed by one space, such as "V501 V1003 ",
 * because lookups search for the code plus a trailing space. OnApply saves the settings and
 * refreshes the error list pane when one exists, and OnClosed reloads them.
 */
namespace BelraVex.ObmeRix
{
    using System;
    using Microsoft.VisualStudio.Shell;
    using System.IO;
    using System.ComponentModel;
    using EnvDTE80;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Shell.Interop;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Options page for the diagnostic codes. The Guid attribute from
    /// System.Runtime.InteropServices gives the type a fixed GUID. The class derives from
    /// EVBENOROptionsPage and fills in its page name, storage and XML hooks, and activation events.
    /// It declares no fields of its own: all state lives in the shared settings object reached
    /// through SettingsManager.Instance.
    /// </summary>
    [Guid("A314244C-5B4A-41c4-B306-12BC15EAD568")]
    public class OptionsPageDetectableErrors : EVBENOROptionsPage
    {
        /// <summary>
        /// Override that hands the base class the page name as a fixed string; nothing else in this
        /// class reads it.
        /// </summary>
        protected override string GetPageName()
        {
            return "Detectable Errors";
        }

        /// <summary>
        /// Left empty, so saving through this hook writes nothing; persistence happens through
        /// SettingsManager.Instance.Save in OnApply instead. Every property setter already writes
        /// straight into the shared settings string, so there is no page-local value to copy out
        /// here.
        /// </summary>
        public override void SaveSettingsToStorage()
        {
        }

        /// <summary>
        /// Also empty: the page never caches property values, because each getter reads the shared
        /// settings string live, so there is nothing to load into the page. Reloading the shared
        /// settings happens in OnClosed.
        /// </summary>
        public override void LoadSettingsFromStorage()
        {
        }

        /// <summary>
        /// Empty override of the XML export hook: nothing is written to the settings writer, so the
        /// disabled-code string is not carried out through this path.
        /// </summary>
        public override void SaveSettingsToXml(IVsSettingsWriter writer)
        {
        }

        /// <summary>
        /// Matching empty import hook: nothing is read from the reader, so an import through this
        /// path leaves DisableDetectableErrors as it was.
        /// </summary>
        public override void LoadSettingsFromXml(IVsSettingsReader reader)
        {
        }

        /// <summary>
        /// Edits the disabled-code list held in errors: enabling removes code from it, disabling
        /// adds it, and the string is then normalised to codes separated by single spaces with one
        /// trailing space. The parameter is ref, so the caller's variable, here a settings field,
        /// is replaced with the new string. A null errors or code throws NullReferenceException on
        /// the first member call made on it.
        /// </summary>
        public static void ChangeInErrors(ref string errors, string code, bool enable)
        {
            // Upper-casing makes the case of the argument irrelevant, so ChangeInErrors called
            // with "v517" still stores "V517 ". The stored string itself is never upper-cased, so
            // it must already hold upper-case codes for matches to succeed. The codes contain only
            // 'V' and digits, which upper-case the same under the current culture that ToUpper
            // uses.
            code = code.ToUpper();

            // The presence test runs on the string as it arrives, before any normalisation. A list
            // such as "V501" with no trailing space does not contain "V501 ", so V501 counts as
            // absent. After any call to this method, the steps at the end restore the trailing
            // space and the code matches again.
            bool already = FindInExcludeErrors(errors, code);

            // Only two of the four combinations change the list: present and enabling removes the
            // code, absent and disabling appends it. Present and disabling, or absent and
            // enabling, fall through to normalisation alone, so setting the same value twice
            // leaves a single entry or none.
            if (already)
            {
                if (enable)
                {
                    // Replace removes every occurrence of the code plus its following space, so if
                    // the code appears more than once, all copies go together. Trace for enabling
                    // V501 in "V501 V1003 ": the text "V501 " is removed, leaving "V1003 ", which
                    // the later steps leave unchanged.
                    errors = errors.Replace(code + " ", string.Empty);
                }
            }
            else
            {
                // Disabling a code that is not yet listed is the only case in which the string
                // grows.
                if (!enable)
                {
                    // The leading space separates the new code even when the string had lost its
                    // trailing space; when the string already ended with one, the double space
                    // produced here is collapsed below. Codes therefore build up in the order they
                    // were disabled, not in numeric order: disabling V1003 and then V501 from ""
                    // gives "V1003 V501 ".
                    errors = errors + " " + code;
                }
            }

            // Trim drops leading and trailing white space, including the space put before a code
            // appended to an empty string: disabling V505 from "" gives " V505" after the append
            // and "V505" after Trim.
            errors = errors.Trim();
            // Restores the single trailing space that FindInExcludeErrors depends on. Without it,
            // the last code in the list ("V505" in the example above) would not match its search
            // text "V505 ", and its property would read as enabled.
            errors = errors + " ";
            // One Replace pass turns each non-overlapping pair of spaces into one, which undoes
            // the pair the append branch creates. When the list ends up empty, Trim gives "" and
            // the step above leaves a lone space, " ", which still contains no code.
            errors = errors.Replace("  ", " ");
        }

        /// <summary>
        /// Instance wrapper used by every property setter. It passes the shared
        /// DisableDetectableErrors member by ref, which C# allows for a field but not a property.
        /// The static method therefore replaces the value inside the settings object directly, and
        /// every other reader sees the change at once, before any Save.
        /// </summary>
        public void ChangeInErrors(string code, bool enable)
        {
            ChangeInErrors(ref SettingsManager.Instance.Settings.DisableDetectableErrors, code, enable);
        }

        /// <summary>
        /// Substring test for the code followed by a space. The trailing space stops a code from
        /// matching the start of a longer one: "V1000 V1001 " contains "V1000 " but not "V100 ".
        /// The code is upper-cased here too, so FindInErrors gets the same case handling as
        /// ChangeInErrors.
        /// </summary>
        static private bool FindInExcludeErrors(string errors, string code)
        {
            return errors.Contains(code.ToUpper() + " ");
        }

        /// <summary>
        /// Inverts the membership test, so a property reads true when its code is absent from the
        /// disabled list. With the list "V547 ", V547 reads false and a property such as V501 reads
        /// true. The shared string is read on every call, so the page always reflects the current
        /// in-memory state.
        /// </summary>
        bool FindInErrors(string code)
        {
            return !FindInExcludeErrors(SettingsManager.Instance.Settings.DisableDetectableErrors, code);
        }

        #region DetectableErrors

        /// <summary>
        /// Each property in this region follows one pattern: the getter calls FindInErrors with the
        /// property's code and the setter calls ChangeInErrors with it. True therefore means the
        /// diagnostic is enabled, and false means its code is in DisableDetectableErrors. The
        /// Category attribute groups properties in property-grid style views, and Description
        /// supplies the help text shown for the selected property.
        /// </summary>
        [Category("0. Analyzer's fails"),
        Description("A code fragment from 'file' cannot be analyzed.")]
        public bool V001
        {
            // Getter trace: with DisableDetectableErrors equal to "V001 V002 ", the search text
            // "V001 " is found, FindInExcludeErrors returns true, and this property reads false.
            get { return FindInErrors("V001"); }
            // Setting true on "V001 V002 " removes "V001 " and leaves "V002 "; setting false while
            // the code is already listed changes nothing beyond normalisation.
            set { ChangeInErrors("V001", value); }
        }

        /// <summary>
        /// Disable trace from an empty list: "" becomes " V002" after the append, "V002" after
        /// Trim, and "V002 " once the trailing space is restored.
        /// </summary>
        [Category("0. Analyzer's fails"),
        Description("Some diagnostic messages may contain incorrect line number.")]
        public bool V002
        {
            // The code literal is written twice, once in the getter and once in the setter; both
            // must name the same code, or the box would read one entry and toggle another.
            get { return FindInErrors("V002"); }
            set { ChangeInErrors("V002", value); }
        }

        /// <summary>
        /// The Category text must match the other entries character for character, including the
        /// "0. " prefix, for the properties to group together; any difference starts a separate
        /// group.
        /// </summary>
        [Category("0. Analyzer's fails"),
        Description("Unrecognized error found...")]
        public bool V003
        {
            // On "" or " " the search text "V003 " is not found, so the property reads true; an
            // empty list means every diagnostic is enabled.
            get { return FindInErrors("V003"); }
            set { ChangeInErrors("V003", value); }
        }

        /// <summary>
        /// The Description is built from two constant strings joined with +; the result is still a
        /// constant expression, which attribute arguments require.
        /// </summary>
        [Category("0. Analyzer's fails"),
        Description("Diagnostics from the 64-bit rule set are not entirely accurate without " +
        "the appropriate 64-bit compiler. Consider utilizing 64-bit compiler if possible.")]
        public bool V004
        {
            // Getter on " ", the form left after the last listed code is re-enabled: no "V004 " is
            // found, so the property reads true.
            get { return FindInErrors("V004"); }
            set { ChangeInErrors("V004", value); }
        }

/// <summary>
/// The attribute lines starting at the left margin are layout only and do not change how the
/// attributes apply.
/// </summary>
[Category("0. Analyzer's fails"),
Description("Cannot determine active configuration for project. " +
"Please check projects and solution configurations.")]
        public bool V005
        {
            // Unchecking V005 on "V001 " gives "V001 V005 "; the order of the properties in this
            // file has no effect on the order of codes in the string.
            get { return FindInErrors("V005"); }
            set { ChangeInErrors("V005", value); }
        }

        /// <summary>
        /// Toggling V006 off and on again from "V101 " restores "V101 ": the append gives "V101
        /// V006 ", and removing "V006 " brings back the original.
        /// </summary>
        [Category("0. Analyzer's fails"),
        Description("File cannot be processed. Analysis aborted by timeout.")]
        public bool V006
        {
            get { return FindInErrors("V006"); }
            set { ChangeInErrors("V006", value); }
        }

        /// <summary>
        /// Setting false twice in a row leaves a single "V007 " entry, because the second call
        /// finds the code and takes neither branch.
        /// </summary>
        [Category("0. Analyzer's fails"),
        Description("Verification of CLR projects is not implemented. Incorrect diagnostics are possible.")]
        public bool V007
        {
            get { return FindInErrors("V007"); }
            set { ChangeInErrors("V007", value); }
        }

        /// <summary>
        /// Last code with the "0. " category string; the next property uses a different Category
        /// value, which is all that moves it into another group.
        /// </summary>
        [Category("0. Analyzer's fails"),
        Description("Unable to start the analysis on this file.")]
        public bool V008
        {
            get { return FindInErrors("V008"); }
            set { ChangeInErrors("V008", value); }
        }

        /// <summary>
        /// First entry in the "1. " group. The search text "V101 " does not occur in a list holding
        /// only "V1101 " or "V1010 ", so longer codes never switch this property off.
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("Implicit assignment type conversion to memsize type.")]
        public bool V101
        {
            get { return FindInErrors("V101"); }
            set { ChangeInErrors("V101", value); }
        }

        /// <summary>
        /// The Description is a single literal; its text is for display only and plays no part in
        /// the code used for storage.
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("Usage of non memsize type for pointer arithmetic.")]
        public bool V102
        {
            get { return FindInErrors("V102"); }
            set { ChangeInErrors("V102", value); }
        }

        /// <summary>
        /// Checking this box on "V103 V104 " removes the first entry and yields "V104 "; the
        /// neighbouring code is untouched because the removal text ends at the separating space.
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("Implicit type conversion from memsize to 32-bit type.")]
        public bool V103
        {
            get { return FindInErrors("V103"); }
            set { ChangeInErrors("V103", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Implicit type conversion to memsize type in an arithmetic expression.")]
        public bool V104
        {
            get { return FindInErrors("V104"); }
            set { ChangeInErrors("V104", value); }
        }

        /// <summary>
        /// Placeholders such as N and 'foo' in this and later descriptions stay literal, because
        /// attribute arguments are constants and nothing here formats them.
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("N operand of '?:' operation: implicit type conversion to memsize type.")]
        public bool V105
        {
            get { return FindInErrors("V105"); }
            set { ChangeInErrors("V105", value); }
        }
        /// <summary>
        /// The closing bracket of the attribute list sits on its own line; this is layout only.
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("Implicit type conversion N argument of function 'foo' to memsize type.")
        ]
        public bool V106
        {
            get { return FindInErrors("V106"); }
            set { ChangeInErrors("V106", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Implicit type conversion N argument of function 'foo' to 32-bit type.")]
        public bool V107
        {
            get { return FindInErrors("V107"); }
            set { ChangeInErrors("V107", value); }
        }

        /// <summary>
        /// The square brackets inside the Description are ordinary characters of the string and do
        /// not interact with the brackets of the attribute list.
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("Incorrect index type: 'foo[not a memsize-type]'. Use memsize type instead.")]
        public bool V108
        {
            get { return FindInErrors("V108"); }
            set { ChangeInErrors("V108", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Implicit type conversion of return value to memsize type.")]
        public bool V109
        {
            get { return FindInErrors("V109"); }
            set { ChangeInErrors("V109", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Implicit type conversion of return value from memsize type to 32-bit type.")]
        public bool V110
        {
            get { return FindInErrors("V110"); }
            set { ChangeInErrors("V110", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Call of function 'foo' with variable number of arguments. N argument has memsize type.")]
        public bool V111
        {
            get { return FindInErrors("V111"); }
            set { ChangeInErrors("V111", value); }
        }

        /// <summary>
        /// Reading this property never changes the list; only the setter writes, and only through
        /// ChangeInErrors.
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("Dangerous magic number N used.")]
        public bool V112
        {
            get { return FindInErrors("V112"); }
            set { ChangeInErrors("V112", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Implicit type conversion from memsize to double type or vice versa.")]
        public bool V113
        {
            get { return FindInErrors("V113"); }
            set { ChangeInErrors("V113", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Dangerous explicit type pointer conversion.")]
        public bool V114
        {
            get { return FindInErrors("V114"); }
            set { ChangeInErrors("V114", value); }
        }

        /// <summary>
        /// V115 and V116 are independent entries: disabling both gives "V115 V116 ", and
        /// re-enabling V115 then leaves "V116 ".
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("Memsize type is used for throw.")]
        public bool V115
        {
            get { return FindInErrors("V115"); }
            set { ChangeInErrors("V115", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Memsize type is used for catch.")]
        public bool V116
        {
            get { return FindInErrors("V116"); }
            set { ChangeInErrors("V116", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Memsize type is used in the union.")]
        public bool V117
        {
            get { return FindInErrors("V117"); }
            set { ChangeInErrors("V117", value); }
        }

        /// <summary>
        /// The Description starts with lower-case text; case is free in descriptions, while code
        /// strings must stay upper case to match stored entries.
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("malloc() function accepts a dangerous expression in the capacity of an argument.")]
        public bool V118
        {
            get { return FindInErrors("V118"); }
            set { ChangeInErrors("V118", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("More than one sizeof() operator is used in one expression.")]
        public bool V119
        {
            get { return FindInErrors("V119"); }
            set { ChangeInErrors("V119", value); }
        }

        /// <summary>
        /// The continuation literal on the next line joins the first with +, so the displayed text
        /// reads as one sentence with the space kept at the end of the first part.
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("Member operator[] of object 'foo' declared with 32-bit type argument, " +
        "but called with memsize type argument.")]
        public bool V120
        {
            get { return FindInErrors("V120"); }
            set { ChangeInErrors("V120", value); }
        }

        /// <summary>
        /// The extra space before Description on this line is layout only.
        /// </summary>
        [Category("1. Garsanor Errors"),
         Description("Implicit conversion of the type of 'new' operator's argument to size_t type.")]
        public bool V121
        {
            get { return FindInErrors("V121"); }
            set { ChangeInErrors("V121", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Memsize type is used in the struct/class.")]
        public bool V122
        {
            get { return FindInErrors("V122"); }
            set { ChangeInErrors("V122", value); }
        }

        /// <summary>
        /// The \" escapes put literal double quotes around the pattern in the displayed text.
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("Allocation of memory by the pattern \"(X*)malloc(sizeof(Y))\" " +
        "where the sizes of X and Y types are not equal.")]
        public bool V123
        {
            get { return FindInErrors("V123"); }
            set { ChangeInErrors("V123", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Function 'Foo' writes/reads 'N' bytes. The alignment rules and type sizes have been changed. " +
        "Consider reviewing this value.")]
        public bool V124
        {
            get { return FindInErrors("V124"); }
            set { ChangeInErrors("V124", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("It is not advised to declare type 'T' as 32-bit type.")]
        public bool V125
        {
            get { return FindInErrors("V125"); }
            set { ChangeInErrors("V125", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Be advised that the size of the type 'long' varies between LLP64/LP64 data models.")]
        public bool V126
        {
            get { return FindInErrors("V126"); }
            set { ChangeInErrors("V126", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("An overflow of the 32-bit variable is possible inside a long cycle which utilizes a memsize-type loop counter.")]
        public bool V127
        {
            get { return FindInErrors("V127"); }
            set { ChangeInErrors("V127", value); }
        }

        /// <summary>
        /// V201 to V303 keep the "1. " category string, so they join the same group as V101 to V127
        /// despite the gap in numbering.
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("Explicit conversion from 32-bit integer type to memsize type.")]
        public bool V201
        {
            get { return FindInErrors("V201"); }
            set { ChangeInErrors("V201", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Explicit conversion from memsize type to 32-bit integer type.")]
        public bool V202
        {
            get { return FindInErrors("V202"); }
            set { ChangeInErrors("V202", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Explicit type conversion from memsize to double type or vice versa.")]
        public bool V203
        {
            get { return FindInErrors("V203"); }
            set { ChangeInErrors("V203", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Explicit conversion from 32-bit integer type to pointer type.")]
        public bool V204
        {
            get { return FindInErrors("V204"); }
            set { ChangeInErrors("V204", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Explicit conversion of pointer type to 32-bit integer type.")]
        public bool V205
        {
            get { return FindInErrors("V205"); }
            set { ChangeInErrors("V205", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Suspicious sequence of types castings: memsize -> 32-bit integer -> memsize.")]
        public bool V220
        {
            get { return FindInErrors("V220"); }
            set { ChangeInErrors("V220", value); }
        }

        /// <summary>
        /// Setting false on " " gives "V301 ": the append makes "  V301", Trim makes "V301", and
        /// the trailing space is then added back.
        /// </summary>
        [Category("1. Garsanor Errors"),
        Description("Unexpected function overloading behavior. " +
        "See N argument of function 'foo' in derived class 'derived' and base class 'base'.")]
        public bool V301
        {
            get { return FindInErrors("V301"); }
            set { ChangeInErrors("V301", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("Member operator[] of 'foo' class has a 32-bit type argument. Use memsize-type here.")]
        public bool V302
        {
            get { return FindInErrors("V302"); }
            set { ChangeInErrors("V302", value); }
        }

        [Category("1. Garsanor Errors"),
        Description("The function is deprecated in the Win64 system. It is safer to use the 'foo' function.")]
        public bool V303
        {
            get { return FindInErrors("V303"); }
            set { ChangeInErrors("V303", value); }
        }

        /// <summary>
        /// First entry of the "3. " group; the codes run from V501 to V664 under one category
        /// string. A new code here needs the same pattern, with its code in both getter and setter.
        /// </summary>
        [Category("3. General Analysis Errors"),
        Description("There are identical sub-expressions to the left and to the right of the 'foo' operator.")]
        public bool V501
        {
            // With "V501 V502 V503 ", the getter finds "V501 " at the very start of the string and
            // reads false; its position does not matter, only its presence.
            get { return FindInErrors("V501"); }
            set { ChangeInErrors("V501", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Perhaps the '?:' operator works in a different way than it was expected. " +
        "The '?:' operator has a lower priority than the 'foo' operator.")]
        public bool V502
        {
            // Setting true on "V501 V502 V503 " removes "V502 " from the middle and leaves "V501
            // V503 " with single spaces, because the removed text took its own trailing space with
            // it.
            get { return FindInErrors("V502"); }
            set { ChangeInErrors("V502", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("This is a nonsensical comparison: pointer < 0.")]
        public bool V503
        {
            get { return FindInErrors("V503"); }
            set { ChangeInErrors("V503", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is highly probable that the semicolon ';' is missing after 'return' keyword.")]
        public bool V504
        {
            get { return FindInErrors("V504"); }
            set { ChangeInErrors("V504", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The 'alloca' function is used inside the loop. This can quickly overflow stack.")]
        public bool V505
        {
            get { return FindInErrors("V505"); }
            set { ChangeInErrors("V505", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Pointer to local variable 'X' is stored outside the scope of this variable. " +
        "Such a pointer will become invalid.")]
        public bool V506
        {
            get { return FindInErrors("V506"); }
            set { ChangeInErrors("V506", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Pointer to local array 'X' is stored outside the scope of this array. " +
        "Such a pointer will become invalid.")]
        public bool V507
        {
            get { return FindInErrors("V507"); }
            set { ChangeInErrors("V507", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The use of 'new type(n)' pattern was detected. Probably meant: 'new type[n]'.")]
        public bool V508
        {
            get { return FindInErrors("V508"); }
            set { ChangeInErrors("V508", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The 'throw' operator inside the destructor should be placed within the " +
        "try..catch block. Raising exception inside the destructor is illegal.")]
        public bool V509
        {
            get { return FindInErrors("V509"); }
            set { ChangeInErrors("V509", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The 'Foo' function is not expected to receive class-type variable as 'N' actual argument.")]
        public bool V510
        {
            get { return FindInErrors("V510"); }
            set { ChangeInErrors("V510", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The sizeof() operator returns size of the pointer, and not of the array, " +
        "in given expression.")]
        public bool V511
        {
            get { return FindInErrors("V511"); }
            set { ChangeInErrors("V511", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("A call of the 'Foo' function will lead to a buffer overflow or underflow.")]
        public bool V512
        {
            get { return FindInErrors("V512"); }
            set { ChangeInErrors("V512", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Use _beginthreadex/_endthreadex functions instead of CreateThread/ExitThread functions.")]
        public bool V513
        {
            get { return FindInErrors("V513"); }
            set { ChangeInErrors("V513", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Dividing sizeof a pointer by another value. There is a probability of logical error presence.")]
        public bool V514
        {
            get { return FindInErrors("V514"); }
            set { ChangeInErrors("V514", value); }
        }

        /// <summary>
        /// A list holding only "V515 " becomes " " when this box is checked: the removal gives "",
        /// Trim keeps it, and the trailing space is then appended.
        /// </summary>
        [Category("3. General Analysis Errors"),
        Description("The 'delete' operator is applied to non-pointer.")]
        public bool V515
        {
            get { return FindInErrors("V515"); }
            set { ChangeInErrors("V515", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting an odd expression. Non-null function pointer is compared to null.")]
        public bool V516
        {
            get { return FindInErrors("V516"); }
            set { ChangeInErrors("V516", value); }
        }

        /// <summary>
        /// ChangeInErrors called directly with "v517" still stores "V517 ", so this property sees
        /// the change made with lower-case input.
        /// </summary>
        [Category("3. General Analysis Errors"),
        Description("The use of 'if (A) {...} else if (A) {...}' pattern was detected. There is a probability " +
        "of logical error presence.")]
        public bool V517
        {
            get { return FindInErrors("V517"); }
            set { ChangeInErrors("V517", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The 'malloc' function allocates strange amount of memory calculated by 'strlen(expr)'. "
        + "Perhaps the correct variant is strlen(expr) + 1.")]
        public bool V518
        {
            get { return FindInErrors("V518"); }
            set { ChangeInErrors("V518", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The 'x' variable is assigned values twice successively. Perhaps this is a mistake.")]
        public bool V519
        {
            get { return FindInErrors("V519"); }
            set { ChangeInErrors("V519", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The comma operator ',' in array index expression.")]
        public bool V520
        {
            get { return FindInErrors("V520"); }
            set { ChangeInErrors("V520", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Such expressions using the ',' operator are dangerous. Make sure the expression is correct.")]
        public bool V521
        {
            get { return FindInErrors("V521"); }
            set { ChangeInErrors("V521", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Dereferencing of the null pointer might take place.")]
        public bool V522
        {
            get { return FindInErrors("V522"); }
            set { ChangeInErrors("V522", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The 'then' statement is equivalent to the 'else' statement.")]
        public bool V523
        {
            get { return FindInErrors("V523"); }
            set { ChangeInErrors("V523", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is odd that the body of 'Foo_1' function is fully equivalent to the body of 'Foo_2' function.")]
        public bool V524
        {
            get { return FindInErrors("V524"); }
            set { ChangeInErrors("V524", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The code containing the collection of similar blocks. " +
        "Check items X, Y, Z, ... in lines N1, N2, N3, ...")]
        public bool V525
        {
            get { return FindInErrors("V525"); }
            set { ChangeInErrors("V525", value); }
        }

        /// <summary>
        /// The two literals join into one Description; the space before the closing quote of the
        /// first part keeps the two sentences apart.
        /// </summary>
        [Category("3. General Analysis Errors"),
        Description("The 'strcmp' function returns 0 if corresponding strings are equal. " +
        "Consider examining the condition for mistakes.")]
        public bool V526
        {
            get { return FindInErrors("V526"); }
            set { ChangeInErrors("V526", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is odd that the 'zero' value is assigned to pointer. Probably meant: *ptr = zero.")]
        public bool V527
        {
            get { return FindInErrors("V527"); }
            set { ChangeInErrors("V527", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is odd that pointer is compared with the 'zero' value. Probably meant: *ptr != zero.")]
        public bool V528
        {
            get { return FindInErrors("V528"); }
            set { ChangeInErrors("V528", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Odd semicolon ';' after 'if/for/while' operator.")]
        public bool V529
        {
            get { return FindInErrors("V529"); }
            set { ChangeInErrors("V529", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The return value of function 'Foo' is required to be utilized.")]
        public bool V530
        {
            get { return FindInErrors("V530"); }
            set { ChangeInErrors("V530", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is odd that a sizeof() operator is multiplied by sizeof().")]
        public bool V531
        {
            get { return FindInErrors("V531"); }
            set { ChangeInErrors("V531", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the statement of '*pointer++' pattern. " +
        "Probably meant: '(*pointer)++'.")]
        public bool V532
        {
            get { return FindInErrors("V532"); }
            set { ChangeInErrors("V532", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is likely that a wrong variable is being incremented inside the 'for' operator. " +
        "Consider reviewing 'X'.")]
        public bool V533
        {
            get { return FindInErrors("V533"); }
            set { ChangeInErrors("V533", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is likely that a wrong variable is being compared inside the 'for' operator. " +
        "Consider reviewing 'X'.")]
        public bool V534
        {
            get { return FindInErrors("V534"); }
            set { ChangeInErrors("V534", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The variable 'X' is being used for this loop and for the outer loop.")]
        public bool V535
        {
            get { return FindInErrors("V535"); }
            set { ChangeInErrors("V535", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Be advised that the utilized constant value is represented by an octal form.")]
        public bool V536
        {
            get { return FindInErrors("V536"); }
            set { ChangeInErrors("V536", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider reviewing the correctness of 'X' item's usage.")]
        public bool V537
        {
            get { return FindInErrors("V537"); }
            set { ChangeInErrors("V537", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The line contains control character 0x0B (vertical tabulation).")]
        public bool V538
        {
            get { return FindInErrors("V538"); }
            set { ChangeInErrors("V538", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting iterators which are being passed as arguments to function 'Foo'.")]
        public bool V539
        {
            get { return FindInErrors("V539"); }
            set { ChangeInErrors("V539", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Member 'x' should point to string terminated by two 0 characters.")]
        public bool V540
        {
            get { return FindInErrors("V540"); }
            set { ChangeInErrors("V540", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is dangerous to print the string into itself.")]
        public bool V541
        {
            get { return FindInErrors("V541"); }
            set { ChangeInErrors("V541", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting an odd type cast: 'Type1' to ' Type2'.")]
        public bool V542
        {
            get { return FindInErrors("V542"); }
            set { ChangeInErrors("V542", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is odd that value 'X' is assigned to the variable 'Y' of HRESULT type.")]
        public bool V543
        {
            get { return FindInErrors("V543"); }
            set { ChangeInErrors("V543", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is odd that the value 'X' of HRESULT type is compared with 'Y'.")]
        public bool V544
        {
            get { return FindInErrors("V544"); }
            set { ChangeInErrors("V544", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Such conditional expression of 'if' operator is incorrect for the HRESULT type value 'Foo'. " +
        "The SUCCEEDED or FAILED macro should be used instead.")]
        public bool V545
        {
            get { return FindInErrors("V545"); }
            set { ChangeInErrors("V545", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Member of a class is initialized by itself: 'Foo(Foo)'.")]
        public bool V546
        {
            get { return FindInErrors("V546"); }
            set { ChangeInErrors("V546", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Expression is always true/false.")]
        public bool V547
        {
            // Each getter scans the whole list with Contains, so a view that reads every property
            // scans the string once per property; the work grows with the list length.
            get { return FindInErrors("V547"); }
            set { ChangeInErrors("V547", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider reviewing type casting. TYPE X[][] in not equivalent to TYPE **X.")]
        public bool V548
        {
            get { return FindInErrors("V548"); }
            set { ChangeInErrors("V548", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The 'first' argument of 'Foo' function is equal to the 'second' argument.")]
        public bool V549
        {
            get { return FindInErrors("V549"); }
            set { ChangeInErrors("V549", value); }
        }

        /// <summary>
        /// Unchecking this box after V547 has been disabled gives "V547 V550 ", so the order of
        /// entries shows the order in which the boxes were cleared.
        /// </summary>
        [Category("3. General Analysis Errors"),
        Description("An odd precise comparison. It's probably better to use a comparison " +
        "with defined precision: fabs(A - B) < Epsilon or fabs(A - B) > Epsilon.")]
        public bool V550
        {
            get { return FindInErrors("V550"); }
            set { ChangeInErrors("V550", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The code under this 'case' label is unreachable.")]
        public bool V551
        {
            get { return FindInErrors("V551"); }
            set { ChangeInErrors("V551", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("A bool type variable is being incremented. "
        + "Perhaps another variable should be incremented instead.")]
        public bool V552
        {
            get { return FindInErrors("V552"); }
            set { ChangeInErrors("V552", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The length of function's body or class's declaration is more than " +
        "2000 lines long. You should consider refactoring the code.")]
        public bool V553
        {
            get { return FindInErrors("V553"); }
            set { ChangeInErrors("V553", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Incorrect use of smart pointer.")]
        public bool V554
        {
            get { return FindInErrors("V554"); }
            set { ChangeInErrors("V554", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The expression of the 'A - B > 0' kind will work as 'A != B'.")]
        public bool V555
        {
            get { return FindInErrors("V555"); }
            set { ChangeInErrors("V555", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The values of different enum types are compared.")]
        public bool V556
        {
            get { return FindInErrors("V556"); }
            set { ChangeInErrors("V556", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Array overrun is possible.")]
        public bool V557
        {
            get { return FindInErrors("V557"); }
            set { ChangeInErrors("V557", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Function returns the pointer/reference to temporary local object.")]
        public bool V558
        {
            get { return FindInErrors("V558"); }
            set { ChangeInErrors("V558", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Suspicious assignment inside the condition expression of 'if/while/for' operator.")]
        public bool V559
        {
            get { return FindInErrors("V559"); }
            set { ChangeInErrors("V559", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("A part of conditional expression is always true/false.")]
        public bool V560
        {
            get { return FindInErrors("V560"); }
            set { ChangeInErrors("V560", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It's probably better to assign value to 'foo' variable than to declare it anew.")]
        public bool V561
        {
            get { return FindInErrors("V561"); }
            set { ChangeInErrors("V561", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It's odd to compare a bool type value with a value of N.")]
        public bool V562
        {
            get { return FindInErrors("V562"); }
            set { ChangeInErrors("V562", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is possible that this 'else' branch must apply to the previous 'if' statement.")]
        public bool V563
        {
            get { return FindInErrors("V563"); }
            set { ChangeInErrors("V563", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The '&' or '|' operator is applied to bool type value. " +
        "You've probably forgotten to include parentheses or intended to use the '&&' or '||' operator.")]
        public bool V564
        {
            get { return FindInErrors("V564"); }
            set { ChangeInErrors("V564", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("An empty exception handler. Silent suppression of exceptions can hide the presence " +
        "of bugs in source code during testing.")]
        public bool V565
        {
            get { return FindInErrors("V565"); }
            set { ChangeInErrors("V565", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The integer constant is converted to pointer. Possibly an error or a bad coding style.")]
        public bool V566
        {
            get { return FindInErrors("V566"); }
            set { ChangeInErrors("V566", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Undefined behavior. The variable is modified while being used twice between sequence points.")]
        public bool V567
        {
            get { return FindInErrors("V567"); }
            set { ChangeInErrors("V567", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It's odd that the argument of sizeof() operator is the expression.")]
        public bool V568
        {
            get { return FindInErrors("V568"); }
            set { ChangeInErrors("V568", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Truncation of constant value.")]
        public bool V569
        {
            get { return FindInErrors("V569"); }
            set { ChangeInErrors("V569", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The variable is assigned to itself.")]
        public bool V570
        {
            get { return FindInErrors("V570"); }
            set { ChangeInErrors("V570", value); }
        }

        /// <summary>
        /// Checking this box when "V571 " is absent still runs the normalisation, so a list such as
        /// "V501  V502" is stored back as "V501 V502 ".
        /// </summary>
        [Category("3. General Analysis Errors"),
        Description("Recurring check. This condition was already verified in previous line.")]
        public bool V571
        {
            get { return FindInErrors("V571"); }
            set { ChangeInErrors("V571", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is odd that the object which was created using 'new' operator is " +
        "immediately casted to another type.")]
        public bool V572
        {
            get { return FindInErrors("V572"); }
            set { ChangeInErrors("V572", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Uninitialized variable 'Foo' was used. The variable was used to initialize itself.")]
        public bool V573
        {
            get { return FindInErrors("V573"); }
            set { ChangeInErrors("V573", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The pointer is used simultaneously as an array and as a pointer to single object.")]
        public bool V574
        {
            get { return FindInErrors("V574"); }
            set { ChangeInErrors("V574", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Function receives an odd argument.")]
        public bool V575
        {
            get { return FindInErrors("V575"); }
            set { ChangeInErrors("V575", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Incorrect format. Consider checking the N actual argument of the 'Foo' function.")]
        public bool V576
        {
            get { return FindInErrors("V576"); }
            set { ChangeInErrors("V576", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Label is present inside a switch(). It is possible that these are misprints and 'default:' " +
        "operator should be used instead.")]
        public bool V577
        {
            get { return FindInErrors("V577"); }
            set { ChangeInErrors("V577", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("An odd bitwise operation detected. Consider verifying it.")]
        public bool V578
        {
            get { return FindInErrors("V578"); }
            set { ChangeInErrors("V578", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The 'Foo' function receives the pointer and its size as arguments. " +
        "It is possibly a mistake. Inspect the N argument.")]
        public bool V579
        {
            get { return FindInErrors("V579"); }
            set { ChangeInErrors("V579", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("An odd explicit type casting. Consider verifying it.")]
        public bool V580
        {
            get { return FindInErrors("V580"); }
            set { ChangeInErrors("V580", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The conditional expressions of the 'if' operators situated alongside each other are identical.")]
        public bool V581
        {
            get { return FindInErrors("V581"); }
            set { ChangeInErrors("V581", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider reviewing the source code which operates the container.")]
        public bool V582
        {
            get { return FindInErrors("V582"); }
            set { ChangeInErrors("V582", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The '?:' operator, regardless of its conditional expression, always returns one and the same value.")]
        public bool V583
        {
            get { return FindInErrors("V583"); }
            set { ChangeInErrors("V583", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The same value is present on both sides of the operator. " +
        "The expression is incorrect or it can be simplified.")]
        public bool V584
        {
            get { return FindInErrors("V584"); }
            set { ChangeInErrors("V584", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("An attempt to release the memory in which the 'Foo' local variable is stored.")]
        public bool V585
        {
            get { return FindInErrors("V585"); }
            set { ChangeInErrors("V585", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The 'Foo' function is called twice for deallocation of the same resource.")]
        public bool V586
        {
            get { return FindInErrors("V586"); }
            set { ChangeInErrors("V586", value); }
        }

        /// <summary>
        /// Property values are bools, so the setter only ever passes true or false, and the two
        /// branches in ChangeInErrors cover every call.
        /// </summary>
        [Category("3. General Analysis Errors"),
        Description("An odd sequence of assignments of this kind: A = B; B = A;.")]
        public bool V587
        {
            // If DisableDetectableErrors is null, this getter throws NullReferenceException from
            // Contains, and so does every other property in the region.
            get { return FindInErrors("V587"); }
            set { ChangeInErrors("V587", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The expression of the 'A =+ B' kind is utilized. Consider reviewing it, " +
        "as it is possible that 'A += B' was meant.")]
        public bool V588
        {
            get { return FindInErrors("V588"); }
            set { ChangeInErrors("V588", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The expression of the 'A =- B' kind is utilized. Consider reviewing it, " +
        "as it is possible that 'A -= B' was meant.")]
        public bool V589
        {
            get { return FindInErrors("V589"); }
            set { ChangeInErrors("V589", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting this expression. The expression is excessive or contains a misprint.")]
        public bool V590
        {
            get { return FindInErrors("V590"); }
            set { ChangeInErrors("V590", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Non-void function should return a value.")]
        public bool V591
        {
            get { return FindInErrors("V591"); }
            set { ChangeInErrors("V591", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The expression was enclosed by parentheses twice: ((expression)). " +
        "One pair of parentheses is unnecessary or misprint is present.")]
        public bool V592
        {
            get { return FindInErrors("V592"); }
            set { ChangeInErrors("V592", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider reviewing the expression of the 'A = B == C' kind. The expression is calculated " + 
        "as following: 'A = (B == C)'.")]
        public bool V593
        {
            get { return FindInErrors("V593"); }
            set { ChangeInErrors("V593", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The pointer steps out of array's bounds.")]
        public bool V594
        {
            get { return FindInErrors("V594"); }
            set { ChangeInErrors("V594", value); }
        }

        /// <summary>
        /// Re-enabling this code on "V595 V595 " removes both copies at once, because Replace acts
        /// on every occurrence of "V595 ".
        /// </summary>
        [Category("3. General Analysis Errors"),
        Description("The pointer was utilized before it was verified against nullptr.")]
        public bool V595
        {
            get { return FindInErrors("V595"); }
            set { ChangeInErrors("V595", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The object was created but it is not being used. The 'throw' keyword could be missing.")]
        public bool V596
        {
            get { return FindInErrors("V596"); }
            set { ChangeInErrors("V596", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The compiler could delete the 'memset' function call, which is used to flush 'Foo' buffer. " +
        "The RtlSecureZeroMemory() function should be used to erase the private data.")]
        public bool V597
        {
            get { return FindInErrors("V597"); }
            set { ChangeInErrors("V597", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The 'memset/memcpy' function is used to nullify/copy the fields of 'Foo' class. " +
        "Virtual method table will be damaged by this.")]
        public bool V598
        {
            get { return FindInErrors("V598"); }
            set { ChangeInErrors("V598", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The virtual destructor is not present, although the 'Foo' class contains virtual functions.")]
        public bool V599
        {
            get { return FindInErrors("V599"); }
            set { ChangeInErrors("V599", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the condition. The 'Foo' pointer is always not equal to NULL.")]
        public bool V600
        {
            get { return FindInErrors("V600"); }
            set { ChangeInErrors("V600", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("An odd implicit type casting.")]
        public bool V601
        {
            get { return FindInErrors("V601"); }
            set { ChangeInErrors("V601", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting this expression. '<' possibly should be replaced with '<<'.")]
        public bool V602
        {
            get { return FindInErrors("V602"); }
            set { ChangeInErrors("V602", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The object was created but it is not being used. If you wish to call constructor, " +
        "'this->Foo::Foo(....)' should be used.")]
        public bool V603
        {
            get { return FindInErrors("V603"); }
            set { ChangeInErrors("V603", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It is odd that the number of iterations in the loop equals to the size of the pointer.")]
        public bool V604
        {
            get { return FindInErrors("V604"); }
            set { ChangeInErrors("V604", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider verifying the expression. An unsigned value is compared to the number -NN.")]
        public bool V605
        {
            get { return FindInErrors("V605"); }
            set { ChangeInErrors("V605", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Ownerless token 'Foo'.")]
        public bool V606
        {
            get { return FindInErrors("V606"); }
            set { ChangeInErrors("V606", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Ownerless expression 'Foo'.")]
        public bool V607
        {
            get { return FindInErrors("V607"); }
            set { ChangeInErrors("V607", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Recurring sequence of explicit type casts.")]
        public bool V608
        {
            get { return FindInErrors("V608"); }
            set { ChangeInErrors("V608", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Divide or mod by zero.")]
        public bool V609
        {
            get { return FindInErrors("V609"); }
            set { ChangeInErrors("V609", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Undefined behavior. Check the shift operator.")]
        public bool V610
        {
            get { return FindInErrors("V610"); }
            set { ChangeInErrors("V610", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The memory allocation and deallocation methods are incompatible.")]
        public bool V611
        {
            get { return FindInErrors("V611"); }
            set { ChangeInErrors("V611", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("An unconditional 'break/continue/return/goto' within a loop.")]
        public bool V612
        {
            get { return FindInErrors("V612"); }
            set { ChangeInErrors("V612", value); }
        }

        [Category("3. General Analysis Errors"),
       Description("Strange pointer arithmetic with 'malloc/new'.")]
        public bool V613
        {
            get { return FindInErrors("V613"); }
            set { ChangeInErrors("V613", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Uninitialized variable 'Foo' used.")]
        public bool V614
        {
            get { return FindInErrors("V614"); }
            set { ChangeInErrors("V614", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("An odd explicit conversion from 'float *' type to 'double *' type.")]
        public bool V615
        {
            get { return FindInErrors("V615"); }
            set { ChangeInErrors("V615", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The 'Foo' named constant with the value of 0 is used in the bitwise operation.")]
        public bool V616
        {
            get { return FindInErrors("V616"); }
            set { ChangeInErrors("V616", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the condition. An argument of the '|' bitwise operation " +
        "always contains a non-zero value.")]
        public bool V617
        {
            get { return FindInErrors("V617"); }
            set { ChangeInErrors("V617", value); }
        }

        /// <summary>
        /// The \" escapes put double quotes around %s in the displayed text, so the example shows
        /// as printf("%s", str).
        /// </summary>
        [Category("3. General Analysis Errors"),
        Description("It's dangerous to call the 'Foo' function in such a manner, as the line being passed " +
        "could contain format specification. The example of the safe code: printf(\"%s\", str);")]
        public bool V618
        {
            get { return FindInErrors("V618"); }
            set { ChangeInErrors("V618", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("An array is being utilized as a pointer to single object.")]
        public bool V619
        {
            get { return FindInErrors("V619"); }
            set { ChangeInErrors("V619", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It's unusual that the expression of sizeof(T)*N kind is being summed with the pointer to T type.")]
        public bool V620
        {
            get { return FindInErrors("V620"); }
            set { ChangeInErrors("V620", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the 'for' operator. It's possible that the loop will be executed incorrectly " +
        "or won't be executed at all.")]
        public bool V621
        {
            get { return FindInErrors("V621"); }
            set { ChangeInErrors("V621", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the 'switch' statement. It's possible that the first 'case' operator " +
        "is missing.")]
        public bool V622
        {
            get { return FindInErrors("V622"); }
            set { ChangeInErrors("V622", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the '?:' operator. A temporary object is being created and subsequently destroyed.")]
        public bool V623
        {
            get { return FindInErrors("V623"); }
            set { ChangeInErrors("V623", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The constant NN is being utilized. The resulting value could be inaccurate. " + 
        "Consider using the M_NN constant from <math.h>.")]
        public bool V624
        {
            get { return FindInErrors("V624"); }
            set { ChangeInErrors("V624", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the 'for' operator. Initial and final values of the iterator are the same.")]
        public bool V625
        {
            get { return FindInErrors("V625"); }
            set { ChangeInErrors("V625", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider checking for misprints. It's possible that ',' should be replaced by ';'.")]
        public bool V626
        {
            get { return FindInErrors("V626"); }
            set { ChangeInErrors("V626", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the expression. The argument of sizeof() is the macro which expands to a number.")]
        public bool V627
        {
            get { return FindInErrors("V627"); }
            set { ChangeInErrors("V627", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It's possible that the line was commented out improperly, " +
        "thus altering the program's operation logics.")]
        public bool V628
        {
            get { return FindInErrors("V628"); }
            set { ChangeInErrors("V628", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It's possible that the line was commented out improperly, " +
        "thus altering the program's operation logics.")]
        public bool V629
        {
            get { return FindInErrors("V629"); }
            set { ChangeInErrors("V629", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The 'malloc' function is used to allocate memory for an array of objects " +
        "which are classes containing constructors/destructors.")]
        public bool V630
        {
            get { return FindInErrors("V630"); }
            set { ChangeInErrors("V630", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the 'Foo' function call. Defining an absolute path to the " +
        "file or directory is considered a poor style.")]
        public bool V631
        {
            get { return FindInErrors("V631"); }
            set { ChangeInErrors("V631", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the NN argument of the 'Foo' function. " +
        "It is odd that the argument is of the 'T' type.")]
        public bool V632
        {
            get { return FindInErrors("V632"); }
            set { ChangeInErrors("V632", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the expression. Probably the '!=' should be used here.")]
        public bool V633
        {
            get { return FindInErrors("V633"); }
            set { ChangeInErrors("V633", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The priority of the '+' operation is higher than that of the '<<' operation. " +
        "It's possible that parentheses should be used in the expression.")]
        public bool V634
        {
            get { return FindInErrors("V634"); }
            set { ChangeInErrors("V634", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the expression. The length should probably be multiplied by the sizeof(wchar_t).")]
        public bool V635
        {
            get { return FindInErrors("V635"); }
            set { ChangeInErrors("V635", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The expression was implicitly casted from integer type to real type. Consider utilizing " +
        "an explicit type cast to avoid overflow or loss of a fractional part.")]
        public bool V636
        {
            get { return FindInErrors("V636"); }
            set { ChangeInErrors("V636", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Two opposite conditions were encountered. The second condition is always false.")]
        public bool V637
        {
            get { return FindInErrors("V637"); }
            set { ChangeInErrors("V637", value); }
        }

        /// <summary>
        /// The doubled backslashes are C# escapes, so the displayed text contains single
        /// backslashes: '\0xNN' and '\xNN'.
        /// </summary>
        [Category("3. General Analysis Errors"),
        Description("A terminal null is present inside a string. The '\\0xNN' characters were encountered. " +
        "Probably meant: '\\xNN'.")]
        public bool V638
        {
            get { return FindInErrors("V638"); }
            set { ChangeInErrors("V638", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the expression for function call. It is possible that one of the closing ')' brackets " +
        "was positioned incorrectly.")]
        public bool V639
        {
            get { return FindInErrors("V639"); }
            set { ChangeInErrors("V639", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The code's operational logic does not correspond with its formatting.")]
        public bool V640
        {
            get { return FindInErrors("V640"); }
            set { ChangeInErrors("V640", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The size of the allocated memory buffer is not a multiple of the element size.")]
        public bool V641
        {
            get { return FindInErrors("V641"); }
            set { ChangeInErrors("V641", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Saving the function result inside the 'byte' type variable is inappropriate. " +
        "The significant bits could be lost breaking the program's logic.")]
        public bool V642
        {
            get { return FindInErrors("V642"); }
            set { ChangeInErrors("V642", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Unusual pointer arithmetic. The value of the 'char' type is being added " +
        "to the string pointer.")]
        public bool V643
        {
            get { return FindInErrors("V643"); }
            set { ChangeInErrors("V643", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("A suspicious function declaration. It is possible that the T type object " +
        "was meant to be created.")]
        public bool V644
        {
            get { return FindInErrors("V644"); }
            set { ChangeInErrors("V644", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The function call could lead to the buffer overflow. The bounds should not contain the size " +
        "of the buffer, but a number of characters it can hold.")]
        public bool V645
        {
            get { return FindInErrors("V645"); }
            set { ChangeInErrors("V645", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the application's logic. It's possible that 'else' keyword is missing.")]
        public bool V646
        {
            get { return FindInErrors("V646"); }
            set { ChangeInErrors("V646", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The value of 'A' type is assigned to the pointer of 'B' type.")]
        public bool V647
        {
            get { return FindInErrors("V647"); }
            set { ChangeInErrors("V647", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Priority of the '&&' operation is higher than that of the '||' operation.")]
        public bool V648
        {
            get { return FindInErrors("V648"); }
            set { ChangeInErrors("V648", value); }
        }

        /// <summary>
        /// The long Description is split across two literals joined with +; the displayed help text
        /// is unaffected by where the split falls.
        /// </summary>
        [Category("3. General Analysis Errors"),
        Description("There are two 'if' statements with identical conditional expressions. The first 'if' statement contains " + 
        "function return. This means that the second 'if' statement is senseless.")]
        public bool V649
        {
            get { return FindInErrors("V649"); }
            set { ChangeInErrors("V649", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Type casting operation is utilized 2 times in succession. Next, the '+' operation is executed. " +
        "Probably meant: (T1)((T2)a + b).")]
        public bool V650
        {
            get { return FindInErrors("V650"); }
            set { ChangeInErrors("V650", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("An odd operation of the 'sizeof(X)/sizeof(T)' kind is performed, where 'X' is of the 'class' type.")]
        public bool V651
        {
            get { return FindInErrors("V651"); }
            set { ChangeInErrors("V651", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The operation is executed 3 or more times in succession.")]
        public bool V652
        {
            get { return FindInErrors("V652"); }
            set { ChangeInErrors("V652", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("A suspicious string consisting of two parts is used for array initialization. " +
        "It is possible that a comma is missing.")]
        public bool V653
        {
            get { return FindInErrors("V653"); }
            set { ChangeInErrors("V653", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The condition of loop is always true/false.")]
        public bool V654
        {
            get { return FindInErrors("V654"); }
            set { ChangeInErrors("V654", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The strings was concatenated but are not utilized. Consider inspecting the expression.")]
        public bool V655
        {
            get { return FindInErrors("V655"); }
            set { ChangeInErrors("V655", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Variables are initialized through the call to the same function. " +
        "It's probably an error or un-optimized code.")]
        public bool V656
        {
            get { return FindInErrors("V656"); }
            set { ChangeInErrors("V656", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("It's odd that this function always returns one and the same value of NN.")]
        public bool V657
        {
            get { return FindInErrors("V657"); }
            set { ChangeInErrors("V657", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("A value is being subtracted from the unsigned variable. This can result in an overflow. " +
        "In such a case, the comparison operation can potentially behave unexpectedly.")]
        public bool V658
        {
            get { return FindInErrors("V658"); }
            set { ChangeInErrors("V658", value); }
        }

        /// <summary>
        /// This Description joins three literals; each join keeps the space at the end of the
        /// previous part.
        /// </summary>
        [Category("3. General Analysis Errors"),
        Description("Declarations of functions with 'Foo' name differ in the 'const' keyword only, " +
        "but the bodies of these functions have different composition. This is suspicious and can " +
        "possibly be an error.")]
        public bool V659
        {
            get { return FindInErrors("V659"); }
            set { ChangeInErrors("V659", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The program contains an unused label and a function call: 'CC:AA()'. It's possible that " +
        "the following was intended: 'CC::AA()'.")]
        public bool V660
        {
            get { return FindInErrors("V660"); }
            set { ChangeInErrors("V660", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("A suspicious expression 'A[B < C]'. Probably meant 'A[B] < C'.")]
        public bool V661
        {
            get { return FindInErrors("V661"); }
            set { ChangeInErrors("V661", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Consider inspecting the loop expression. Different containers are utilized " +
        "for setting up initial and final values of the iterator.")]
        public bool V662
        {
            get { return FindInErrors("V662"); }
            set { ChangeInErrors("V662", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("Infinite loop is possible. The 'cin.eof()' condition is insufficient to break from the loop. " +
        "Consider adding the 'cin.fail()' function call to the conditional expression.")]
        public bool V663
        {
            get { return FindInErrors("V663"); }
            set { ChangeInErrors("V663", value); }
        }

        [Category("3. General Analysis Errors"),
        Description("The pointer is being dereferenced on the initialization list before it is verified against null " +
        "inside the body of the constructor function.")]
        public bool V664
        {
            get { return FindInErrors("V664"); }
            set { ChangeInErrors("V664", value); }
        }

        /// <summary>
        /// First entry under "4. ", placed in the file before the "2. " group. Where categories are
        /// listed alphabetically, the numeric prefixes decide the group order, not the file order.
        /// </summary>
        [Category("4. Optimization Analysis Errors"),
        Description("Decreased performance. It is better to redefine the N function argument as a reference. " +
        "Consider replacing 'const T' with 'const .. &T' / 'const .. *T'.")]
        public bool V801
        {
            get { return FindInErrors("V801"); }
            set { ChangeInErrors("V801", value); }
        }

        [Category("4. Optimization Analysis Errors"),
        Description("On 32-bit/64-bit platform, structure size can be reduced from N to K bytes by rearranging " +
        "the fields according to their sizes in decreasing order.")]
        public bool V802
        {
            get { return FindInErrors("V802"); }
            set { ChangeInErrors("V802", value); }
        }

        [Category("4. Optimization Analysis Errors"),
        Description("Decreased performance. It is more effective to use the prefix form of ++it. " +
        "Replace iterator++ with ++iterator.")]
        public bool V803
        {
            get { return FindInErrors("V803"); }
            set { ChangeInErrors("V803", value); }
        }

        [Category("4. Optimization Analysis Errors"),
        Description("Decreased performance. The 'Foo' function is called twice in the specified expression " +
        "to calculate length of the same string.")]
        public bool V804
        {
            get { return FindInErrors("V804"); }
            set { ChangeInErrors("V804", value); }
        }

        /// <summary>
        /// '\\0' in the literal displays as '\0'.
        /// </summary>
        [Category("4. Optimization Analysis Errors"),
        Description("Decreased performance. It is inefficient to identify an empty string by using " +
        "'strlen(str) > 0' construct. A more efficient way is to check: str[0] != '\\0'.")]
        public bool V805
        {
            get { return FindInErrors("V805"); }
            set { ChangeInErrors("V805", value); }
        }

        [Category("4. Optimization Analysis Errors"),
        Description("Decreased performance. The expression of strlen(MyStr.c_str()) kind can be rewritten as MyStr.length().")]
        public bool V806
        {
            get { return FindInErrors("V806"); }
            set { ChangeInErrors("V806", value); }
        }

        [Category("4. Optimization Analysis Errors"),
        Description("Decreased performance. Consider creating a pointer/reference to avoid using the same expression repeatedly.")]
        public bool V807
        {
            get { return FindInErrors("V807"); }
            set { ChangeInErrors("V807", value); }
        }

        [Category("4. Optimization Analysis Errors"),
        Description("An array/object was declared but was not utilized.")]
        public bool V808
        {
            get { return FindInErrors("V808"); }
            set { ChangeInErrors("V808", value); }
        }

        [Category("4. Optimization Analysis Errors"),
        Description("Verifying that a pointer value is not NULL is not required. " +
        "The 'if (ptr != NULL)' check can be removed.")]
        public bool V809
        {
            get { return FindInErrors("V809"); }
            set { ChangeInErrors("V809", value); }
        }

        [Category("4. Optimization Analysis Errors"),
        Description("Decreased performance. The 'A' function was called several times with identical arguments. " +
        "The result should possibly be saved to a temporary variable, which then could be used while calling the 'B' function.")]
        public bool V810
        {
            get { return FindInErrors("V810"); }
            set { ChangeInErrors("V810", value); }
        }

        [Category("4. Optimization Analysis Errors"),
        Description("Decreased performance. Excessive type casting: string -> char * -> string.")]
        public bool V811
        {
            get { return FindInErrors("V811"); }
            set { ChangeInErrors("V811", value); }
        }

        /// <summary>
        /// Four-digit codes start here. Because every search adds a space, "V1000 " and "V1001 "
        /// are distinct entries, and neither matches a search for a shorter code such as "V100 ".
        /// </summary>
        [Category("2. VivaMP Errors"),
        Description("Did you forget to enable the /openmp compiler option?")]
        public bool V1000
        {
            // With "V1000 " in the list, only this property reads false; V1001 searches for "V1001
            // ", which the list does not contain.
            get { return FindInErrors("V1000"); }
            set { ChangeInErrors("V1000", value); }
        }

        /// <summary>
        /// Unchecking V1000 and then V1001 gives "V1000 V1001 "; re-enabling V1000 removes only
        /// "V1000 " and leaves "V1001 ".
        /// </summary>
        [Category("2. VivaMP Errors"),
        Description("Missing 'parallel' keyword.")]
        public bool V1001
        {
            get { return FindInErrors("V1001"); }
            set { ChangeInErrors("V1001", value); }
        }

        /// <summary>
        /// Both attributes sit on one line here; this is the same attribute list as the two-line
        /// form used elsewhere.
        /// </summary>
        [Category("2. VivaMP Errors"), Description("Missing 'omp' keyword.")]
        public bool V1002
        {
            get { return FindInErrors("V1002"); }
            set { ChangeInErrors("V1002", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("Missing 'for' keyword. Each thread will execute the entire loop.")]
        public bool V1003
        {
            get { return FindInErrors("V1003"); }
            set { ChangeInErrors("V1003", value); }
        }

        [Category("2. VivaMP Errors"), 
        Description("Nested parallelization of a 'for' loop.")]
        public bool V1004
        {
            get { return FindInErrors("V1004"); }
            set { ChangeInErrors("V1004", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("The 'ordered' directive is not present in an ordered loop.")]
        public bool V1005
        {
            get { return FindInErrors("V1005"); }
            set { ChangeInErrors("V1005", value); }
        }
        
        [Category("2. VivaMP Errors"),
        Description("Missing omp.h header file. Use '#include <omp.h>'.")]
        public bool V1006
        {
            get { return FindInErrors("V1006"); }
            set { ChangeInErrors("V1006", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("Redefining number of threads in a parallel code.")]
        public bool V1101
        {
            get { return FindInErrors("V1101"); }
            set { ChangeInErrors("V1101", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("Non-symmetrical use of set/unset functions for the following lock variable(s): foo.")]
        public bool V1102
        {
            get { return FindInErrors("V1102"); }
            set { ChangeInErrors("V1102", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("Threads number dependent code. The 'omp_get_num_threads' function is used in an arithmetic expression.")]
        public bool V1103
        {
            get { return FindInErrors("V1103"); }
            set { ChangeInErrors("V1103", value); }
        }
        
        [Category("2. VivaMP Errors"),
        Description("Redefining nested parallelism in a parallel code.")]
        public bool V1104
        {
            get { return FindInErrors("V1104"); }
            set { ChangeInErrors("V1104", value); }
        }

        /// <summary>
        /// The Description is a single literal containing apostrophes, which need no escaping
        /// inside a double-quoted C# string.
        /// </summary>
        [Category("2. VivaMP Errors"),
        Description("Concurrent usage of a shared resource via an unprotected call of the 'foo' function.")]
        public bool V1201
        {
            get { return FindInErrors("V1201"); }
            set { ChangeInErrors("V1201", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("The 'flush' directive should not be used for the 'foo' variable, because the variable has pointer type.")]
        public bool V1202
        {
            get { return FindInErrors("V1202"); }
            set { ChangeInErrors("V1202", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("Using the 'threadprivate' directive is dangerous, because it affects the entire file. " +
        "Use local variables or specify access type for each parallel block explicitly instead.")]
        public bool V1203
        {
            get { return FindInErrors("V1203"); }
            set { ChangeInErrors("V1203", value); }
        }
        
        [Category("2. VivaMP Errors"),
        Description("Data race risk. Unprotected static variable declaration in a parallel code.")]
        public bool V1204
        {
            get { return FindInErrors("V1204"); }
            set { ChangeInErrors("V1204", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("Data race risk. Unprotected concurrent operation with the 'foo' variable.")]
        public bool V1205
        {
            get { return FindInErrors("V1205"); }
            set { ChangeInErrors("V1205", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("Data race risk. The value of the 'foo' variable can be changed concurrently via the 'bar' function.")]
        public bool V1206
        {
            get { return FindInErrors("V1206"); }
            set { ChangeInErrors("V1206", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("Data race risk. The 'foo' object can be changed concurrently by a non-const function.")]
        public bool V1207
        {
            get { return FindInErrors("V1207"); }
            set { ChangeInErrors("V1207", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("The 'foo' variable of reference type cannot be private.")]
        public bool V1208
        {
            get { return FindInErrors("V1208"); }
            set { ChangeInErrors("V1208", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("Warning: The 'foo' variable of pointer type should not be private.")]
        public bool V1209
        {
            get { return FindInErrors("V1209"); }
            set { ChangeInErrors("V1209", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("The 'foo' variable is marked as lastprivate but is not changed in the last section.")]
        public bool V1210
        {
            get { return FindInErrors("V1210"); }
            set { ChangeInErrors("V1210", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("The use of 'flush' directive has no sense for private 'foo' variable, and can reduce performance.")]
        public bool V1211
        {
            get { return FindInErrors("V1211"); }
            set { ChangeInErrors("V1211", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("Data race risk. When accessing the array 'foo' in a parallel loop, different indexes are used for writing and reading.")]
        public bool V1212
        {
            get { return FindInErrors("V1212"); }
            set { ChangeInErrors("V1212", value); }
        }

        /// <summary>
        /// The Description names a keyword in quotes; these are ordinary characters and have no
        /// effect on the stored code.
        /// </summary>
        [Category("2. VivaMP Errors"),
        Description("The 'throw' keyword cannot be used outside of a try..catch block in a parallel section.")]
        public bool V1301
        {
            get { return FindInErrors("V1301"); }
            set { ChangeInErrors("V1301", value); }
        }
        
        [Category("2. VivaMP Errors"),
        Description("The 'new' operator cannot be used outside of a try..catch block in a parallel section.")]
        public bool V1302
        {
            get { return FindInErrors("V1302"); }
            set { ChangeInErrors("V1302", value); }
        }

        [Category("2. VivaMP Errors"),
        Description("The 'foo' function which throws an exception cannot be used in a parallel section outside of a try..catch block.")]
        public bool V1303
        {
            get { return FindInErrors("V1303"); }
            set { ChangeInErrors("V1303", value); }
        }

        /// <summary>
        /// Last group, "5. "; its category string contains an apostrophe, which needs no escaping
        /// in a C# string literal.
        /// </summary>
        [Category("5. Customer's Specific Requests"),
        Description("Consider using the extended version of the 'foo' function here: bar.")]
        public bool V2001
        {
            get { return FindInErrors("V2001"); }
            set { ChangeInErrors("V2001", value); }
        }

        [Category("5. Customer's Specific Requests"),
        Description("Consider using the 'Ptr' version of the 'foo' function here: bar.")]
        public bool V2002
        {
            get { return FindInErrors("V2002"); }
            set { ChangeInErrors("V2002", value); }
        }

        [Category("5. Customer's Specific Requests"),
        Description("Explicit conversion from 'float/double' type to signed integer type.")]
        public bool V2003
        {
            get { return FindInErrors("V2003"); }
            set { ChangeInErrors("V2003", value); }
        }

        [Category("5. Customer's Specific Requests"),
        Description("Explicit conversion from 'float/double' type to unsigned integer type.")]
        public bool V2004
        {
            get { return FindInErrors("V2004"); }
            set { ChangeInErrors("V2004", value); }
        }

        [Category("5. Customer's Specific Requests"),
        Description("C-style explicit type casting is utilized. Consider using: static_cast/const_cast/reinterpret_cast.")]
        public bool V2005
        {
            get { return FindInErrors("V2005"); }
            set { ChangeInErrors("V2005", value); }
        }

        [Category("5. Customer's Specific Requests"),
        Description("Implicit type conversion from enum type to integer type.")]
        public bool V2006
        {
            get { return FindInErrors("V2006"); }
            set { ChangeInErrors("V2006", value); }
        }

        [Category("5. Customer's Specific Requests"),
        Description("This expression can be simplified. One of the operands in the operation equals NN. " +
        "Probably it is a mistake.")]
        public bool V2007
        {
            get { return FindInErrors("V2007"); }
            set { ChangeInErrors("V2007", value); }
        }

        /// <summary>
        /// Last property in the region; a code added after it must reuse one of the existing
        /// category strings exactly to join that group.
        /// </summary>
        [Category("5. Customer's Specific Requests"),
        Description("Cyclomatic complexity: NN. Consider refactoring the 'Foo' function.")]
        public bool V2008
        {
            get { return FindInErrors("V2008"); }
            set { ChangeInErrors("V2008", value); }
        }
        
        #endregion

        /// <summary>
        /// Only forwards to the base implementation, so activation behaves as EVBENOROptionsPage
        /// defines; nothing needs preparing, because getters read the shared settings live.
        /// </summary>
        protected override void OnActivate(System.ComponentModel.CancelEventArgs e)
        {
            base.OnActivate(e);
        }

        /// <summary>
        /// Reloads the shared settings when the page closes, passing string.Empty; base.OnClosed is
        /// not called. Setters write into the shared settings immediately, so this reload is the
        /// step that can replace edits made in the page. If Load reads back what Save wrote in
        /// OnApply, applied values survive the reload.
        /// </summary>
        protected override void OnClosed(System.EventArgs e)
        {
            SettingsManager.Instance.Load(string.Empty);
        }

        /// <summary>
        /// Empty override: unlike OnActivate it does not call the base implementation, so any base
        /// deactivation handling is skipped and the cancel flag in e is left as it arrived.
        /// </summary>
        protected override void OnDeactivate(System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Apply does not edit the disabled-code string itself; by this point the setters have
        /// already changed it, and this method only persists the result and then refreshes the
        /// pane.
        /// </summary>
        protected override void OnApply(DialogPage.PageApplyEventArgs e)
        {
            // Saving comes before the pane refreshes, so those calls run after the current string
            // has been handed to Save; string.Empty is the same argument OnClosed passes to Load.
            SettingsManager.Instance.Save(string.Empty);

            // The pane reference can be null; the null test then skips the refreshes, and the
            // settings saved above still stand.
            if (ObmeRix.EVBENORErrorList_pane != null)
            {
                // The three calls run in a fixed order on the same control: the error list first,
                // then the options panel, then DumpTestData.
                ObmeRix.EVBENORErrorList_pane.control.RefreshErrorList();
                ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
                ObmeRix.EVBENORErrorList_pane.control.DumpTestData();
            }
        }
        
    }    
    
}
