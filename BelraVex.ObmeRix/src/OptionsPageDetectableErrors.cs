/*
 * Exposes every analyzer rule code as a bool property, so the options grid shows one True/False
 * switch per rule, grouped by each property's Category text and explained by its Description text.
 * Each getter asks FindInErrors whether the code is missing from the space-separated disabled list
 * in SettingsManager.Instance.Settings. Each setter passes the code and the chosen value to
 * ChangeInErrors, which rewrites that same string in place through ref. The list is therefore
 * state shared between the page and the settings manager: edits land in it at once, OnApply saves
 * it and refreshes the error list pane when the pane exists, and OnClosed reloads it through the
 * manager. The page's own storage and XML overrides have empty bodies.
 */
using System;
using System.ComponentModel;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// The GUID identifies this options page to the development environment, so it should stay the
    /// same once the page has been registered.
    /// </summary>
    [System.Runtime.InteropServices.Guid("A314244C-5B4A-41c4-B306-12BC15EAD568")]
    public class OptionsPageDetectableErrors : EVBENOROptionsPage
    {

        #region EVBENOROptionsPage interface related stuff

        /// <summary>
        /// This is the title the page shows under the plugin's options node.
        /// </summary>
        protected override string GetPageName()
        {
            // The title is a constant string, so it never depends on the settings or on which
            // switches are set.
            return "Detectable Errors";
        }

        /// <summary>
        /// This is left empty because the page keeps no state of its own. Every switch reads and
        /// writes the shared settings object, and OnApply saves it.
        /// </summary>
        public override void SaveSettingsToStorage()
        {
            // do nothing
        }

        /// <summary>
        /// This is left empty for the same reason: the getters read the shared settings each time,
        /// so there is nothing to load into the page.
        /// </summary>
        public override void LoadSettingsFromStorage()
        {
            // do nothing
        }

        /// <summary>
        /// This writes nothing to the exported settings file. The disabled-rule list lives in the
        /// shared settings object instead.
        /// </summary>
        public override void SaveSettingsToXml(Microsoft.VisualStudio.Shell.Interop.IVsSettingsWriter writer)
        {
        }

        /// <summary>
        /// This reads nothing from an imported settings file, matching SaveSettingsToXml.
        /// </summary>
        public override void LoadSettingsFromXml(Microsoft.VisualStudio.Shell.Interop.IVsSettingsReader reader)
        {
        }

        #endregion

        #region EVBENOROptionsPage event handlers - overridden

        /// <summary>
        /// Activation adds nothing to the base behaviour; the switches need no setup here because
        /// each getter reads the shared list directly when the grid asks for it.
        /// </summary>
        protected override void OnActivate(System.ComponentModel.CancelEventArgs e)
        {
            // e is passed on unchanged, so any decision to cancel activation is left to the base
            // page.
            base.OnActivate(e);
        }

        /// <summary>
        /// The setters change the shared settings object as soon as a switch is flipped, before
        /// Apply is pressed. Closing the page reloads the settings through the manager so the
        /// in-memory copy is read back from storage.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // No base call is made here, so the reload is the only work done on close; it passes
            // the same string.Empty argument that OnApply passes to Save.
            SettingsManager.Instance.Load(string.Empty);
        }

        /// <summary>
        /// The body neither calls the base nor sets e.Cancel, so this override never refuses to let
        /// the page be left; pending edits stay in the shared list until Apply or close.
        /// </summary>
        protected override void OnDeactivate(System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Apply first saves the edited list, then refreshes the error list pane so it uses the new
        /// set of disabled rules.
        /// </summary>
        protected override void OnApply(Microsoft.VisualStudio.Shell.DialogPage.PageApplyEventArgs e)
        {
            // The save does not look at e, so it runs for every apply event this override
            // receives, and it runs before the pane calls so they follow the write of the edited
            // list.
            SettingsManager.Instance.Save(string.Empty);

            // The error list pane may not have been created yet. In that case only the save
            // happens.
            if (ObmeRix.EVBENORErrorList_pane != null)
            {
                // The pane is reached through a static field, so the page needs no reference of
                // its own to it; the error list is refreshed first, after the save above has
                // finished.
                ObmeRix.EVBENORErrorList_pane.control.RefreshErrorList();
                // The options panel of the same control is refreshed second, through the same
                // control object read from the static field.
                ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
                // This call comes last, after both refreshes, and is made only while the pane
                // exists.
                ObmeRix.EVBENORErrorList_pane.control.DumpTestData();
            }
        }

        #endregion

		/// <summary>
		/// Adds a rule code to, or removes it from, a list of disabled codes. The list is uppercase
		/// codes separated by single spaces, and every code is followed by a space, including the
		/// last. Passing enable = false disables the code, and enable = true re-enables it.
		/// Disabling a code already in the list, or enabling one not in it, changes only the
		/// spacing. errors must not be null.
		/// </summary>
		public static void ChangeInErrors(ref string errors, string code, bool enable)
		{
			// Codes are stored in uppercase, so "v501" and "V501" refer to the same entry.
			code = code.ToUpper();

			// bCode chooses the branch: it is true when the code followed by a space occurs in
			// errors. With errors = "V501 V502 ", code "V502" gives true and code "V503" gives
			// false.
			bool bCode = FindInExcludeErrors(errors, code);

			// The code is removed only when it is present and enable is true, and appended only
			// when it is absent and enable is false.
			if (bCode)
			{
				// A present code with enable = false skips this block: nothing is appended, and
				// only the normalisation below runs, so disabling V501 twice leaves "V501 " as
				// "V501 ".
				if (enable)
				{
					// The trailing space is part of the match, so only a whole entry is removed.
					// For example, "V501 V502 " with V501 enabled becomes "V502 ".
					errors = errors.Replace(code + " ", String.Empty);
				}
			}
			else
			{
				// An absent code with enable = true skips this block as well. With errors = "" and
				// code "V601" enabled, nothing is appended and the steps below turn "" into " ".
				if (!enable)
				{
					// The code is appended without a trailing space; the normalisation below adds
					// one. For example, "V501 " with V502 disabled becomes "V501  V502" at this
					// point.
					errors = errors + " " + code;
				}
			}

			// These three steps restore the "code, space" form. Continuing the example: Trim gives
			// "V501  V502", appending a space gives "V501  V502 ", and the replace gives "V501
			// V502 ". Starting from an empty list with V501 disabled, the result is "V501 ". An
			// empty list that is left unchanged becomes " ".
			errors = errors.Trim();
			// Without this space the last entry could not be found by FindInExcludeErrors, which
			// searches for the code followed by a space; "V501" alone would read as enabled.
			errors = errors + " ";
			// Replace makes a single pass over the string, so it collapses each pair of spaces
			// into one. It removes the double space that the append creates.
			errors = errors.Replace("  ", " ");
		}

		/// <summary>
		/// This instance overload edits the disabled list held in the shared settings in place
		/// through ref. That is why a switch change takes effect before Apply is pressed.
		/// </summary>
		public void ChangeInErrors(string code, bool enable)
		{
			// C# passes only variables by ref, so DisableDetectableErrors is a field and receives
			// the new string as soon as the static method assigns errors. Every property setter on
			// the page ends up here with its own code literal.
			ChangeInErrors(ref SettingsManager.Instance.Settings.DisableDetectableErrors,
				code, enable);
		}

		/// <summary>
		/// Returns true when the code is in the disabled list. The search text includes the
		/// trailing space, so a code has to match a whole entry that ends there.
		/// </summary>
		private static bool FindInExcludeErrors(string errors, string code)
		{
			// string.Contains compares ordinally and is case sensitive, so only uppercase entries
			// match; uppercasing the code here lets a caller pass "v501" and still find "V501 ".
			// An empty list or a single space contains no entry and yields false.
			return errors.Contains(code.ToUpper() + " ");
		}

		/// <summary>
		/// Returns true when the rule is not disabled. This is why every switch reads true for an
		/// enabled rule and false for one that has been switched off.
		/// </summary>
		private bool FindInErrors(string code)
		{
			// The conditional just negates the search: with the disabled list "V501 ", V501 reads
			// false and V502 reads true. A list with no entries, "" or " ", makes every rule read
			// true.
			return FindInExcludeErrors(SettingsManager.Instance.Settings.DisableDetectableErrors, code) ? false : true ;
		}

          

        #region Category[0 diagnostics (general errors)]

        /// <summary>
        /// Setting this property to false adds "V001" to the disabled list, and setting it to true
        /// removes it.
        /// </summary>
        [Category("0. Analyzer's fails")]
        [Description("A code fragment from 'file' cannot be analyzed.")]
        public bool V001
        {
            // Both accessors use the literal "V001"; they must stay equal to each other, or the
            // switch would show one rule's state while changing another rule's entry.
            get//V001
            {
                // Returns true for the list "V002 " and false for "V001 V002 ", because only the
                // second contains "V001 ".
                return FindInErrors("V001");
            }
            // The grid hands the chosen value to the setter; False turns an empty list "" into "
            // V001", which normalises to "V001 ".
            set//V001
            {
                // Turning this switch on with "V001 V002 " in the list leaves "V002 ", because
                // "V001 " is replaced as a whole entry and V002 keeps its trailing space.
                ChangeInErrors("V001", value);
            }
        }
        /// <summary>
        /// V002 follows the V001 pattern with its own literal; from property to property only the
        /// Category, the Description and the code string change.
        /// </summary>
        [Category("0. Analyzer's fails")]
        [Description("Some diagnostic messages may contain incorrect line number.")]
        public bool V002
        {
            get//V002
            {
                return FindInErrors("V002");
            }
            set//V002
            {
                ChangeInErrors("V002", value);
            }
        }

        /// <summary>
        /// With the list "V002 ", turning V003 off appends it: "V002 " + " " + "V003" gives "V002
        /// V003", and the normalisation ends with "V002 V003 ".
        /// </summary>
        [Category("0. Analyzer's fails")]
        [Description("Unrecognized error found...")]
        public bool V003
        {
            get//V003
            {
                return FindInErrors("V003");
            }
            set//V003
            {
                ChangeInErrors("V003", value);
            }
        }

          /// <summary>
          /// The Description is built from concatenated literals; attribute arguments must be
          /// constants, so the compiler joins them into the one sentence the grid shows for V004.
          /// </summary>
          [Category("0. Analyzer's fails")]
          [Description("Diagnostics from the 64-bit rule set "+
                            "are not entirely accurate without the appropriate " +
                            "64-bit compiler. Consider utilizing 64-bit compiler if possible.")]
          public bool V004
          {
              get//V004
              {
                  return FindInErrors("V004");
              }
              set//V004
              {
                  ChangeInErrors("V004", value);
              }
          }

          /// <summary>
          /// Turning V005 back on when the list is exactly "V005 " removes the only entry and
          /// leaves " ", which every getter reads as nothing disabled.
          /// </summary>
          [Category("0. Analyzer's fails")]
          [Description("Cannot determine active configuration for project. " +
              "Please check projects and solution configurations.")]
          public bool V005
          {
              get//V005
              {
                  return FindInErrors("V005");
              }
              set//V005
              {
                  ChangeInErrors("V005", value);
              }
          }

          /// <summary>
          /// Switching V006 off twice leaves the list as it was after the first time, because a
          /// present code with enable = false is not appended again.
          /// </summary>
          [Category("0. Analyzer's fails")]
          [Description("File cannot be processed. Analysis aborted by timeout.")]
          public bool V006
          {
              get//V006
              {
                  return FindInErrors("V006");
              }
              set//V006
              {
                  ChangeInErrors("V006", value);
              }
          }

          /// <summary>
          /// The V007 getter keeps no cached value; it searches the shared string on each call, so
          /// it reflects any setter call already made on this page.
          /// </summary>
          [Category("0. Analyzer's fails")]
          [Description("Verification of CLR projects is not implemented. Incorrect diagnostics are possible.")]
          public bool V007
          {
              get//V007
              {
                  return FindInErrors("V007");
              }
              set//V007
              {
                  ChangeInErrors("V007", value);
              }
          }

          /// <summary>
          /// V008 closes the "0. Analyzer's fails" group; the grid puts these switches together
          /// only because they carry that exact same Category string, so a changed character would
          /// start a new group.
          /// </summary>
          [Category("0. Analyzer's fails")]
          [Description("Unable to start the analysis on this file.")]
          public bool V008
          {
              get//V008
              {
                  return FindInErrors("V008");
              }
              set//V008
              {
                  ChangeInErrors("V008", value);
              }
          }

          #endregion






        #region Category[1 diagnostics]

        /// <summary>
        /// The rules in this region, V101 to V303, are all listed in the "1." group. This includes
        /// the V2xx and V3xx codes.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Implicit assignment type conversion to memsize type.")]
        public bool V101
        {
            // The search text here is "V101 ", the code plus its trailing space; with the list
            // "V101 V102 " this returns false, with "V102 " it returns true.
            get//V101
            {
                return FindInErrors("V101");
            }
            set//V101
            {
                ChangeInErrors("V101", value);
            }
        }

        /// <summary>
        /// Enabling V102 in "V101 V102 V103 " removes the middle entry: Replace gives "V101 V103 ",
        /// and the normalisation keeps it that way.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Usage of non memsize type for pointer arithmetic.")]
        public bool V102
        {
            get//V102
            {
                return FindInErrors("V102");
            }
            set//V102
            {
                ChangeInErrors("V102", value);
            }
        }

        /// <summary>
        /// The Description text is what the grid's help area shows when V103 is selected; it has no
        /// effect on the stored list or on the lookup.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Implicit type conversion from memsize to 32-bit type.")]
        public bool V103
        {
            get//V103
            {
                return FindInErrors("V103");
            }
            set//V103
            {
                ChangeInErrors("V103", value);
            }
        }

        /// <summary>
        /// Disabling V104 on an empty list: "" + " " + "V104" is " V104", Trim gives "V104", and
        /// the appended space gives "V104 ".
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Implicit type conversion to memsize type in an arithmetic expression.")]
        public bool V104
        {
            get//V104
            {
                return FindInErrors("V104");
            }
            set//V104
            {
                ChangeInErrors("V104", value);
            }
        }

        /// <summary>
        /// V105's setter with value true on a list that lacks "V105 " only normalises spacing, so
        /// "V101 " comes back unchanged.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("N operand of '?:' operation: implicit type conversion to memsize type.")]
        public bool V105
        {
            get//V105
            {
                return FindInErrors("V105");
            }
            set//V105
            {
                ChangeInErrors("V105", value);
            }
        }

        /// <summary>
        /// No display-name attribute is given, so the grid labels this row with the property name,
        /// V106.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Implicit type conversion N argument of function 'foo' to memsize type.")]
        public bool V106
        {
            get//V106
            {
                return FindInErrors("V106");
            }
            set//V106
            {
                ChangeInErrors("V106", value);
            }
        }

        /// <summary>
        /// Removing V107 when it is first in "V107 V108 " leaves "V108 "; the entry after it keeps
        /// its trailing space.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Implicit type conversion N argument of function 'foo' " +
            "to 32-bit type.")]
        public bool V107
        {
            get//V107
            {
                return FindInErrors("V107");
            }
            set//V107
            {
                ChangeInErrors("V107", value);
            }
        }

        /// <summary>
        /// Removing V108 when it is last in "V107 V108 " leaves "V107 ", which is already in normal
        /// form.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Incorrect index type: 'foo[not a memsize-type]'. " +
                "Use memsize type instead.")]
        public bool V108
        {
            get//V108
            {
                return FindInErrors("V108");
            }
            set//V108
            {
                ChangeInErrors("V108", value);
            }
        }

        /// <summary>
        /// V109 reads false only while "V109 " appears in the list; any other content, including
        /// neighbouring V1xx codes, leaves it true.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Implicit type conversion of return value to memsize type.")]
        public bool V109
        {
            get//V109
            {
                return FindInErrors("V109");
            }
            set//V109
            {
                ChangeInErrors("V109", value);
            }
        }

        /// <summary>
        /// Setting V110 to the value it already has still calls ChangeInErrors, which rewrites the
        /// string in normal form even though no entry changes.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Implicit type conversion of return value from memsize type"+
                    " to 32-bit type.")]
        public bool V110
        {
            get//V110
            {
                return FindInErrors("V110");
            }
            set//V110
            {
                ChangeInErrors("V110", value);
            }
        }

        /// <summary>
        /// With " " as the list, disabling V111 builds "  V111"; Trim removes the two leading
        /// spaces and the result is "V111 ".
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Call of function 'foo' with variable number of arguments. " +
                "N argument has memsize type.")]
        public bool V111
        {
            get//V111
            {
                return FindInErrors("V111");
            }
            set//V111
            {
                ChangeInErrors("V111", value);
            }
        }

        /// <summary>
        /// This switch and all the others write one shared string, so the order in which switches
        /// are turned off decides the order of codes in the list.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Dangerous magic number N used.")]
        public bool V112
        {
            get//V112
            {
                return FindInErrors("V112");
            }
            set//V112
            {
                ChangeInErrors("V112", value);
            }
        }

        /// <summary>
        /// Turning V113 off and then on returns "V101 " to "V101 ": the first call gives "V101 V113
        /// ", and the second removes "V113 " as a whole entry.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Implicit type conversion from memsize to double type or " +
            "vice versa.")]
        public bool V113
        {
            get//V113
            {
                return FindInErrors("V113");
            }
            set//V113
            {
                ChangeInErrors("V113", value);
            }
        }

        /// <summary>
        /// The literal passed to ChangeInErrors is already uppercase, so ToUpper inside the method
        /// leaves "V114" as it is.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Dangerous explicit type pointer conversion.")]
        public bool V114
        {
            get//V114
            {
                return FindInErrors("V114");
            }
            set//V114
            {
                ChangeInErrors("V114", value);
            }
        }

        /// <summary>
        /// Because the getter negates the search, V115 shows True for an empty list and False once
        /// "V115 " has been added.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Memsize type is used for throw.")]
        public bool V115
        {
            get//V115
            {
                return FindInErrors("V115");
            }
            set//V115
            {
                ChangeInErrors("V115", value);
            }
        }

        /// <summary>
        /// V116's entry is matched with its trailing space, so the search cannot stop part-way into
        /// a longer entry that begins with "V116".
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Memsize type is used for catch.")]
        public bool V116
        {
            get//V116
            {
                return FindInErrors("V116");
            }
            set//V116
            {
                ChangeInErrors("V116", value);
            }
        }

        /// <summary>
        /// Disabling V117 in "V116 " gives "V116 V117 "; enabling V116 afterwards leaves "V117 ".
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Memsize type is used in the union.")]
        public bool V117
        {
            get//V117
            {
                return FindInErrors("V117");
            }
            set//V117
            {
                ChangeInErrors("V117", value);
            }
        }

        /// <summary>
        /// V118's description spans two literals joined with "+" at compile time, which attribute
        /// arguments require.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("malloc() function accepts a dangerous expression in "+
                "the capacity of an argument.")]
        public bool V118
        {
            get//V118
            {
                return FindInErrors("V118");
            }
            set//V118
            {
                ChangeInErrors("V118", value);
            }
        }

        /// <summary>
        /// Disabling V119 changes the shared list at once; if the page closes without Apply, the
        /// reload in OnClosed is what reads the settings back.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("More than one sizeof() operator is used in one expression.")]
        public bool V119
        {
            get//V119
            {
                return FindInErrors("V119");
            }
            set//V119
            {
                ChangeInErrors("V119", value);
            }
        }

        /// <summary>
        /// Enabling V120 in "V120 " leaves " " rather than "", since the normalisation always
        /// appends one space after trimming.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Member operator[] of object 'foo' declared with 32-bit type "+
                    "argument, but called with memsize type argument.")]
        public bool V120
        {
            get//V120
            {
                return FindInErrors("V120");
            }
            set//V120
            {
                ChangeInErrors("V120", value);
            }
        }

        /// <summary>
        /// V121's getter and setter work only through FindInErrors and ChangeInErrors; the page
        /// keeps no field of its own between calls.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Implicit conversion of the type of 'new' operator's " +
                "argument to size_t type.")]
        public bool V121
        {
            get//V121
            {
                return FindInErrors("V121");
            }
            set//V121
            {
                ChangeInErrors("V121", value);
            }
        }

        /// <summary>
        /// With a duplicated list "V122 V122 ", enabling V122 removes both copies, because Replace
        /// removes every occurrence of "V122 ", and the result is " ".
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Memsize type is used in the struct/class.")]
        public bool V122
        {
            get//V122
            {
                return FindInErrors("V122");
            }
            set//V122
            {
                ChangeInErrors("V122", value);
            }
        }
        
        /// <summary>
        /// The escaped quotes in V123's description are part of the text the grid shows; they never
        /// reach the disabled list.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Allocation of memory by the pattern \"(X*)malloc(sizeof(Y))\" "+
                    "where the sizes of X and Y types are not equal.")]
        public bool V123
        {
            get//V123
            {
                return FindInErrors("V123");
            }
            set//V123
            {
                ChangeInErrors("V123", value);
            }
        }
                
        /// <summary>
        /// Disabling V124 when the list is "V123 " produces "V123 V124 ", keeping the single-space
        /// separator that the search relies on.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Function 'Foo' writes/reads 'N' bytes. The alignment rules and "+
                "type sizes have been changed. Consider reviewing this value.")]
        public bool V124
        {
            get//V124
            {
                return FindInErrors("V124");
            }
            set//V124
            {
                ChangeInErrors("V124", value);
            }
        }

        /// <summary>
        /// V125 is read as disabled only when the uppercase entry "V125 " is present; a lowercase
        /// "v125 " would not match, since Contains is case sensitive.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("It is not advised to declare type 'T' as 32-bit type.")]
        public bool V125
        {
            get//V125
            {
                return FindInErrors("V125");
            }
            set//V125
            {
                ChangeInErrors("V125", value);
            }
        }

        /// <summary>
        /// Enabling V126 in "V125 V126 V127 " removes the middle entry and leaves "V125 V127 ".
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Be advised that the size of the type 'long' varies between "+
                    "LLP64/LP64 data models.")]
        public bool V126
        {
            get//V126
            {
                return FindInErrors("V126");
            }
            set//V126
            {
                ChangeInErrors("V126", value);
            }
        }
        
        /// <summary>
        /// V127 ends the V1xx run; the V2xx and V3xx properties that follow keep the same "1.
        /// Garsanor Errors" Category string.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("An overflow of the 32-bit variable is possible inside a long cycle " +
                "which utilizes a memsize-type loop counter.")]
        public bool V127
        {
            get//V127
            {
                return FindInErrors("V127");
            }
            set//V127
            {
                ChangeInErrors("V127", value);
            }
        }

        /// <summary>
        /// Disabling V201 appends it after any existing entries, so "V127 " becomes "V127 V201 ";
        /// the list is never sorted.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Explicit conversion from 32-bit integer type to memsize type.")]
        public bool V201
        {
            get//V201
            {
                return FindInErrors("V201");
            }
            set//V201
            {
                ChangeInErrors("V201", value);
            }
        }

        /// <summary>
        /// V202 reads its own entry only; setting V201 does not change what V202 shows, because the
        /// two searches look for different text.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Explicit conversion from memsize type to 32-bit integer type.")]
        public bool V202
        {
            get//V202
            {
                return FindInErrors("V202");
            }
            set//V202
            {
                ChangeInErrors("V202", value);
            }
        }

        /// <summary>
        /// Disabling V203 when "V203 " is already present changes nothing but spacing, so the list
        /// stays "V203 ".
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Explicit type conversion from memsize to double type or "+
                    "vice versa.")]
        public bool V203
        {
            get//V203
            {
                return FindInErrors("V203");
            }
            set//V203
            {
                ChangeInErrors("V203", value);
            }
        }

        /// <summary>
        /// Enabling V204 on an empty string gives " ", the same single space left when the last
        /// entry is removed.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Explicit conversion from 32-bit integer type to pointer type.")]
        public bool V204
        {
            get//V204
            {
                return FindInErrors("V204");
            }
            set//V204
            {
                ChangeInErrors("V204", value);
            }
        }

        /// <summary>
        /// V205 uses the same accessor pair as its neighbours; only the literal "V205" ties this
        /// switch to its entry in the list.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Explicit conversion of pointer type to 32-bit integer type.")]
        public bool V205
        {
            get//V205
            {
                return FindInErrors("V205");
            }
            set//V205
            {
                ChangeInErrors("V205", value);
            }
        }

        /// <summary>
        /// V220 follows V205 directly; the gap in numbers has no effect, since each switch is
        /// looked up by its own code string.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Suspicious sequence of types castings: memsize -> 32-bit "+
                    "integer -> memsize.")]
        public bool V220
        {
            get//V220
            {
                return FindInErrors("V220");
            }
            set//V220
            {
                ChangeInErrors("V220", value);
            }
        }

        /// <summary>
        /// V301's description joins three literals at compile time into one sentence for the grid's
        /// help area.
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Unexpected function overloading behavior. See N " +
            "argument of function 'foo' in derived class 'derived' and " +
            "base class 'base'.")]
        public bool V301
        {
            get//V301
            {
                return FindInErrors("V301");
            }
            set//V301
            {
                ChangeInErrors("V301", value);
            }
        }

        /// <summary>
        /// Disabling V302 with "V301 " present gives "V301 V302 "; enabling V301 afterwards leaves
        /// "V302 ".
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("Member operator[] of 'foo' class has a 32-bit type argument. " +
                             "Use memsize-type here.")]
        public bool V302
        {
            get//V302
            {
                return FindInErrors("V302");
            }
            set//V302
            {
                ChangeInErrors("V302", value);
            }
        }		  

        /// <summary>
        /// V303 is the last switch with the "1. Garsanor Errors" category; the next region switches
        /// to "3. General Analysis Errors".
        /// </summary>
        [Category("1. Garsanor Errors")]
        [Description("The function is deprecated in the Win64 system. It is safer " +
                             "to use the 'foo' function.")]
        public bool V303
        {
            get//V303
            {
                return FindInErrors("V303");
            }
            set//V303
            {
                ChangeInErrors("V303", value);
            }
        }		        

        #endregion






        #region Category[3 diagnostics (general analysis)]


        /// <summary>
        /// Every rule from V501 to V664 is listed in the "3." group.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("There are identical sub-expressions to the left "+
                "and to the right of the 'foo' operator.")]
        public bool V501
        {
            // For the list "V501 V502 " this returns false, and for "V502 " it returns true, since
            // only the first contains "V501 ".
            get//V501
            {
                return FindInErrors("V501");
            }
            set//V501
            {
                ChangeInErrors("V501", value);
            }
        }

        
		/// <summary>
		/// Enabling V502 in "V501 V502 " removes "V502 " and leaves "V501 ", which the
		/// normalisation keeps unchanged.
		/// </summary>
		[Category("3. General Analysis Errors")]
        [Description("Perhaps the '?:' operator works in a different way than it was expected. " +
                       "The '?:' operator has a lower priority than the 'foo' operator.")]
        public bool V502
        {
            get//V502
            {
                return FindInErrors("V502");
            }
            set//V502
            {
                ChangeInErrors("V502", value);
            }
        }
      

        /// <summary>
        /// Disabling V503 on "V501 V502 " builds "V501 V502  V503", and the collapse of the double
        /// space gives "V501 V502 V503 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("This is a nonsensical comparison: pointer < 0.")]
        public bool V503
        {
            get//V503
            {
                return FindInErrors("V503");
            }
            set//V503
            {
                ChangeInErrors("V503", value);
            }
        }		  
				  

        /// <summary>
        /// V504 shows True for any list that lacks "V504 "; the other entries in the list do not
        /// affect it.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("It is highly probable that the semicolon ';' is missing "+
                        "after 'return' keyword.")]
        public bool V504
        {
            get//V504
            {
                return FindInErrors("V504");
            }
            set//V504
            {
                ChangeInErrors("V504", value);
            }
        }
				  

        /// <summary>
        /// Each setter call stores a whole new string in the settings object, since strings are
        /// immutable and Replace, Trim and concatenation each build new ones.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The 'alloca' function is used inside the loop. This can quickly " +
                      "overflow stack.")]
        public bool V505
        {
            get//V505
            {
                return FindInErrors("V505");
            }
            set//V505
            {
                ChangeInErrors("V505", value);
            }
        }
				  

        /// <summary>
        /// Disabling V506 twice in a row leaves one "V506 " entry, because the second call finds
        /// the code already present.
        /// </summary>
        [Category("3. General Analysis Errors")]
		[Description("Pointer to local variable 'X' is stored outside the scope of this " +
					  "variable. Such a pointer will become invalid.")]
        public bool V506
        {
            get//V506
            {
                return FindInErrors("V506");
            }
            set//V506
            {
                ChangeInErrors("V506", value);
            }
        }

		          
		
		/// <summary>
		/// Enabling V507 when it was never disabled returns the list in normal form with no entry
		/// removed.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Pointer to local array 'X' is stored outside the scope of this array. " +
				      "Such a pointer will become invalid.")]
        public bool V507
        {
            get//V507
            {
                return FindInErrors("V507");
            }
            set//V507
            {
                ChangeInErrors("V507", value);
            }
        }
				  
		          
		
		/// <summary>
		/// FindInExcludeErrors uppercases the already uppercase literal, so the search text for
		/// V508 is "V508 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The use of 'new type(n)' pattern was detected. Probably meant: " +
					  "'new type[n]'.")]
        public bool V508
        {
            get//V508
            {
                return FindInErrors("V508");
            }
            set//V508
            {
                ChangeInErrors("V508", value);
            }
        }
      
				  
		/// <summary>
		/// V509's description is joined from two literals and is shown beneath the property list
		/// when V509 is selected.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The 'throw' operator inside the destructor should be placed within the try..catch block. " +
			"Raising exception inside the destructor is illegal.")]
        public bool V509
        {
            get//V509
            {
                return FindInErrors("V509");
            }
            set//V509
            {
                ChangeInErrors("V509", value);
            }
        }

		/// <summary>
		/// Turning V510 off on " " builds "  V510"; the leading spaces are trimmed before the
		/// trailing one is restored, giving "V510 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The 'Foo' function is not expected to receive class-type variable " +
				      "as 'N' actual argument.")]
        public bool V510
        {
            get//V510
            {
                return FindInErrors("V510");
            }
            set//V510
            {
                ChangeInErrors("V510", value);
            }
        }

		/// <summary>
		/// If V511 is the only entry, enabling it empties the list to " ", after which every switch
		/// on the page reads True.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The sizeof() operator returns size of the pointer, and not of the array, "+
			"in given expression.")]
        public bool V511
        {
            get//V511
            {
                return FindInErrors("V511");
            }
            set//V511
            {
                ChangeInErrors("V511", value);
            }
        }

		/// <summary>
		/// V512 is removed only as the whole entry "V512 "; the entries around it keep their order.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("A call of the 'Foo' function will lead to a buffer overflow or underflow.")]
        public bool V512
        {
            get//V512
            {
                return FindInErrors("V512");
            }
            set//V512
            {
                ChangeInErrors("V512", value);
            }
        }

		/// <summary>
		/// Disabling V513 while "V512 " is in the list yields "V512 V513 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Use _beginthreadex/_endthreadex functions instead of CreateThread/ExitThread functions.")]
        public bool V513
        {
            get//V513
            {
                return FindInErrors("V513");
            }
            set//V513
            {
                ChangeInErrors("V513", value);
            }
        }

		/// <summary>
		/// The getter searches the shared list on each call, so after V514 is set false the grid
		/// shows False on its next read.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Dividing sizeof a pointer by another value. There is a probability " +
				      "of logical error presence.")]
        public bool V514
        {
            get//V514
            {
                return FindInErrors("V514");
            }
            set//V514
            {
                ChangeInErrors("V514", value);
            }
        }

		/// <summary>
		/// With "V515 V516 " in the list, enabling V515 leaves "V516 ", and V516 still reads False.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The 'delete' operator is applied to non-pointer.")]
        public bool V515
        {
            get//V515
            {
                return FindInErrors("V515");
            }
            set//V515
            {
                ChangeInErrors("V515", value);
            }
        }

		/// <summary>
		/// Enabling V516 in "V515 V516 " removes the last entry and leaves "V515 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Consider inspecting an odd expression. Non-null function pointer is compared to null.")]
        public bool V516
        {
            get//V516
            {
                return FindInErrors("V516");
            }
            set//V516
            {
                ChangeInErrors("V516", value);
            }
        }

		/// <summary>
		/// Turning V517 off and then on takes "V516 " to "V516 V517 " and back to "V516 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The use of 'if (A) {...} else if (A) {...}' pattern was detected. " +
				      "There is a probability of logical error presence.")]
        public bool V517
        {
            get//V517
            {
                return FindInErrors("V517");
            }
            set//V517
            {
                ChangeInErrors("V517", value);
            }
        }

		/// <summary>
		/// V518's description joins three literals; changing that wording has no effect on the
		/// stored code.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The 'malloc' function allocates strange amount of memory " +
					  "calculated by 'strlen(expr)'. Perhaps the correct variant is " +
						"strlen(expr) + 1.")]
        public bool V518
        {
            get//V518
            {
                return FindInErrors("V518");
            }
            set//V518
            {
                ChangeInErrors("V518", value);
            }
        }

		/// <summary>
		/// Setting V519 true when the list holds "V519 " deletes that entry; setting it true again
		/// only normalises the list.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The 'x' variable is assigned values twice successively. Perhaps this is a mistake.")]
        public bool V519
        {
            get//V519
            {
                return FindInErrors("V519");
            }
            set//V519
            {
                ChangeInErrors("V519", value);
            }
        }

		/// <summary>
		/// When V520 is appended to "", the string is " V520", and Trim removes that leading space
		/// before the trailing one is added.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The comma operator ',' in array index expression.")]
        public bool V520
        {
            get//V520
            {
                return FindInErrors("V520");
            }
            set//V520
            {
                ChangeInErrors("V520", value);
            }
        }

		/// <summary>
		/// Disabling V521 with "V520 " present produces "V520 V521 "; a single space separates each
		/// pair of codes.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Such expressions using the ',' operator are dangerous. Make " +
					  "sure the expression is correct.")]
        public bool V521
        {
            get//V521
            {
                return FindInErrors("V521");
            }
            set//V521
            {
                ChangeInErrors("V521", value);
            }
        }

		/// <summary>
		/// V522 reads True while the list lacks "V522 ", so a list with no entries shows every rule
		/// on.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Dereferencing of the null pointer might take place.")]
        public bool V522
        {
            get//V522
            {
                return FindInErrors("V522");
            }
            set//V522
            {
                ChangeInErrors("V522", value);
            }
        }

		/// <summary>
		/// Removing V523 from "V522 V523 V524 " keeps the other two entries in order: "V522 V524 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The 'then' statement is equivalent to the 'else' statement.")]
        public bool V523
        {
            get//V523
            {
                return FindInErrors("V523");
            }
            set//V523
            {
                ChangeInErrors("V523", value);
            }
        }

		/// <summary>
		/// V524's setter writes through the ref parameter, so the new string is in
		/// DisableDetectableErrors before the setter returns.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It is odd that the body of 'Foo_1' function is fully equivalent to " +
					  "the body of 'Foo_2' function.")]
        public bool V524
        {
            get//V524
            {
                return FindInErrors("V524");
            }
            set//V524
            {
                ChangeInErrors("V524", value);
            }
        }
		          
		/// <summary>
		/// Enabling V525 when the list is exactly "V525 " yields " ", not "", because a space is
		/// appended after trimming.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The code containing the collection of similar blocks. Check "+
					  "items X, Y, Z, ... in lines N1, N2, N3, ...")]
        public bool V525
        {
            get//V525
            {
                return FindInErrors("V525");
            }
            set//V525
            {
                ChangeInErrors("V525", value);
            }
        }

		/// <summary>
		/// When only these setters edit the list, V526 appears in it at most once, because a
		/// present code is never appended again.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The 'strcmp' function returns 0 if corresponding strings are equal. " +
			  "Consider examining the condition for mistakes.")]
        public bool V526
        {
            get//V526
            {
                return FindInErrors("V526");
            }
            set//V526
            {
                ChangeInErrors("V526", value);
            }
        }

		/// <summary>
		/// Disabling V527 in "V526 " gives "V526 V527 "; the order of entries follows the order of
		/// the calls.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It is odd that the 'zero' value is assigned to pointer. Probably " +
				      "meant: *ptr = zero.")]
        public bool V527
        {
            get//V527
            {
                return FindInErrors("V527");
            }
            set//V527
            {
                ChangeInErrors("V527", value);
            }
        }

		/// <summary>
		/// With "V527 V528 ", enabling V528 leaves "V527 ", and V527 still reads False.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It is odd that pointer is compared with the 'zero' value. Probably "+
					  "meant: *ptr != zero.")]
        public bool V528
        {
            get//V528
            {
                return FindInErrors("V528");
            }
            set//V528
            {
                ChangeInErrors("V528", value);
            }
        }

		/// <summary>
		/// V529 is matched against "V529 " only; the row label comes from the property name, not
		/// from the list.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Odd semicolon ';' after 'if/for/while' operator.")]
        public bool V529
        {
            get//V529
            {
                return FindInErrors("V529");
            }
            set//V529
            {
                ChangeInErrors("V529", value);
            }
        }

		/// <summary>
		/// A value of False chosen for V530 is stored as the entry "V530 "; True is stored as the
		/// absence of that entry.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The return value of function 'Foo' is required to be utilized.")]
        public bool V530
        {
            get//V530
            {
                return FindInErrors("V530");
            }
            set//V530
            {
                ChangeInErrors("V530", value);
            }
        }

		/// <summary>
		/// Disabling V531 on an empty list gives "V531 "; disabling V530 afterwards builds "V531
		/// V530" and ends as "V531 V530 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It is odd that a sizeof() operator is multiplied by sizeof().")]
        public bool V531
        {
            get//V531
            {
                return FindInErrors("V531");
            }
            set//V531
            {
                ChangeInErrors("V531", value);
            }
        }

		/// <summary>
		/// V532's description joins two literals into the single help text the grid shows.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Consider inspecting the statement of '*pointer++' pattern. Probably " +
			          "meant: '(*pointer)++'.")]
        public bool V532
        {
            get//V532
            {
                return FindInErrors("V532");
            }
            set//V532
            {
                ChangeInErrors("V532", value);
            }
        }

		/// <summary>
		/// Enabling V533 in "V532 V533 " leaves "V532 "; the trailing space kept on V532 is what
		/// lets it still be found.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It is likely that a wrong variable is being incremented inside "+
					  "the 'for' operator. Consider reviewing 'X'.")]
        public bool V533
        {
            get//V533
            {
                return FindInErrors("V533");
            }
            set//V533
            {
                ChangeInErrors("V533", value);
            }
        }

		/// <summary>
		/// V534's getter returns the negated search result: True when "V534 " is missing, False
		/// when it is present.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It is likely that a wrong variable is being compared inside "+
					  "the 'for' operator. Consider reviewing 'X'.")]
        public bool V534
        {
            get//V534
            {
                return FindInErrors("V534");
            }
            set//V534
            {
                ChangeInErrors("V534", value);
            }
        }

		/// <summary>
		/// Setting V535 false when "V535 " is already present leaves the list's content unchanged.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The variable 'X' is being used for this loop and for the outer loop.")]
        public bool V535
        {
            get//V535
            {
                return FindInErrors("V535");
            }
            set//V535
            {
                ChangeInErrors("V535", value);
            }
        }

		/// <summary>
		/// Removing V536 from the front of "V536 V537 " leaves "V537 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Be advised that the utilized constant value is represented by an octal form.")]
        public bool V536
        {
            get//V536
            {
                return FindInErrors("V536");
            }
            set//V536
            {
                ChangeInErrors("V536", value);
            }
        }

		/// <summary>
		/// Removing V537 from the end of "V536 V537 " leaves "V536 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Consider reviewing the correctness of 'X' item's usage.")]
        public bool V537
        {
            get//V537
            {
                return FindInErrors("V537");
            }
            set//V537
            {
                ChangeInErrors("V537", value);
            }
        }

		/// <summary>
		/// The hexadecimal text inside V538's description is plain display text and plays no part
		/// in matching.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The line contains control character 0x0B (vertical tabulation).")]
        public bool V538
        {
            get//V538
            {
                return FindInErrors("V538");
            }
            set//V538
            {
                ChangeInErrors("V538", value);
            }
        }

		/// <summary>
		/// Disabling V539 on " " gives "V539 "; the lone space left from an emptied list does not
		/// survive as a leading space.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Consider inspecting iterators which are being passed as arguments "+
					"to function 'Foo'.")]
        public bool V539
        {
            get//V539
            {
                return FindInErrors("V539");
            }
            set//V539
            {
                ChangeInErrors("V539", value);
            }
        }

		/// <summary>
		/// V540 is looked up with the same ordinal, case-sensitive Contains as every other switch.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Member 'x' should point to string terminated by two 0 characters.")]
        public bool V540
        {
            get//V540
            {
                return FindInErrors("V540");
            }
            set//V540
            {
                ChangeInErrors("V540", value);
            }
        }

		/// <summary>
		/// Enabling V541 when it is absent leaves "V540 " as "V540 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It is dangerous to print the string into itself.")]
        public bool V541
        {
            get//V541
            {
                return FindInErrors("V541");
            }
            set//V541
            {
                ChangeInErrors("V541", value);
            }
        }

		/// <summary>
		/// Starting from an empty list, disabling V541 and then V542 gives "V541 V542 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Consider inspecting an odd type cast: 'Type1' to ' Type2'.")]
        public bool V542
        {
            get//V542
            {
                return FindInErrors("V542");
            }
            set//V542
            {
                ChangeInErrors("V542", value);
            }
        }

		/// <summary>
		/// Enabling V543 in "V543 V544 V545 " removes the first entry and leaves "V544 V545 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It is odd that value 'X' is assigned to the variable "+
					  "'Y' of HRESULT type.")]
        public bool V543
        {
            get//V543
            {
                return FindInErrors("V543");
            }
            set//V543
            {
                ChangeInErrors("V543", value);
            }
        }

		/// <summary>
		/// V544 keeps reading False after V543 is enabled, since that Replace leaves "V544 "
		/// untouched.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It is odd that the value 'X' of HRESULT type is compared with 'Y'.")]
        public bool V544
        {
            get//V544
            {
                return FindInErrors("V544");
            }
            set//V544
            {
                ChangeInErrors("V544", value);
            }
        }

		/// <summary>
		/// V545's description joins three literals into one help sentence.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Such conditional expression of 'if' operator is incorrect for "+
					"the HRESULT type value 'Foo'. The SUCCEEDED or FAILED macro should " +
					"be used instead.")]
        public bool V545
        {
            get//V545
            {
                return FindInErrors("V545");
            }
            set//V545
            {
                ChangeInErrors("V545", value);
            }
        }

		/// <summary>
		/// Setting V546 true twice: the first call removes "V546 ", the second finds nothing to
		/// remove and only normalises.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Member of a class is initialized by itself: 'Foo(Foo)'.")]
        public bool V546
        {
            get//V546
            {
                return FindInErrors("V546");
            }
            set//V546
            {
                ChangeInErrors("V546", value);
            }
        }

		/// <summary>
		/// V547's getter goes through FindInErrors, which uppercases "V547" again before searching
		/// for "V547 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Expression is always true/false.")]
        public bool V547
        {
            get//V547
            {
                return FindInErrors("V547");
            }
            set//V547
            {
                ChangeInErrors("V547", value);
            }
        }

		/// <summary>
		/// Disabling V548 when the list is "V547 " gives "V547 V548 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Consider reviewing type casting. TYPE X[][] in not equivalent to TYPE **X.")]
        public bool V548
        {
            get//V548
            {
                return FindInErrors("V548");
            }
            set//V548
            {
                ChangeInErrors("V548", value);
            }
        }

		/// <summary>
		/// Enabling V549 on an empty list yields " ", the same single space an emptied list ends
		/// with.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The 'first' argument of 'Foo' function is equal to "+
					  "the 'second' argument.")]
        public bool V549
        {
            get//V549
            {
                return FindInErrors("V549");
            }
            set//V549
            {
                ChangeInErrors("V549", value);
            }
        }

		/// <summary>
		/// V550's description joins three literals; only the code literal in the accessors matters
		/// to the list.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("An odd precise comparison. It's probably better to use a "+
					  "comparison with defined precision: fabs(A - B) < Epsilon " +
					  "or fabs(A - B) > Epsilon.")]
        public bool V550
        {
            get//V550
            {
                return FindInErrors("V550");
            }
            set//V550
            {
                ChangeInErrors("V550", value);
            }
        }

		/// <summary>
		/// Removing V551 from "V550 V551 V552 " leaves "V550 V552 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The code under this 'case' label is unreachable.")]
        public bool V551
        {
            get//V551
            {
                return FindInErrors("V551");
            }
            set//V551
            {
                ChangeInErrors("V551", value);
            }
        }

		/// <summary>
		/// Disabling V552 appends it at the end of the list, whatever codes are already there.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("A bool type variable is being incremented. Perhaps another variable " +
						"should be incremented instead.")]
        public bool V552
        {
            get//V552
            {
                return FindInErrors("V552");
            }
            set//V552
            {
                ChangeInErrors("V552", value);
            }
        }

		/// <summary>
		/// The text in V553's description is shown in the grid and never parsed by this class.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The length of function's body or class's declaration is more than "+
					  "2000 lines long. You should consider refactoring the code.")]
        public bool V553
        {
            get//V553
            {
                return FindInErrors("V553");
            }
            set//V553
            {
                ChangeInErrors("V553", value);
            }
        }

		/// <summary>
		/// Disabling V554 twice leaves a single "V554 " entry.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Incorrect use of smart pointer.")]
        public bool V554
        {
            get//V554
            {
                return FindInErrors("V554");
            }
            set//V554
            {
                ChangeInErrors("V554", value);
            }
        }

		/// <summary>
		/// Enabling V555 in "V555 " leaves " ", and V555 then reads True.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The expression of the 'A - B > 0' kind will work as 'A != B'.")]
        public bool V555
        {
            get//V555
            {
                return FindInErrors("V555");
            }
            set//V555
            {
                ChangeInErrors("V555", value);
            }
        }

		/// <summary>
		/// V556 is read on every get, so the value it shows follows any earlier setter call without
		/// a cached field.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The values of different enum types are compared.")]
        public bool V556
        {
            get//V556
            {
                return FindInErrors("V556");
            }
            set//V556
            {
                ChangeInErrors("V556", value);
            }
        }

		/// <summary>
		/// With "V556 V557 " present, enabling V557 leaves "V556 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Array overrun is possible.")]
        public bool V557
        {
            get//V557
            {
                return FindInErrors("V557");
            }
            set//V557
            {
                ChangeInErrors("V557", value);
            }
        }

		/// <summary>
		/// Disabling V558 after "V557 " gives "V557 V558 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Function returns the pointer/reference to temporary local object.")]
        public bool V558
        {
            get//V558
            {
                return FindInErrors("V558");
            }
            set//V558
            {
                ChangeInErrors("V558", value);
            }
        }

		/// <summary>
		/// V559's description joins two literals for the grid's help area.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Suspicious assignment inside the condition expression of"+
					" 'if/while/for' operator.")]
        public bool V559
        {
            get//V559
            {
                return FindInErrors("V559");
            }
            set//V559
            {
                ChangeInErrors("V559", value);
            }
        }

		/// <summary>
		/// V560 shows True when the list is "" or " ", since neither contains "V560 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("A part of conditional expression is always true/false.")]
        public bool V560
        {
            get//V560
            {
                return FindInErrors("V560");
            }
            set//V560
            {
                ChangeInErrors("V560", value);
            }
        }

		/// <summary>
		/// Removing V561 from the front of "V561 V562 " leaves "V562 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It's probably better to assign value to 'foo' variable than to " +
						"declare it anew.")]
        public bool V561
        {
            get//V561
            {
                return FindInErrors("V561");
            }
            set//V561
            {
                ChangeInErrors("V561", value);
            }
        }

		/// <summary>
		/// Setting V562 false with "V561 " present gives "V561 V562 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It's odd to compare a bool type value with a value of N.")]
        public bool V562
        {
            get//V562
            {
                return FindInErrors("V562");
            }
            set//V562
            {
                ChangeInErrors("V562", value);
            }
        }

		/// <summary>
		/// Enabling V563 while it is absent only rewrites the list in normal form.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It is possible that this 'else' branch must apply to the previous 'if' statement.")]
        public bool V563
        {
            get//V563
            {
                return FindInErrors("V563");
            }
            set//V563
            {
                ChangeInErrors("V563", value);
            }
        }

		/// <summary>
		/// V564's description joins two literals; the operators quoted there are display text only.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The '&' or '|' operator is applied to bool type value. You've probably " +
					   "forgotten to include parentheses or intended to use the '&&' or '||' operator.")]
        public bool V564
        {
            get//V564
            {
                return FindInErrors("V564");
            }
            set//V564
            {
                ChangeInErrors("V564", value);
            }
        }

		/// <summary>
		/// Turning V565 off and then on returns "V564 " to "V564 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("An empty exception handler. Silent suppression of exceptions can "+
						"hide the presence of bugs in source code during testing.")]
        public bool V565
        {
            get//V565
            {
                return FindInErrors("V565");
            }
            set//V565
            {
                ChangeInErrors("V565", value);
            }
        }

		/// <summary>
		/// V566's entry is removed as "V566 "; a longer code beginning with "V566" would not be
		/// touched, since the space must follow directly.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The integer constant is converted to pointer. Possibly an error "+
						"or a bad coding style.")]
        public bool V566
        {
            get//V566
            {
                return FindInErrors("V566");
            }
            set//V566
            {
                ChangeInErrors("V566", value);
            }
        }

		/// <summary>
		/// Disabling V567 on "" gives "V567 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Undefined behavior. The variable is modified while being used twice between sequence points.")]
        public bool V567
        {
            get//V567
            {
                return FindInErrors("V567");
            }
            set//V567
            {
                ChangeInErrors("V567", value);
            }
        }

		/// <summary>
		/// V568 reads False only while "V568 " is in the list.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It's odd that the argument of sizeof() operator is the expression.")]
        public bool V568
        {
            get//V568
            {
                return FindInErrors("V568");
            }
            set//V568
            {
                ChangeInErrors("V568", value);
            }
        }

		/// <summary>
		/// Enabling V569 in "V568 V569 V570 " leaves "V568 V570 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Truncation of constant value.")]
        public bool V569
        {
            get//V569
            {
                return FindInErrors("V569");
            }
            set//V569
            {
                ChangeInErrors("V569", value);
            }
        }

		/// <summary>
		/// V570 stays False after V569 is enabled, since only "V569 " is replaced.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The variable is assigned to itself.")]
        public bool V570
        {
            get//V570
            {
                return FindInErrors("V570");
            }
            set//V570
            {
                ChangeInErrors("V570", value);
            }
        }

		/// <summary>
		/// Setting V571 false when it is present keeps one copy; setting it true removes that copy.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Recurring check. This condition was already verified in previous line.")]
        public bool V571
        {
            get//V571
            {
                return FindInErrors("V571");
            }
            set//V571
            {
                ChangeInErrors("V571", value);
            }
        }

		/// <summary>
		/// V572's description joins two literals into one help sentence.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It is odd that the object which was created using 'new' operator " +
						"is immediately casted to another type.")]
        public bool V572
        {
            get//V572
            {
                return FindInErrors("V572");
            }
            set//V572
            {
                ChangeInErrors("V572", value);
            }
        }

		/// <summary>
		/// Disabling V573 when the list is " " yields "V573 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Uninitialized variable 'Foo' was used. The variable was used to initialize itself.")]
        public bool V573
        {
            get//V573
            {
                return FindInErrors("V573");
            }
            set//V573
            {
                ChangeInErrors("V573", value);
            }
        }

		/// <summary>
		/// V574 is read and written through the same shared string as every other switch on the
		/// page.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The pointer is used simultaneously as an array and as a pointer to single object.")]
        public bool V574
        {
            get//V574
            {
                return FindInErrors("V574");
            }
            set//V574
            {
                ChangeInErrors("V574", value);
            }
        }

		/// <summary>
		/// Enabling V575 when "V575 " is the only entry leaves " ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Function receives an odd argument.")]
        public bool V575
        {
            get//V575
            {
                return FindInErrors("V575");
            }
            set//V575
            {
                ChangeInErrors("V575", value);
            }
        }

		/// <summary>
		/// With "V575 " present, disabling V576 gives "V575 V576 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Incorrect format. Consider checking the N actual argument of " +
					  "the 'Foo' function.")]
        public bool V576
        {
            get//V576
            {
                return FindInErrors("V576");
            }
            set//V576
            {
                ChangeInErrors("V576", value);
            }
        }

		/// <summary>
		/// V577's description joins two literals.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Label is present inside a switch(). It is possible that these " +
					 "are misprints and 'default:' operator should be used instead.")]
        public bool V577
        {
            get//V577
            {
                return FindInErrors("V577");
            }
            set//V577
            {
                ChangeInErrors("V577", value);
            }
        }

		/// <summary>
		/// Removing V578 from the end of "V577 V578 " leaves "V577 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("An odd bitwise operation detected. Consider verifying it.")]
        public bool V578
        {
            get//V578
            {
                return FindInErrors("V578");
            }
            set//V578
            {
                ChangeInErrors("V578", value);
            }
        }

		/// <summary>
		/// V579's getter returns True for "V578 " and False for "V578 V579 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The 'Foo' function receives the pointer and its size as arguments. "+
		              "It is possibly a mistake. Inspect the N argument.")]
        public bool V579
        {
            get//V579
            {
                return FindInErrors("V579");
            }
            set//V579
            {
                ChangeInErrors("V579", value);
            }
        }

		/// <summary>
		/// Disabling V580 twice leaves "V580 " as it was.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("An odd explicit type casting. Consider verifying it.")]
        public bool V580
        {
            get//V580
            {
                return FindInErrors("V580");
            }
            set//V580
            {
                ChangeInErrors("V580", value);
            }
        }

		/// <summary>
		/// Enabling V581 when it is absent keeps "V580 " as "V580 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The conditional expressions of the 'if' operators situated " +
					  "alongside each other are identical.")]
        public bool V581
        {
            get//V581
            {
                return FindInErrors("V581");
            }
            set//V581
            {
                ChangeInErrors("V581", value);
            }
        }

		/// <summary>
		/// V582's setter passes value straight through: True enables the rule and False disables
		/// it.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Consider reviewing the source code which operates the container.")]
        public bool V582
        {
            get//V582
            {
                return FindInErrors("V582");
            }
            set//V582
            {
                ChangeInErrors("V582", value);
            }
        }

		/// <summary>
		/// Removing V583 from "V582 V583 V584 " leaves "V582 V584 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The '?:' operator, regardless of its conditional expression, " +
					  "always returns one and the same value.")]
        public bool V583
        {
            get//V583
            {
                return FindInErrors("V583");
            }
            set//V583
            {
                ChangeInErrors("V583", value);
            }
        }

		/// <summary>
		/// V584 keeps reading False after V583 is removed from that list.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The same value is present on both sides of the operator. The "+
					  "expression is incorrect or it can be simplified.")]
        public bool V584
        {
            get//V584
            {
                return FindInErrors("V584");
            }
            set//V584
            {
                ChangeInErrors("V584", value);
            }
        }

		/// <summary>
		/// Disabling V585 on "" gives "V585 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("An attempt to release the memory in which the 'Foo' local "+
					 "variable is stored.")]
        public bool V585
        {
            get//V585
            {
                return FindInErrors("V585");
            }
            set//V585
            {
                ChangeInErrors("V585", value);
            }
        }

		/// <summary>
		/// Disabling V586 after V585 gives "V585 V586 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The 'Foo' function is called twice for deallocation of the "+
					  "same resource.")]
        public bool V586
        {
            get//V586
            {
                return FindInErrors("V586");
            }
            set//V586
            {
                ChangeInErrors("V586", value);
            }
        }

		/// <summary>
		/// The semicolons in V587's description are display text; the list uses only spaces as
		/// separators.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("An odd sequence of assignments of this kind: A = B; B = A;.")]
        public bool V587
        {
            get//V587
            {
                return FindInErrors("V587");
            }
            set//V587
            {
                ChangeInErrors("V587", value);
            }
        }

		/// <summary>
		/// V588 reads True until setting it false appends "V588 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The expression of the 'A =+ B' kind is utilized. Consider " +
						"reviewing it, as it is possible that 'A += B' was meant.")]
        public bool V588
        {
            get//V588
            {
                return FindInErrors("V588");
            }
            set//V588
            {
                ChangeInErrors("V588", value);
            }
        }

		/// <summary>
		/// Enabling V589 in "V588 V589 " leaves "V588 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The expression of the 'A =- B' kind is utilized. Consider "+
					  "reviewing it, as it is possible that 'A -= B' was meant.")]
        public bool V589
        {
            get//V589
            {
                return FindInErrors("V589");
            }
            set//V589
            {
                ChangeInErrors("V589", value);
            }
        }

		/// <summary>
		/// Disabling V590 on " " yields "V590 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Consider inspecting this expression. The expression is " +
					  "excessive or contains a misprint.")]
        public bool V590
        {
            get//V590
            {
                return FindInErrors("V590");
            }
            set//V590
            {
                ChangeInErrors("V590", value);
            }
        }
        
        /// <summary>
        /// Enabling V591 when it is the only entry leaves " ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Non-void function should return a value.")]
        public bool V591
        {
            get//V591
            {
                return FindInErrors("V591");
            }
            set//V591
            {
                ChangeInErrors("V591", value);
            }
        }

        /// <summary>
        /// Disabling V592 on "V591 " gives "V591 V592 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The expression was enclosed by parentheses twice: ((expression)). "+
                        "One pair of parentheses is unnecessary or misprint is present.")]
        public bool V592
        {
            get//V592
            {
                return FindInErrors("V592");
            }
            set//V592
            {
                ChangeInErrors("V592", value);
            }
        }

        /// <summary>
        /// V593's description joins two literals.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider reviewing the expression of the 'A = B == C' kind. " +
                        "The expression is calculated as following: 'A = (B == C)'.")]
        public bool V593
        {
            get//V593
            {
                return FindInErrors("V593");
            }
            set//V593
            {
                ChangeInErrors("V593", value);
            }
        }

        /// <summary>
        /// V594 is removed only as the whole entry "V594 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The pointer steps out of array's bounds.")]
        public bool V594
        {
            get//V594
            {
                return FindInErrors("V594");
            }
            set//V594
            {
                ChangeInErrors("V594", value);
            }
        }

        /// <summary>
        /// Setting V595 false when it is already present changes nothing but spacing.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The pointer was utilized before it was verified against nullptr.")]
        public bool V595
        {
            get//V595
            {
                return FindInErrors("V595");
            }
            set//V595
            {
                ChangeInErrors("V595", value);
            }
        }

        /// <summary>
        /// Removing V596 from the front of "V596 V597 " leaves "V597 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The object was created but it is not being used. " +
                        "The 'throw' keyword could be missing.")]
        public bool V596
        {
            get//V596
            {
                return FindInErrors("V596");
            }
            set//V596
            {
                ChangeInErrors("V596", value);
            }
        }

        /// <summary>
        /// V597's description joins three literals.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The compiler could delete the 'memset' function call, which is used " +
					 "to flush 'Foo' buffer. The RtlSecureZeroMemory() function should be " +
					 "used to erase the private data.")]
        public bool V597
        {
            get//V597
            {
                return FindInErrors("V597");
            }
            set//V597
            {
                ChangeInErrors("V597", value);
            }
        }

        /// <summary>
        /// Removing V598 from the end of "V597 V598 " leaves "V597 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The 'memset/memcpy' function is used to nullify/copy the " +
						"fields of 'Foo' class. Virtual method table will be damaged by this.")]
        public bool V598
        {
            get//V598
            {
                return FindInErrors("V598");
            }
            set//V598
            {
                ChangeInErrors("V598", value);
            }
        }

        /// <summary>
        /// V599 reads the list afresh on each get.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The virtual destructor is not present, although the " +
							"'Foo' class contains virtual functions.")]
        public bool V599
        {
            get//V599
            {
                return FindInErrors("V599");
            }
            set//V599
            {
                ChangeInErrors("V599", value);
            }
        }

        /// <summary>
        /// Disabling V600 on "" yields "V600 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the condition. The 'Foo' pointer is always not equal to NULL.")]
        public bool V600
        {
            get//V600
            {
                return FindInErrors("V600");
            }
            set//V600
            {
                ChangeInErrors("V600", value);
            }
        }

        /// <summary>
        /// Enabling V601 while it is absent leaves the list's entries as they were.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("An odd implicit type casting.")]
        public bool V601
        {
            get//V601
            {
                return FindInErrors("V601");
            }
            set//V601
            {
                ChangeInErrors("V601", value);
            }
        }

        /// <summary>
        /// Setting V602 false after "V601 " gives "V601 V602 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting this expression. '<' possibly should be replaced with '<<'.")]
        public bool V602
        {
            get//V602
            {
                return FindInErrors("V602");
            }
            set//V602
            {
                ChangeInErrors("V602", value);
            }
        }

        /// <summary>
        /// V603's description joins two literals.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The object was created but it is not being used. If you wish to " +
							 "call constructor, 'this->Foo::Foo(....)' should be used.")]
        public bool V603
        {
            get//V603
            {
                return FindInErrors("V603");
            }
            set//V603
            {
                ChangeInErrors("V603", value);
            }
        }

        /// <summary>
        /// Enabling V604 in "V603 V604 V605 " leaves "V603 V605 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("It is odd that the number of iterations in the loop equals to the size of the pointer.")]
        public bool V604
        {
            get//V604
            {
                return FindInErrors("V604");
            }
            set//V604
            {
                ChangeInErrors("V604", value);
            }
        }

        /// <summary>
        /// V605's reading stays False after V604 is removed.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider verifying the expression. An unsigned value " +
						"is compared to the number -NN.")]
        public bool V605
        {
            get//V605
            {
                return FindInErrors("V605");
            }
            set//V605
            {
                ChangeInErrors("V605", value);
            }
        }

        /// <summary>
        /// Disabling V606 twice keeps one entry.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Ownerless token 'Foo'.")]
        public bool V606
        {
            get//V606
            {
                return FindInErrors("V606");
            }
            set//V606
            {
                ChangeInErrors("V606", value);
            }
        }

        /// <summary>
        /// V607 reads True on an empty list.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Ownerless expression 'Foo'.")]
        public bool V607
        {
            get//V607
            {
                return FindInErrors("V607");
            }
            set//V607
            {
                ChangeInErrors("V607", value);
            }
        }

        /// <summary>
        /// Disabling V608 on " " yields "V608 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Recurring sequence of explicit type casts.")]
        public bool V608
        {
            get//V608
            {
                return FindInErrors("V608");
            }
            set//V608
            {
                ChangeInErrors("V608", value);
            }
        }

        /// <summary>
        /// Enabling V609 in "V609 " leaves " ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Divide or mod by zero.")]
        public bool V609
        {
            get//V609
            {
                return FindInErrors("V609");
            }
            set//V609
            {
                ChangeInErrors("V609", value);
            }
        }

        /// <summary>
        /// Appending V610 after "V609 " gives "V609 V610 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Undefined behavior. Check the shift operator.")]
        public bool V610
        {
            get//V610
            {
                return FindInErrors("V610");
            }
            set//V610
            {
                ChangeInErrors("V610", value);
            }
        }

        /// <summary>
        /// Removing V611 from "V610 V611 " leaves "V610 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The memory allocation and deallocation methods are incompatible.")]
        public bool V611
        {
            get//V611
            {
                return FindInErrors("V611");
            }
            set//V611
            {
                ChangeInErrors("V611", value);
            }
        }

        /// <summary>
        /// Removing V612 from "V612 V613 " leaves "V613 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("An unconditional 'break/continue/return/goto' within a loop.")]
        public bool V612
        {
            get//V612
            {
                return FindInErrors("V612");
            }
            set//V612
            {
                ChangeInErrors("V612", value);
            }
        }

        /// <summary>
        /// V613 is matched only as "V613 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Strange pointer arithmetic with 'malloc/new'.")]
        public bool V613
        {
            get//V613
            {
                return FindInErrors("V613");
            }
            set//V613
            {
                ChangeInErrors("V613", value);
            }
        }

        /// <summary>
        /// Setting V614 true while it is absent only normalises the list.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Uninitialized variable 'Foo' used.")]
        public bool V614
        {
            get//V614
            {
                return FindInErrors("V614");
            }
            set//V614
            {
                ChangeInErrors("V614", value);
            }
        }

        /// <summary>
        /// V615's description joins two literals.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("An odd explicit conversion from 'float *' type to " +
                    "'double *' type.")]
        public bool V615
        {
            get//V615
            {
                return FindInErrors("V615");
            }
            set//V615
            {
                ChangeInErrors("V615", value);
            }
        }

        /// <summary>
        /// Disabling V616 on "" gives "V616 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The 'Foo' named constant with the value of 0 is used " +
                    "in the bitwise operation.")]
        public bool V616
        {
            get//V616
            {
                return FindInErrors("V616");
            }
            set//V616
            {
                ChangeInErrors("V616", value);
            }
        }

        /// <summary>
        /// Enabling V617 when the list is "V616 V617 " leaves "V616 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the condition. An argument of the " +
						"'|' bitwise operation always contains a non-zero value.")]
        public bool V617
        {
            get//V617
            {
                return FindInErrors("V617");
            }
            set//V617
            {
                ChangeInErrors("V617", value);
            }
        }

        /// <summary>
        /// The "%s" and escaped quotes in V618's description are plain text; the string goes
        /// straight to the attribute and is never used as a format.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("It's dangerous to call the 'Foo' function in such a manner, "+
					  "as the line being passed could contain format specification. The " +
					 "example of the safe code: printf(\"%s\", str);")]
        public bool V618
        {
            get//V618
            {
                return FindInErrors("V618");
            }
            set//V618
            {
                ChangeInErrors("V618", value);
            }
        }

        /// <summary>
        /// V619 reads False once "V619 " is present.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("An array is being utilized as a pointer to single object.")]
        public bool V619
        {
            get//V619
            {
                return FindInErrors("V619");
            }
            set//V619
            {
                ChangeInErrors("V619", value);
            }
        }

        /// <summary>
        /// Disabling V620 after "V619 " gives "V619 V620 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("It's unusual that the expression of sizeof(T)*N kind is " +
                    "being summed with the pointer to T type.")]
        public bool V620
        {
            get//V620
            {
                return FindInErrors("V620");
            }
            set//V620
            {
                ChangeInErrors("V620", value);
            }
        }

        /// <summary>
        /// V621's description joins two literals.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the 'for' operator. It's possible that " +
                        "the loop will be executed incorrectly or won't be executed at all.")]
        public bool V621
        {
            get//V621
            {
                return FindInErrors("V621");
            }
            set//V621
            {
                ChangeInErrors("V621", value);
            }
        }

        /// <summary>
        /// Enabling V622 in "V621 V622 V623 " leaves "V621 V623 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the 'switch' statement. It's possible " +
                        "that the first 'case' operator is missing.")]
        public bool V622
        {
            get//V622
            {
                return FindInErrors("V622");
            }
            set//V622
            {
                ChangeInErrors("V622", value);
            }
        }

        /// <summary>
        /// V623 keeps reading False after V622 is removed.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the '?:' operator. A temporary "+
						"object is being created and subsequently destroyed.")]
        public bool V623
        {
            get//V623
            {
                return FindInErrors("V623");
            }
            set//V623
            {
                ChangeInErrors("V623", value);
            }
        }

        /// <summary>
        /// The angle brackets in V624's description are display text only.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The constant NN is being utilized. The resulting value "+
						"could be inaccurate. Consider using the M_NN constant from <math.h>.")]
        public bool V624
        {
            get//V624
            {
                return FindInErrors("V624");
            }
            set//V624
            {
                ChangeInErrors("V624", value);
            }
        }

        /// <summary>
        /// Disabling V625 twice keeps one "V625 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the 'for' operator. Initial and final " +
                        "values of the iterator are the same.")]
        public bool V625
        {
            get//V625
            {
                return FindInErrors("V625");
            }
            set//V625
            {
                ChangeInErrors("V625", value);
            }
        }

        /// <summary>
        /// Enabling V626 while it is absent leaves the list unchanged apart from spacing.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider checking for misprints. It's possible that ',' " +
						"should be replaced by ';'.")]
        public bool V626
        {
            get//V626
            {
                return FindInErrors("V626");
            }
            set//V626
            {
                ChangeInErrors("V626", value);
            }
        }

        /// <summary>
        /// Disabling V627 on " " yields "V627 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the expression. The argument of sizeof() "+
					 "is the macro which expands to a number.")]
        public bool V627
        {
            get//V627
            {
                return FindInErrors("V627");
            }
            set//V627
            {
                ChangeInErrors("V627", value);
            }
        }

        /// <summary>
        /// V628 is stored and read under its own code, independent of the next switch's entry.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("It's possible that the line was commented out improperly, "+
                        "thus altering the program's operation logics.")]
        public bool V628
        {
            get//V628
            {
                return FindInErrors("V628");
            }
            set//V628
            {
                ChangeInErrors("V628", value);
            }
        }

        /// <summary>
        /// V629 is looked up as "V629 ", a different entry from V628's.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("It's possible that the line was commented out improperly, "+
                        "thus altering the program's operation logics.")]
        public bool V629
        {
            get//V629
            {
                return FindInErrors("V629");
            }
            set//V629
            {
                ChangeInErrors("V629", value);
            }
        }

        /// <summary>
        /// Enabling V630 in "V630 " leaves " ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The 'malloc' function is used to allocate memory for an array of objects " +
                    "which are classes containing constructors/destructors.")]
        public bool V630
        {
            get//V630
            {
                return FindInErrors("V630");
            }
            set//V630
            {
                ChangeInErrors("V630", value);
            }
        }

        /// <summary>
        /// Appending V631 after "V630 " gives "V630 V631 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the 'Foo' function call. Defining an absolute path to the file " +
                    "or directory is considered a poor style.")]
        public bool V631
        {
            get//V631
            {
                return FindInErrors("V631");
            }
            set//V631
            {
                ChangeInErrors("V631", value);
            }
        }

        /// <summary>
        /// Removing V632 from the front of "V632 V633 " leaves "V633 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the NN argument of the 'Foo' function. It is odd that " +
                    "the argument is of the 'T' type.")]
        public bool V632
        {
            get//V632
            {
                return FindInErrors("V632");
            }
            set//V632
            {
                ChangeInErrors("V632", value);
            }
        }

        /// <summary>
        /// Removing V633 from the end of "V632 V633 " leaves "V632 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the expression. Probably the '!=' should be used here.")]
        public bool V633
        {
            get//V633
            {
                return FindInErrors("V633");
            }
            set//V633
            {
                ChangeInErrors("V633", value);
            }
        }

        /// <summary>
        /// V634's description joins two literals.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The priority of the '+' operation is higher than that of the '<<' operation. " +
                    "It's possible that parentheses should be used in the expression.")]
        public bool V634
        {
            get//V634
            {
                return FindInErrors("V634");
            }
            set//V634
            {
                ChangeInErrors("V634", value);
            }
        }

        /// <summary>
        /// V635 reads True while it is absent from the list.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the expression. The length should probably be multiplied by the " +
                    "sizeof(wchar_t).")]
        public bool V635
        {
            get//V635
            {
                return FindInErrors("V635");
            }
            set//V635
            {
                ChangeInErrors("V635", value);
            }
        }

        /// <summary>
        /// Disabling V636 on "" gives "V636 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The expression was implicitly casted from integer type to real type. Consider utilizing " +
                    "an explicit type cast to avoid overflow or loss of a fractional part.")]
        public bool V636
        {
            get//V636
            {
                return FindInErrors("V636");
            }
            set//V636
            {
                ChangeInErrors("V636", value);
            }
        }

        /// <summary>
        /// Disabling V637 twice keeps one entry.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Two opposite conditions were encountered. The second condition is always false.")]
        public bool V637
        {
            get//V637
            {
                return FindInErrors("V637");
            }
            set//V637
            {
                ChangeInErrors("V637", value);
            }
        }

        /// <summary>
        /// The doubled backslashes in V638's description are C# escapes, so the grid shows a single
        /// backslash for each pair.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("A terminal null is present inside a string. The '\\0xNN' characters were encountered. " +
                    "Probably meant: '\\xNN'.")]
        public bool V638
        {
            get//V638
            {
                return FindInErrors("V638");
            }
            set//V638
            {
                ChangeInErrors("V638", value);
            }
        }

        /// <summary>
        /// Enabling V639 in "V638 V639 V640 " leaves "V638 V640 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the expression for function call. It is possible that one of the " +
                    "closing ')' brackets was positioned incorrectly.")]
        public bool V639
        {
            get//V639
            {
                return FindInErrors("V639");
            }
            set//V639
            {
                ChangeInErrors("V639", value);
            }
        }

        /// <summary>
        /// V640 keeps reading False after V639 is removed.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The code's operational logic does not correspond with its formatting.")]
        public bool V640
        {
            get//V640
            {
                return FindInErrors("V640");
            }
            set//V640
            {
                ChangeInErrors("V640", value);
            }
        }

        /// <summary>
        /// Enabling V641 while it is absent only normalises.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The size of the allocated memory buffer is not a multiple of the element size.")]
        public bool V641
        {
            get//V641
            {
                return FindInErrors("V641");
            }
            set//V641
            {
                ChangeInErrors("V641", value);
            }
        }

        /// <summary>
        /// V642's description joins two literals.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Saving the function result inside the 'byte' type variable is inappropriate. The " +
                    "significant bits could be lost breaking the program's logic.")]
        public bool V642
        {
            get//V642
            {
                return FindInErrors("V642");
            }
            set//V642
            {
                ChangeInErrors("V642", value);
            }
        }

        /// <summary>
        /// Disabling V643 after "V642 " gives "V642 V643 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Unusual pointer arithmetic. The value of the 'char' type is being added to the string pointer.")]
        public bool V643
        {
            get//V643
            {
                return FindInErrors("V643");
            }
            set//V643
            {
                ChangeInErrors("V643", value);
            }
        }

        /// <summary>
        /// Enabling V644 in "V644 " leaves " ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("A suspicious function declaration. It is possible that the T type object was meant to be created.")]
        public bool V644
        {
            get//V644
            {
                return FindInErrors("V644");
            }
            set//V644
            {
                ChangeInErrors("V644", value);
            }
        }

        /// <summary>
        /// V645 is removed only as the whole entry "V645 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The function call could lead to the buffer overflow. The bounds " +
                    "should not contain the size of the buffer, but a number of characters it can hold.")]
        public bool V645
        {
            get//V645
            {
                return FindInErrors("V645");
            }
            set//V645
            {
                ChangeInErrors("V645", value);
            }
        }

        /// <summary>
        /// V646 reads False once it has been disabled.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Consider inspecting the application's logic. It's possible that 'else' keyword is missing.")]
        public bool V646
        {
            get//V646
            {
                return FindInErrors("V646");
            }
            set//V646
            {
                ChangeInErrors("V646", value);
            }
        }

        /// <summary>
        /// Removing V647 from the front of "V647 V648 " leaves "V648 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("The value of 'A' type is assigned to the pointer of 'B' type.")]
        public bool V647
        {
            get//V647
            {
                return FindInErrors("V647");
            }
            set//V647
            {
                ChangeInErrors("V647", value);
            }
        }

        /// <summary>
        /// Removing V648 from the end of "V647 V648 " leaves "V647 ".
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("Priority of the '&&' operation is higher than that of the '||' operation.")]
        public bool V648
        {
            get//V648
            {
                return FindInErrors("V648");
            }
            set//V648
            {
                ChangeInErrors("V648", value);
            }
        }

        /// <summary>
        /// V649's description joins two literals.
        /// </summary>
        [Category("3. General Analysis Errors")]
        [Description("There are two 'if' statements with identical conditional expressions. The first 'if' statement " +
                    "contains function return. This means that the second 'if' statement is senseless.")]
        public bool V649
        {
            get//V649
            {
                return FindInErrors("V649");
            }
            set//V649
            {
                ChangeInErrors("V649", value);
            }
        }

		/// <summary>
		/// Disabling V650 on " " yields "V650 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
        [Description("Type casting operation is utilized 2 times in succession. Next, the '+' operation is executed. "+
                     "Probably meant: (T1)((T2)a + b).")]
        public bool V650
        {
            get//V650
            {
                return FindInErrors("V650");
            }
            set//V650
            {
                ChangeInErrors("V650", value);
            }
        }

		/// <summary>
		/// The tab indentation from V651 on does not change the pattern; each accessor still passes
		/// its own literal.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("An odd operation of the 'sizeof(X)/sizeof(T)' kind is performed, where 'X' is of the 'class' type.")]
		public bool V651
		{
			get//V651
			{
				return FindInErrors("V651");
			}
			set//V651
			{
				ChangeInErrors("V651", value);
			}
		}

		/// <summary>
		/// Disabling V652 twice keeps one entry.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The operation is executed 3 or more times in succession.")]
		public bool V652
		{
			get//V652
			{
				return FindInErrors("V652");
			}
			set//V652
			{
				ChangeInErrors("V652", value);
			}
		}

		/// <summary>
		/// Enabling V653 in "V652 V653 V654 " leaves "V652 V654 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("A suspicious string consisting of two parts is used for array initialization. It is possible"+ 
			          " that a comma is missing.")]
		public bool V653
		{
			get//V653
			{
				return FindInErrors("V653");
			}
			set//V653
			{
				ChangeInErrors("V653", value);
			}
		}

		/// <summary>
		/// V654 keeps reading False after V653 is removed.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The condition of loop is always true/false.")]
		public bool V654
		{
			get//V654
			{
				return FindInErrors("V654");
			}
			set//V654
			{
				ChangeInErrors("V654", value);
			}
		}


		/// <summary>
		/// Appending V655 after "V654 " gives "V654 V655 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The strings was concatenated but are not utilized. Consider inspecting the expression.")]
		public bool V655
		{
			get//V655
			{
				return FindInErrors("V655");
			}
			set//V655
			{
				ChangeInErrors("V655", value);
			}
		}

		/// <summary>
		/// Enabling V656 while it is absent only normalises.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Variables are initialized through the call to the same function. It's probably an error or un-optimized code.")]
		public bool V656
		{
			get//V656
			{
				return FindInErrors("V656");
			}
			set//V656
			{
				ChangeInErrors("V656", value);
			}
		}

		/// <summary>
		/// V657 reads True on an empty list.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("It's odd that this function always returns one and the same value of NN.")]
		public bool V657
		{
			get//V657
			{
				return FindInErrors("V657");
			}
			set//V657
			{
				ChangeInErrors("V657", value);
			}
		}

		/// <summary>
		/// V658's description joins two literals.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("A value is being subtracted from the unsigned variable. This can result in an overflow. "+
		             "In such a case, the comparison operation can potentially behave unexpectedly.")]
		public bool V658
		{
			get//V658
			{
				return FindInErrors("V658");
			}
			set//V658
			{
				ChangeInErrors("V658", value);
			}
		}

		/// <summary>
		/// Disabling V659 on "" gives "V659 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Declarations of functions with 'Foo' name differ in the 'const' keyword only, but the bodies " + 
		        "of these functions have different composition. This is suspicious and can possibly be an error.")]
		public bool V659
		{
			get//V659
			{
				return FindInErrors("V659");
			}
			set//V659
			{
				ChangeInErrors("V659", value);
			}
		}

		/// <summary>
		/// Enabling V660 in "V660 " leaves " ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The program contains an unused label and a function call: 'CC:AA()'. It's possible that the " +
		      "following was intended: 'CC::AA()'.")]
		public bool V660
		{
			get//V660
			{
				return FindInErrors("V660");
			}
			set//V660
			{
				ChangeInErrors("V660", value);
			}
		}

		/// <summary>
		/// Removing V661 from "V660 V661 " leaves "V660 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("A suspicious expression 'A[B < C]'. Probably meant 'A[B] < C'.")]
		public bool V661
		{
			get//V661
			{
				return FindInErrors("V661");
			}
			set//V661
			{
				ChangeInErrors("V661", value);
			}
		}

		/// <summary>
		/// Removing V662 from the front of "V662 V663 " leaves "V663 ".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Consider inspecting the loop expression. Different containers are utilized for setting "+
		     "up initial and final values of the iterator.")]
		public bool V662
		{
			get//V662
			{
				return FindInErrors("V662");
			}
			set//V662
			{
				ChangeInErrors("V662", value);
			}
		}

		/// <summary>
		/// V663's description joins two literals.
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("Infinite loop is possible. The 'cin.eof()' condition is insufficient to break from the "+
			         "loop. Consider adding the 'cin.fail()' function call to the conditional expression.")]
		public bool V663
		{
			get//V663
			{
				return FindInErrors("V663");
			}
			set//V663
			{
				ChangeInErrors("V663", value);
			}
		}

		/// <summary>
		/// V664 is the last switch with "3. General Analysis Errors"; the next region uses "4.
		/// Optimization Analysis Errors".
		/// </summary>
		[Category("3. General Analysis Errors")]
		[Description("The pointer is being dereferenced on the initialization list before it is verified against "+
			   "null inside the body of the constructor function.")]
		public bool V664
		{
			get//V664
			{
				return FindInErrors("V664");
			}
			set//V664
			{
				ChangeInErrors("V664", value);
			}
		}

        #endregion

        #region Category[4 diagnostics (optimization)]
			    
		/// <summary>
		/// This region's rules, V801 to V811, are listed in the "4." group.
		/// </summary>
		[Category("4. Optimization Analysis Errors")]
		[Description("Decreased performance. It is better to redefine the N function argument as a reference. Consider replacing 'const T' with 'const .. &T' / 'const .. *T'.")]
		public bool V801
		{
			// For "V801 V802 " this returns false; for "V802 " it returns true.
			get//V801
			{
				return FindInErrors("V801");
			}
			set//V801
			{
				ChangeInErrors("V801", value);
			}
		}

		/// <summary>
		/// Enabling V802 in "V801 V802 " leaves "V801 ".
		/// </summary>
		[Category("4. Optimization Analysis Errors")]
		[Description("On 32-bit/64-bit platform, structure size can be reduced from N to K bytes by rearranging the fields according to their sizes in decreasing order.")]
		public bool V802
		{
			get//V802
			{
				return FindInErrors("V802");
			}
			set//V802
			{
				ChangeInErrors("V802", value);
			}
		}

		/// <summary>
		/// Disabling V803 after "V802 " gives "V802 V803 ".
		/// </summary>
		[Category("4. Optimization Analysis Errors")]
		[Description("Decreased performance. It is more effective to use the prefix form of ++it. Replace iterator++ with ++iterator.")]
		public bool V803
		{
			get//V803
			{
				return FindInErrors("V803");
			}
			set//V803
			{
				ChangeInErrors("V803", value);
			}
		}

		/// <summary>
		/// Disabling V804 twice keeps one entry.
		/// </summary>
		[Category("4. Optimization Analysis Errors")]
		[Description("Decreased performance. The 'Foo' function is called twice in the specified expression to calculate length of the same string.")]
		public bool V804
		{
			get//V804
			{
				return FindInErrors("V804");
			}
			set//V804
			{
				ChangeInErrors("V804", value);
			}
		}

		/// <summary>
		/// The escaped backslash in V805's description shows as a single backslash in the grid.
		/// </summary>
		[Category("4. Optimization Analysis Errors")]
		[Description("Decreased performance. It is inefficient to identify an empty string by using 'strlen(str) > 0' construct. A more "+
		             "efficient way is to check: str[0] != '\\0'.")]
		public bool V805
		{
			get//V805
			{
				return FindInErrors("V805");
			}
			set//V805
			{
				ChangeInErrors("V805", value);
			}
		}

		/// <summary>
		/// Enabling V806 while it is absent only normalises.
		/// </summary>
		[Category("4. Optimization Analysis Errors")]
		[Description("Decreased performance. The expression of strlen(MyStr.c_str()) kind can be rewritten as MyStr.length().")]
		public bool V806
		{
			get//V806
			{
				return FindInErrors("V806");
			}
			set//V806
			{
				ChangeInErrors("V806", value);
			}
		}

		/// <summary>
		/// Disabling V807 on " " yields "V807 ".
		/// </summary>
		[Category("4. Optimization Analysis Errors")]
		[Description("Decreased performance. Consider creating a pointer/reference to avoid using the same expression repeatedly.")]
		public bool V807
		{
			get//V807
			{
				return FindInErrors("V807");
			}
			set//V807
			{
				ChangeInErrors("V807", value);
			}
		}

		/// <summary>
		/// V808 reads False only while "V808 " is present.
		/// </summary>
		[Category("4. Optimization Analysis Errors")]
		[Description("An array/object was declared but was not utilized.")]
		public bool V808
		{
			get//V808
			{
				return FindInErrors("V808");
			}
			set//V808
			{
				ChangeInErrors("V808", value);
			}
		}

		/// <summary>
		/// Removing V809 from "V808 V809 V810 " leaves "V808 V810 ".
		/// </summary>
		[Category("4. Optimization Analysis Errors")]
		[Description("Verifying that a pointer value is not NULL is not required. The 'if (ptr != NULL)' check can be removed.")]
		public bool V809
		{
			get//V809
			{
				return FindInErrors("V809");
			}
			set//V809
			{
				ChangeInErrors("V809", value);
			}
		}

		/// <summary>
		/// V810 keeps reading False after V809 is removed; its description joins two literals.
		/// </summary>
		[Category("4. Optimization Analysis Errors")]
		[Description("Decreased performance. The 'A' function was called several times with identical arguments. The result should possibly " +
					  "be saved to a temporary variable, which then could be used while calling the 'B' function.")]
		public bool V810
		{
			get//V810
			{
				return FindInErrors("V810");
			}
			set//V810
			{
				ChangeInErrors("V810", value);
			}
		}
		/// <summary>
		/// Enabling V811 in "V811 " leaves " ".
		/// </summary>
		[Category("4. Optimization Analysis Errors")]
		[Description("Decreased performance. Excessive type casting: string -> char * -> string.")]
		public bool V811
		{
			get//V811
			{
				return FindInErrors("V811");
			}
			set//V811
			{
				ChangeInErrors("V811", value);
			}
		}

        #endregion
        #region Category[VivaMP diagnostics]
		
		/// <summary>
		/// This region appears after the optimization rules in the file, but its "2." prefix places
		/// it between groups 1 and 3 in the grid.
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Did you forget to enable the /openmp compiler option?")]
		public bool V1000
		{
			// The search text here is "V1000 "; the trailing space keeps it from matching inside a
			// longer code that starts with the same digits.
			get//V1000
			{
				return FindInErrors("V1000");
			}
			set//V1000
			{
				ChangeInErrors("V1000", value);
			}
		}

		/// <summary>
		/// Disabling V1001 after "V1000 " gives "V1000 V1001 ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Missing 'parallel' keyword.")]
		public bool V1001
		{
			get//V1001
			{
				return FindInErrors("V1001");
			}
			set//V1001
			{
				ChangeInErrors("V1001", value);
			}
		}
		
		/// <summary>
		/// Enabling V1002 in "V1001 V1002 V1003 " leaves "V1001 V1003 ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Missing 'omp' keyword.")]
		public bool V1002
		{
			get//V1002
			{
				return FindInErrors("V1002");
			}
			set//V1002
			{
				ChangeInErrors("V1002", value);
			}
		}		
		
		/// <summary>
		/// V1003 keeps reading False after V1002 is removed.
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Missing 'for' keyword. Each thread will execute the entire loop.")]
		public bool V1003
		{
			get//V1003
			{
				return FindInErrors("V1003");
			}
			set//V1003
			{
				ChangeInErrors("V1003", value);
			}
		}

		/// <summary>
		/// Disabling V1004 twice keeps one entry.
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Nested parallelization of a 'for' loop.")]
		public bool V1004
		{
			get//V1004
			{
				return FindInErrors("V1004");
			}
			set//V1004
			{
				ChangeInErrors("V1004", value);
			}
		}		

		/// <summary>
		/// Enabling V1005 while it is absent only normalises.
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("The 'ordered' directive is not present in an ordered loop.")]
		public bool V1005
		{
			get//V1005
			{
				return FindInErrors("V1005");
			}
			set//V1005
			{
				ChangeInErrors("V1005", value);
			}
		}

		/// <summary>
		/// The angle brackets in V1006's description are display text.
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Missing omp.h header file. Use '#include <omp.h>'.")]
		public bool V1006
		{
			get//V1006
			{
				return FindInErrors("V1006");
			}
			set//V1006
			{
				ChangeInErrors("V1006", value);
			}
		}		
		
		/// <summary>
		/// Disabling V1101 on "" gives "V1101 ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Redefining number of threads in a parallel code.")]
		public bool V1101
		{
			get//V1101
			{
				return FindInErrors("V1101");
			}
			set//V1101
			{
				ChangeInErrors("V1101", value);
			}
		}

		/// <summary>
		/// Removing V1102 from the front of "V1102 V1103 " leaves "V1103 ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Non-symmetrical use of set/unset functions for the following lock variable(s): foo.")]
		public bool V1102
		{
			get//V1102
			{
				return FindInErrors("V1102");
			}
			set//V1102
			{
				ChangeInErrors("V1102", value);
			}
		}
		
		/// <summary>
		/// Removing V1103 from the end of "V1102 V1103 " leaves "V1102 ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Threads number dependent code. The 'omp_get_num_threads' function is used in an arithmetic expression.")]
		public bool V1103
		{
			get//V1103
			{
				return FindInErrors("V1103");
			}
			set//V1103
			{
				ChangeInErrors("V1103", value);
			}
		}	
		
		/// <summary>
		/// Enabling V1104 in "V1104 " leaves " ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Redefining nested parallelism in a parallel code.")]
		public bool V1104
		{
			get//V1104
			{
				return FindInErrors("V1104");
			}
			set//V1104
			{
				ChangeInErrors("V1104", value);
			}
		}						

		/// <summary>
		/// V1201 reads True until it is set false.
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Concurrent usage of a shared resource via an unprotected call of the 'foo' function.")]
		public bool V1201
		{
			get//V1201
			{
				return FindInErrors("V1201");
			}
			set//V1201
			{
				ChangeInErrors("V1201", value);
			}
		}		
		
		/// <summary>
		/// Appending V1202 after "V1201 " gives "V1201 V1202 ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("The 'flush' directive should not be used for the 'foo' variable, because the variable has pointer type.")]
		public bool V1202
		{
			get//V1202
			{
				return FindInErrors("V1202");
			}
			set//V1202
			{
				ChangeInErrors("V1202", value);
			}
		}				
		
		/// <summary>
		/// V1203's description joins two literals.
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Using the 'threadprivate' directive is dangerous, because it affects the entire file. "+
					  "Use local variables or specify access type for each parallel block explicitly instead.")]
		public bool V1203
		{
			get//V1203
			{
				return FindInErrors("V1203");
			}
			set//V1203
			{
				ChangeInErrors("V1203", value);
			}
		}

		
		/// <summary>
		/// Disabling V1204 on " " yields "V1204 ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Data race risk. Unprotected static variable declaration in a parallel code.")]
		public bool V1204
		{
			get//V1204
			{
				return FindInErrors("V1204");
			}
			set//V1204
			{
				ChangeInErrors("V1204", value);
			}
		}

		
		/// <summary>
		/// Removing V1205 from "V1204 V1205 V1206 " leaves "V1204 V1206 ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Data race risk. Unprotected concurrent operation with the 'foo' variable.")]
		public bool V1205
		{
			get//V1205
			{
				return FindInErrors("V1205");
			}
			set//V1205
			{
				ChangeInErrors("V1205", value);
			}
		}

		
		/// <summary>
		/// V1206 keeps reading False after V1205 is removed.
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Data race risk. The value of the 'foo' variable can be changed concurrently via the 'bar' function.")]
		public bool V1206
		{
			get//V1206
			{
				return FindInErrors("V1206");
			}
			set//V1206
			{
				ChangeInErrors("V1206", value);
			}
		}

		
		/// <summary>
		/// Disabling V1207 twice keeps one entry.
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Data race risk. The 'foo' object can be changed concurrently by a non-const function.")]
		public bool V1207
		{
			get//V1207
			{
				return FindInErrors("V1207");
			}
			set//V1207
			{
				ChangeInErrors("V1207", value);
			}
		}

		/// <summary>
		/// Enabling V1208 while it is absent only normalises.
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("The 'foo' variable of reference type cannot be private.")]
		public bool V1208
		{
			get//V1208
			{
				return FindInErrors("V1208");
			}
			set//V1208
			{
				ChangeInErrors("V1208", value);
			}
		}		

		/// <summary>
		/// V1209 is removed only as the whole entry "V1209 ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Warning: The 'foo' variable of pointer type should not be private.")]
		public bool V1209
		{
			get//V1209
			{
				return FindInErrors("V1209");
			}
			set//V1209
			{
				ChangeInErrors("V1209", value);
			}
		}

		/// <summary>
		/// Appending V1210 after "V1209 " gives "V1209 V1210 ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("The 'foo' variable is marked as lastprivate but is not changed in the last section.")]
		public bool V1210
		{
			get//V1210
			{
				return FindInErrors("V1210");
			}
			set//V1210
			{
				ChangeInErrors("V1210", value);
			}
		}

		/// <summary>
		/// Enabling V1211 in "V1211 " leaves " ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("The use of 'flush' directive has no sense for private 'foo' variable, and can reduce performance.")]
		public bool V1211
		{
			get//V1211
			{
				return FindInErrors("V1211");
			}
			set//V1211
			{
				ChangeInErrors("V1211", value);
			}
		}

		
		/// <summary>
		/// V1212 reads False only while "V1212 " is present.
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("Data race risk. When accessing the array 'foo' in a parallel loop, different indexes are used for writing and reading.")]
		public bool V1212
		{
			get//V1212
			{
				return FindInErrors("V1212");
			}
			set//V1212
			{
				ChangeInErrors("V1212", value);
			}
		}				

		/// <summary>
		/// Disabling V1301 on "" gives "V1301 ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("The 'throw' keyword cannot be used outside of a try..catch block in a parallel section.")]
		public bool V1301
		{
			get//V1301
			{
				return FindInErrors("V1301");
			}
			set//V1301
			{
				ChangeInErrors("V1301", value);
			}
		}

		/// <summary>
		/// Removing V1302 from the front of "V1302 V1303 " leaves "V1303 ".
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("The 'new' operator cannot be used outside of a try..catch block in a parallel section.")]
		public bool V1302
		{
			get//V1302
			{
				return FindInErrors("V1302");
			}
			set//V1302
			{
				ChangeInErrors("V1302", value);
			}
		}

		/// <summary>
		/// Removing V1303 from the end of "V1302 V1303 " leaves "V1302 "; V1303 is the last switch
		/// in the "2. VivaMP Errors" group.
		/// </summary>
		[Category("2. VivaMP Errors")]
		[Description("The 'foo' function which throws an exception cannot be used in a parallel section outside of a try..catch block.")]
		public bool V1303
		{
			get//V1303
			{
				return FindInErrors("V1303");
			}
			set//V1303
			{
				ChangeInErrors("V1303", value);
			}
		}					



		#endregion


        #region Category[Specific diagnostics from customer]

        /// <summary>
        /// This region's rules, V2001 to V2008, are listed in the "5." group, which comes last in
        /// the grid.
        /// </summary>
        [Category("5. Customer's Specific Requests")]
		[Description("Consider using the extended version of the 'foo' function here: bar.")]
		public bool V2001
		{
			// Returns false for "V2001 " and true for " ", since only the first contains "V2001 ".
			get//V2001
			{
				return FindInErrors("V2001");
			}
			set//V2001
			{
				ChangeInErrors("V2001", value);
			}
		}

		/// <summary>
		/// Disabling V2002 after "V2001 " gives "V2001 V2002 ".
		/// </summary>
		[Category("5. Customer's Specific Requests")]
		[Description("Consider using the 'Ptr' version of the 'foo' function here: bar.")]
		public bool V2002
		{
			get//V2002
			{
				return FindInErrors("V2002");
			}
			set//V2002
			{
				ChangeInErrors("V2002", value);
			}
		}
		
		/// <summary>
		/// Enabling V2003 in "V2002 V2003 V2004 " leaves "V2002 V2004 ".
		/// </summary>
		[Category("5. Customer's Specific Requests")]
		[Description("Explicit conversion from 'float/double' type to signed integer type.")]
		public bool V2003
		{
			get//V2003
			{
				return FindInErrors("V2003");
			}
			set//V2003
			{
				ChangeInErrors("V2003", value);
			}
		}
		
		/// <summary>
		/// V2004 keeps reading False after V2003 is removed.
		/// </summary>
		[Category("5. Customer's Specific Requests")]
		[Description("Explicit conversion from 'float/double' type to unsigned integer type.")]
		public bool V2004
		{
			get//V2004
			{
				return FindInErrors("V2004");
			}
			set//V2004
			{
				ChangeInErrors("V2004", value);
			}
		}

		/// <summary>
		/// Disabling V2005 twice keeps one entry.
		/// </summary>
		[Category("5. Customer's Specific Requests")]
		[Description("C-style explicit type casting is utilized. Consider using: static_cast/const_cast/reinterpret_cast.")]
		public bool V2005
		{
			get//V2005
			{
				return FindInErrors("V2005");
			}
			set//V2005
			{
				ChangeInErrors("V2005", value);
			}
		}

		/// <summary>
		/// Enabling V2006 while it is absent only normalises.
		/// </summary>
		[Category("5. Customer's Specific Requests")]
		[Description("Implicit type conversion from enum type to integer type.")]
		public bool V2006
		{
			get//V2006
			{
				return FindInErrors("V2006");
			}
			set//V2006
			{
				ChangeInErrors("V2006", value);
			}
		}		

		/// <summary>
		/// Disabling V2007 on " " yields "V2007 ".
		/// </summary>
		[Category("5. Customer's Specific Requests")]
		[Description("This expression can be simplified. One of the operands in the operation equals NN. Probably it is a mistake.")]
		public bool V2007
		{
			get//V2007
			{
				return FindInErrors("V2007");
			}
			set//V2007
			{
				ChangeInErrors("V2007", value);
			}
		}		

		/// <summary>
		/// V2008 is the last switch on the page; its entry in the list is "V2008 ", stored like
		/// every other.
		/// </summary>
		[Category("5. Customer's Specific Requests")]
		[Description("Cyclomatic complexity: NN. Consider refactoring the 'Foo' function.")]
		public bool V2008
		{
			get//V2008
			{
				return FindInErrors("V2008");
			}
			// Setting V2008 false on "" builds " V2008", which normalises to "V2008 ".
			set//V2008
			{
				// The value goes straight to the instance ChangeInErrors, which edits the shared
				// list through ref.
				ChangeInErrors("V2008", value);
			}
		}
				
		#endregion
    }
}
