/*
 * Provides a find-next search over the rows of the error list grid held by
 * DynamicErrorList.Instance. The constructor registers the control as the static Instance and
 * fills the column picker with three PlacesItem entries. Both the Find button and Return in the
 * text box add the entered text to the dropdown history and call FindNext. FindNext narrows the
 * shared DataView with an escaped LIKE clause, copies out the matching rows, restores the filter
 * and case setting, then moves the grid selection to the next match below or above the current
 * row. Escape in any input control hides the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Drawing;
using System.Management;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using SourceGrid;

namespace BelraVex.ObmeRix {
	//--------------------------------------------------------------------------
	public class EVBENORSearchWindow : UserControl {
		/// <summary>
		/// Holds the most recently constructed instance, since each constructor call overwrites it.
		/// </summary>
		public static EVBENORSearchWindow Instance;

		private WindowStatus currentState;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonFind;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxFind;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxPlaces;
		private System.Windows.Forms.GroupBox groupBox_options;
		private System.Windows.Forms.CheckBox checkBox_Up;
		private System.Windows.Forms.CheckBox checkBox_Whole;
		private System.Windows.Forms.CheckBox checkBox_MatchCase;

		//------------------------------------------------------------------------
		public WindowStatus CurrentState {
			get { return currentState; }
			// Null is rejected before subscribing, so once set currentState is never null; the
			// control repaints on every StatusChange and once right away.
			set {
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				currentState = value;
				currentState.StatusChange += new EventHandler<EventArgs>(RefreshValues);
				RefreshValues(this, null);
			}
		}

		//------------------------------------------------------------------------
		public EVBENORSearchWindow() {
			Instance = this;
			this.InitializeComponent();
			// These strings name PlacesItem properties, so the list shows ListBoxEntryP while
			// ColumnNameP supplies the filter column.
			comboBoxPlaces.DisplayMember = "ListBoxEntryP";
			comboBoxPlaces.ValueMember = "ColumnNameP";
			comboBoxPlaces.Items.Add(new PlacesItem(Resources.SearchCode, DataColumnNames.ErrorListErrorCode));
			comboBoxPlaces.Items.Add(new PlacesItem(Resources.SearchMessage, DataColumnNames.ErrorListMessage));
			comboBoxPlaces.Items.Add(new PlacesItem(Resources.SearchFile, DataColumnNames.ErrorListShortFile));
			// Index 1 makes the message column the default search target.
			comboBoxPlaces.SelectedIndex = 1;
		}//EVBENORSearchWindow

		//------------------------------------------------------------------------
		// Repaint the user control when necessary.
		void RefreshValues(object sender, EventArgs arguments) {
			this.Invalidate();
		}//RefreshValues

		//------------------------------------------------------------------------
		// Escapes a value for use inside a quoted LIKE pattern of a RowFilter.
		internal static string EscapeLikeValue(string value) {
			if (string.IsNullOrEmpty(value))
				return value;

			StringBuilder builder = new StringBuilder(value.Length);
			foreach (char c in value) {
				if (c == '*' || c == '%' || c == '[' || c == ']')
					builder.Append('[').Append(c).Append(']');
				else if (c == '\'')
					builder.Append("''");
				else
					builder.Append(c);
			}
			return builder.ToString();
		}//EscapeLikeValue

		//------------------------------------------------------------------------
		bool FindNext(string textToFind, PlacesItem ColumnToSearchIn) {
			try {
				using (WaitCursor c = new WaitCursor()) {
				APIWrapper.BringEVBENORToolWindowToFront();

				DataView view = DynamicErrorList.Instance.View_Main;
				if (view == null || view.Count == 0)
					return false;

				SourceGrid.DataGrid grid = DynamicErrorList.Instance.EVBENORErrorList;

				//Store old search state
				bool OldCaseSensitive = view.Table.CaseSensitive;
				// Case sensitivity is changed, and later restored, only when Match case is
				// checked; otherwise the table's current setting applies.
				if (checkBox_MatchCase.Checked) {
					view.Table.CaseSensitive = true;
				}

				//Get the index of selected elements
				object[] CurrentSelectedRows = grid.SelectedDataRows;
				List<int> IndexesToSelect = new List<int>();
				DataRowView StartingRow = null;
				foreach (DataRowView dataRowView in CurrentSelectedRows) {
					// The +1 turns the data row index into the grid row index that SelectRow
					// expects, the same offset used when a match is selected.
					IndexesToSelect.Add(grid.Rows.DataSourceRowToIndex(dataRowView) + 1);
				}

				//Store the starting point
				if (CurrentSelectedRows != null && CurrentSelectedRows.Length > 0) {
					// The search starts after the last selected row, or from grid row 1 when
					// nothing is selected.
					StartingRow = CurrentSelectedRows[CurrentSelectedRows.Length - 1] as DataRowView;
				}
				if (StartingRow == null) {
					StartingRow = (DataRowView)grid.Rows.IndexToDataSourceRow(1);
				}

				//Select the search direction
				bool SearchUp = checkBox_Up.Checked;
				int CurrentIndex = grid.Rows.DataSourceRowToIndex(StartingRow);

				//Get the string for the RowFilter
				textToFind = EscapeLikeValue(textToFind);
				string FilterString = string.Empty;
				if (!checkBox_Whole.Checked) {
					// Plain substring match: searching err in column C gives C LIKE '*err*'.
					FilterString = ColumnToSearchIn.ColumnNameP + " LIKE '*" + textToFind + "*'";
				} else {
					// The four patterns accept the word in the middle, at the start, at the end,
					// or as the whole value, with only spaces counted as separators.
					FilterString = ColumnToSearchIn.ColumnNameP + " LIKE '* " + textToFind + " *' OR " +
							ColumnToSearchIn.ColumnNameP + " LIKE '" + textToFind + " *' OR " +
							ColumnToSearchIn.ColumnNameP + " LIKE '* " + textToFind + "' OR " +
							ColumnToSearchIn.ColumnNameP + " LIKE '" + textToFind + "'";
				}

				//Produce the filter string
				String OldFilter = view.RowFilter;
				List<DataRowView> Matches = new List<DataRowView>();
				try {
					// The existing RowFilter is kept and combined with AND, so only rows the view
					// already shows can match.
					view.RowFilter = view.RowFilter + " AND (" + FilterString + ")";

					//Search with the needed filter
					// Matches must be copied out before the filter is restored, because enumerating
					// the view afterwards yields every row again.
					foreach (DataRowView search in view) {
						Matches.Add(search);
					}
				} finally {
					//Restore filter and case-sensetivity, also when the search failed
					view.RowFilter = OldFilter;
					if (checkBox_MatchCase.Checked) {
						view.Table.CaseSensitive = OldCaseSensitive;
					}
				}

				//Restore selection
				foreach (int Index in IndexesToSelect) {
					grid.Selection.SelectRow(Index, true);
				}

				if (Matches.Count == 0)
					return false;

				//Finding next side
				if (!SearchUp) {
					//Search down
					foreach (DataRowView SeekerDataRowView in Matches) {
						int Index = grid.Rows.DataSourceRowToIndex(SeekerDataRowView);
						if (CurrentIndex < Index) {
							// Clears the restored selection so that only the match stays selected.
							grid.Selection.ResetSelection(true);
							grid.Selection.FocusRow(Index + 1);
							grid.Selection.SelectRow(Index + 1, true);
							return true;
						}
					}//foreach
				} else {
					//Search up
					Matches.Reverse();
					foreach (DataRowView SeekerDataRowView in Matches) {
						int Index = grid.Rows.DataSourceRowToIndex(SeekerDataRowView);
						if (CurrentIndex > Index) {
							grid.Selection.ResetSelection(true);
							grid.Selection.FocusRow(Index + 1);
							grid.Selection.SelectRow(Index + 1, true);
							return true;
						}//if (CurrentRow < index)
					}//foreach
				}//if (!SearchUp)
				// Nothing lies in that direction: there is no wrap-around, focus returns to the
				// start row and the caller reports nothing found.
				grid.Selection.FocusRow(CurrentIndex + 1);
				return false;
				}
			} catch (Exception exception) {
				// Any failure is reported and treated as no match; the using block still restores
				// the cursor.
				Utility.ProcessInternalError(exception, APIWrapper.GetProjectGroupFilename());
				return false;
			}//try/catch
		}//FindNext

		//------------------------------------------------------------------------
		private void buttonFind_Click(object sender, EventArgs e) {
			// Empty text is ignored, and each distinct text enters the history only once.
			if (string.IsNullOrEmpty(comboBoxFind.Text))
				return;

			if (!comboBoxFind.Items.Contains(comboBoxFind.Text))
				comboBoxFind.Items.Add(comboBoxFind.Text);

			if (!FindNext(comboBoxFind.Text, (PlacesItem)comboBoxPlaces.SelectedItem))
				Utility.InformationMessage(
					string.Format(Resources.SearchNothingFound, comboBoxFind.Text));

			// Selecting the text and refocusing lets the user type a new term or press Return
			// again at once.
			this.comboBoxFind.SelectAll();
			this.comboBoxFind.Focus();
		}//buttonFind_Click

		//------------------------------------------------------------------------
		private void comboBoxFind_KeyDown(object sender, KeyEventArgs e) {
			// Return repeats the Find button's steps.
			if (e.KeyCode == Keys.Return) {
				if (string.IsNullOrEmpty(comboBoxFind.Text))
					return;

				if (!comboBoxFind.Items.Contains(comboBoxFind.Text))
					comboBoxFind.Items.Add(comboBoxFind.Text);

				if (!FindNext(comboBoxFind.Text, (PlacesItem)comboBoxPlaces.SelectedItem))
					Utility.InformationMessage(
						string.Format(Resources.SearchNothingFound, comboBoxFind.Text));

				comboBoxFind.SelectAll();
				comboBoxFind.Focus();
			}//if
			if (e.KeyCode == Keys.Escape)
				APIWrapper.HideEVBENORSearchWindow();
		}//comboBoxFind_KeyDown

		//------------------------------------------------------------------------
		private void comboBoxPlaces_KeyDown(object sender, KeyEventArgs e) {
			// Also wired to the KeyDown of the button and the three option check boxes.
			if (e.KeyCode == Keys.Escape)
				APIWrapper.HideEVBENORSearchWindow();
		}//comboBoxPlaces_KeyDown

		//------------------------------------------------------------------------
		private void comboBoxFind_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
			// Wired as PreviewKeyDown for every input control, so Escape hides the window from any
			// of them.
			if (e.KeyCode == Keys.Escape)
				APIWrapper.HideEVBENORSearchWindow();
		}//comboBoxFind_PreviewKeyDown

		//------------------------------------------------------------------------
		private void EVBENORSearchWindow_Resize(object sender, EventArgs e) {
			this.comboBoxPlaces.Refresh();
			this.comboBoxFind.Refresh();
		}//EVBENORSearchWindow_Resize

		//------------------------------------------------------------------------
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}//Dispose

		//------------------------------------------------------------------------
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.buttonFind = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxFind = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxPlaces = new System.Windows.Forms.ComboBox();
			this.groupBox_options = new System.Windows.Forms.GroupBox();
			this.checkBox_Up = new System.Windows.Forms.CheckBox();
			this.checkBox_Whole = new System.Windows.Forms.CheckBox();
			this.checkBox_MatchCase = new System.Windows.Forms.CheckBox();
			this.groupBox_options.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonFind
			// 
			this.buttonFind.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.buttonFind.Location = new System.Drawing.Point(187, 119);
			this.buttonFind.Name = "buttonFind";
			this.buttonFind.Size = new System.Drawing.Size(103, 24);
			this.buttonFind.TabIndex = 2;
			this.buttonFind.Text = "Find Next";
			this.buttonFind.UseVisualStyleBackColor = true;
			this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
			this.buttonFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxPlaces_KeyDown);
			this.buttonFind.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.comboBoxFind_PreviewKeyDown);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(0, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Find what:";
			// 
			// comboBoxFind
			// 
			this.comboBoxFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.comboBoxFind.FormattingEnabled = true;
			this.comboBoxFind.Location = new System.Drawing.Point(3, 30);
			this.comboBoxFind.Name = "comboBoxFind";
			this.comboBoxFind.Size = new System.Drawing.Size(287, 21);
			this.comboBoxFind.TabIndex = 0;
			this.comboBoxFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxFind_KeyDown);
			this.comboBoxFind.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.comboBoxFind_PreviewKeyDown);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(0, 63);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(82, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Look in column:";
			// 
			// comboBoxPlaces
			// 
			this.comboBoxPlaces.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.comboBoxPlaces.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPlaces.FormattingEnabled = true;
			this.comboBoxPlaces.Location = new System.Drawing.Point(3, 79);
			this.comboBoxPlaces.Name = "comboBoxPlaces";
			this.comboBoxPlaces.Size = new System.Drawing.Size(287, 21);
			this.comboBoxPlaces.TabIndex = 4;
			this.comboBoxPlaces.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxPlaces_KeyDown);
			this.comboBoxPlaces.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.comboBoxFind_PreviewKeyDown);
			// 
			// groupBox_options
			// 
			this.groupBox_options.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.groupBox_options.Controls.Add(this.checkBox_Up);
			this.groupBox_options.Controls.Add(this.checkBox_Whole);
			this.groupBox_options.Controls.Add(this.checkBox_MatchCase);
			this.groupBox_options.Location = new System.Drawing.Point(4, 149);
			this.groupBox_options.Name = "groupBox_options";
			this.groupBox_options.Size = new System.Drawing.Size(286, 101);
			this.groupBox_options.TabIndex = 5;
			this.groupBox_options.TabStop = false;
			this.groupBox_options.Text = "Find options";
			// 
			// checkBox_Up
			// 
			this.checkBox_Up.AutoSize = true;
			this.checkBox_Up.Location = new System.Drawing.Point(7, 68);
			this.checkBox_Up.Name = "checkBox_Up";
			this.checkBox_Up.Size = new System.Drawing.Size(75, 17);
			this.checkBox_Up.TabIndex = 2;
			this.checkBox_Up.Text = "Search up";
			this.checkBox_Up.UseVisualStyleBackColor = true;
			this.checkBox_Up.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxPlaces_KeyDown);
			this.checkBox_Up.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.comboBoxFind_PreviewKeyDown);
			// 
			// checkBox_Whole
			// 
			this.checkBox_Whole.AutoSize = true;
			this.checkBox_Whole.Location = new System.Drawing.Point(7, 44);
			this.checkBox_Whole.Name = "checkBox_Whole";
			this.checkBox_Whole.Size = new System.Drawing.Size(113, 17);
			this.checkBox_Whole.TabIndex = 1;
			this.checkBox_Whole.Text = "Match whole word";
			this.checkBox_Whole.UseVisualStyleBackColor = true;
			this.checkBox_Whole.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxPlaces_KeyDown);
			this.checkBox_Whole.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.comboBoxFind_PreviewKeyDown);
			// 
			// checkBox_MatchCase
			// 
			this.checkBox_MatchCase.AutoSize = true;
			this.checkBox_MatchCase.Location = new System.Drawing.Point(7, 20);
			this.checkBox_MatchCase.Name = "checkBox_MatchCase";
			this.checkBox_MatchCase.Size = new System.Drawing.Size(82, 17);
			this.checkBox_MatchCase.TabIndex = 0;
			this.checkBox_MatchCase.Text = "Match case";
			this.checkBox_MatchCase.UseVisualStyleBackColor = true;
			this.checkBox_MatchCase.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxPlaces_KeyDown);
			this.checkBox_MatchCase.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.comboBoxFind_PreviewKeyDown);
			// 
			// EVBENORSearchWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.groupBox_options);
			this.Controls.Add(this.comboBoxPlaces);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboBoxFind);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonFind);
			this.Name = "EVBENORSearchWindow";
			this.Size = new System.Drawing.Size(293, 269);
			this.Resize += new System.EventHandler(this.EVBENORSearchWindow_Resize);
			this.groupBox_options.ResumeLayout(false);
			this.groupBox_options.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}//InitializeComponent
	}//class EVBENORSearchWindow

	//--------------------------------------------------------------------------
	public class PlacesItem {
		/// <summary>
		/// Pairs the text shown in the column picker with the data column name used in the
		/// RowFilter.
		/// </summary>
		string ColumnName;
		string ListBoxEntry;

		public PlacesItem(string listBoxEntry, string columnName) {
			ColumnName = columnName;
			ListBoxEntry = listBoxEntry;
		}

		/// <summary>
		/// These read-only properties exist so the combo box can bind to them by name.
		/// </summary>
		public string ColumnNameP { get { return ColumnName; } }
		public string ListBoxEntryP { get { return ListBoxEntry; } }
	}//class PlacesItem
}//namespace
