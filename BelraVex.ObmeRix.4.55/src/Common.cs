/*
 * Supplies the pieces around a DataTable-backed error list shown in a SourceGrid: the table
 * schema, the column positions used to read each row, the per-cell tooltip and image models the
 * grid queries, a toolbar renderer, and helpers that turn a row into an ErrorInfo and format it
 * for output. The models and the converter read row values by position through TableIndexes. That
 * only works if CreateEVBENORDataTable has already built the columns in the same order. No state
 * is shared between the types apart from that table layout and the static Resources images and
 * strings.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using SourceGrid;
using SourceGrid.Cells.Models;
using System.IO;
using Process = System.Diagnostics.Process;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Tooltip provider for the error grid: the text depends on which column the hovered cell is in
    /// and, for some columns, on the row's stored values.
    /// </summary>
    class EVBENORToolTipModel : IToolTipText
    { 
        /// <summary>
        /// Shared stateless instance, so one object can serve every cell.
        /// </summary>
        public static readonly EVBENORToolTipModel Default = new EVBENORToolTipModel();
                
        public string GetToolTipText(CellContext cellContext)
        {
            SourceGrid.DataGrid grid = (SourceGrid.DataGrid)cellContext.Grid;
            // Maps the grid's visual row index to the bound row, which may differ from the grid
            // index once the view is sorted or filtered; a null result ends the lookup with an
            // empty tooltip.
            DataRowView dataRow = (DataRowView)grid.Rows.IndexToDataSourceRow(cellContext.Position.Row);
            
            if (dataRow == null)
                return string.Empty;

            // "favicon" column
            if(cellContext.Position.Column == TableIndexes.FavIcon)
            {
                DataRowView row = (DataRowView)grid.Rows.IndexToDataSourceRow(cellContext.Position.Row);
                // A missing favourite flag is treated like "not favourite" and gets the same
                // tooltip as false.
                if (row.Row.ItemArray[TableIndexes.FavIcon] == DBNull.Value)
                {
                    return Resources.ToolTip_FavICon;
                }

                bool isFavorite = (bool)row.Row.ItemArray[TableIndexes.FavIcon];
                if (!isFavorite)
                {
                    return Resources.ToolTip_FavICon;
                }
                else
                {
                    return Resources.ToolTip_FavICon_Rem;
                }
            }

            if (cellContext.Position.Column == TableIndexes.ShortFile)
            {
                DataRowView row = (DataRowView)grid.Rows.IndexToDataSourceRow(cellContext.Position.Row);
                string filePath = (string)row.Row.ItemArray[TableIndexes.File];
                // When the stored file text equals the row's order number as a string, for example
                // File "17" and Order 17, the tooltip shows the trial-points text instead of that
                // number; otherwise it shows the full path from the File column.
                if (filePath == ((int)row.Row.ItemArray[TableIndexes.Order]).ToString())
                    filePath = Resources.TrialPointsSpent;

                return filePath;
            }

            // "error code" column
            if (cellContext.Position.Column == TableIndexes.ErrorCode)
            {
                return Resources.ToolTip_ErrorCode;
            }

            if (cellContext.Position.Column == TableIndexes.FalseAlarm)
            {
                DataRowView row = (DataRowView)grid.Rows.IndexToDataSourceRow(cellContext.Position.Row);
                // Direct cast: a DBNull in this column would throw InvalidCastException rather
                // than yield false.
                bool isFalseAlarm = (bool)row.Row.ItemArray[TableIndexes.FalseAlarm];
                if (isFalseAlarm)
                    return Resources.ToolTip_FalseAlarm;
            }

            // Covers every other column, and false-alarm cells whose flag is false.
            return string.Empty;
        }
        
        
    }

    /// <summary>
    /// Image provider for the grid whose choice of picture is fixed at construction by the column
    /// name it serves.
    /// </summary>
    class EVBENORImageModel : IImage
    {
        private string ColumnName;

        public EVBENORImageModel(string ColumnName)
        {
            this.ColumnName = ColumnName;
        }

        public System.Drawing.Image GetImage(CellContext cellContext)
        {
            try
            {
                SourceGrid.DataGrid grid = (SourceGrid.DataGrid)cellContext.Grid;
                DataRowView dataRow = (DataRowView)grid.Rows.IndexToDataSourceRow(cellContext.Position.Row);
                Bitmap image = null;                

                // Header images are chosen from the column name alone, before the row is checked,
                // so they appear even when no data row exists for the cell.
                if (ColumnName == DataColumnNames.HeaderFavIcon)
                    image = Resources.favicon_header;

                if (ColumnName == DataColumnNames.HeaderFalseAlarm)
                    image = Resources.Icon_FAlarm_add;

                if (dataRow != null)
                {
                    if (ColumnName == DataColumnNames.ErrorListFavIcon)
                    {
                        // A null favourite flag shows the empty icon, the same as false.
                        if (dataRow.Row.ItemArray[TableIndexes.FavIcon] != DBNull.Value)
                        {
                            bool isFavorite = (bool)dataRow.Row.ItemArray[TableIndexes.FavIcon];
                            if (isFavorite)
                                image = Resources.favicon;
                            else
                                image = Resources.favicon_empty;
                        }
                        else
                            image = Resources.favicon_empty;
                    }

                    if (ColumnName == DataColumnNames.ErrorListLevel)
                    {
                        uint level = (uint)dataRow.Row.ItemArray[TableIndexes.Level];

                        // Level 0 and any value outside 1–3 show the error icon; levels 1, 2 and 3
                        // each get their own warning icon, matching the range IsWarning accepts.
                        switch (level)
                        {
                            case 0:
                            default:
                                image = Resources.Icon_Error_small; break;
                            case 1:
                                image = Resources.Icon_Warning_small_1; break;
                            case 2:
                                image = Resources.Icon_Warning_small_2; break;
                            case 3:
                                image = Resources.Icon_Warning_small_3; break;
                        }
                    }

                    if (ColumnName == DataColumnNames.ErrorListFalseAlarm)
                    {
                        bool isFalseAlarm = (bool)dataRow.Row.ItemArray[TableIndexes.FalseAlarm];
                        // Only a true flag sets an image; false leaves null, so the cell shows no
                        // picture.
                        if (isFalseAlarm)
                            image = Resources.Icon_FACheck;
                    }
                }               

                return image;
            }
            catch (Exception exc)
            {
                // Any failure, such as a cast on an unexpected cell value, is reported to the
                // application's internal error handler and the cell is drawn without an image
                // instead of letting the exception reach the grid's painting.
                ObmeRix.Application.ProcessInternalError(exc);
                return null;
            }
        }
    }

    /// <summary>
    /// Custom toolbar painting: highlighted backgrounds for checked buttons and for the
    /// quick-filter drop-down, and a flat fill for the strip with one specific name.
    /// </summary>
    public class EVBENORToolStripRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripButton button = e.Item as ToolStripButton;

            if (button != null  && button.Checked)
            {
                Point point = new Point(0, 0);
                // Width and height are reduced by one because DrawRectangle draws the outline one
                // pixel beyond the rectangle's size, so this keeps the border inside the item's
                // bounds.
                Size size = new Size(e.Item.Size.Width - 1, e.Item.Size.Height - 1);
                Rectangle rec = new Rectangle(point, size);
                SolidBrush backBrush = new SolidBrush(Color.FromArgb(255, 239, 187));
                Pen pen = new Pen(Color.FromArgb(229, 195, 101));

                e.Graphics.FillRectangle(backBrush, rec);
                e.Graphics.DrawRectangle(pen, rec);
                // Brush and pen are created per paint call and disposed immediately, so no GDI
                // objects are held between repaints.
                backBrush.Dispose();
                pen.Dispose();
            }
            else
                base.OnRenderButtonBackground(e);
        }

        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripDropDownButton button = e.Item as ToolStripDropDownButton;
            // The drop-down highlight follows the error list control's quick-filter state, not the
            // button's own state, so it reads a static pane reference that must already exist when
            // this renders.
            if (button != null && ObmeRix.EVBENORErrorList_pane.control.QuickFilterEnabled)
            {
                Point point = new Point(0, 0);
                Size size = new Size(e.Item.Size.Width - 1, e.Item.Size.Height - 1);
                Rectangle rec = new Rectangle(point, size);
                SolidBrush backBrush = new SolidBrush(Color.FromArgb(255, 239, 187));
                Pen pen = new Pen(Color.FromArgb(229, 195, 101));

                e.Graphics.FillRectangle(backBrush, rec);
                e.Graphics.DrawRectangle(pen, rec);
                backBrush.Dispose();
                pen.Dispose();
            }
            else
                base.OnRenderDropDownButtonBackground(e);
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            ToolStrip strip = e.ToolStrip;
            if (strip != null)
            {
                // Only the strip with this exact Name gets the flat fill and skips the base
                // background; any other strip, or a renamed one, falls through to the default
                // professional rendering.
                if (strip.Name == "EVBENORToolStrip")
                {
                    Point point = new Point(0, 0);
                    Size size = new Size(strip.Size.Width - 1, strip.Size.Height - 1);
                    Rectangle rec = new Rectangle(point, size);
                    SolidBrush backBrush = new SolidBrush(Color.FromArgb(188, 199, 216));

                    e.Graphics.FillRectangle(backBrush, rec);
                    backBrush.Dispose();
                    return;
                }

            }
            base.OnRenderToolStripBackground(e);
        }

    }

    public class VSProjectTypes
    {
        public const string VCpp = "8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942";
        public const string ICpp = "EAF909A5-FA59-4C3D-9431-0FCC20D5BCF9";
        public const string MiscFiles = "66A2671D-8FB5-11D2-AA7E-00C04F688DDE";
        public const string SolutionItems = "66A26720-8FB5-11D2-AA7E-00C04F688DDE";
    }

    /// <summary>
    /// Positions in a result array: 0–5 hold counts, 6–13 hold states.
    /// </summary>
    public class GUITestDataIndexes
    {
        public const int ErrorsNum = 0;
        public const int FailsNum = 1;
        public const int L1Num = 2;
        public const int L2Num = 3;
        public const int L3Num = 4;
        public const int FANum = 5; //False alarm

        public const int FailsState = 6;
        public const int L1State = 7;
        public const int L2State = 8;
        public const int L3State = 9;
        public const int FAState = 10;
        public const int _64State = 11;
        public const int MPState = 12;
        public const int GAState = 13;
    }

    /// <summary>
    /// These indexes must match the order of Columns.Add in CreateEVBENORDataTable. All ItemArray
    /// lookups and the primary key depend on that order.
    /// </summary>
    public class TableIndexes
    {
        //Index numbers
        public const int FavIcon = 0;
        public const int Level = 1;
        public const int Order = 2;
        public const int ErrorCode = 3;
        public const int Message = 4;
        public const int Project = 5;
        public const int ShortFile = 6;
        public const int Line = 7;
        public const int FalseAlarm = 8;
        public const int File = 9;
        public const int Type = 10;
        public const int CodePrev = 11;
        public const int CodeCurrent = 12;
        public const int CodeNext = 13;
        public const int Trial = 14;
        public const int Analyzer = 15;
    }

    /// <summary>
    /// Static helpers that check error codes, move data between table rows and ErrorInfo, and
    /// format output text.
    /// </summary>
    class Common
    {
        /// <summary>
        /// Accepts a V or v followed by exactly three or four digits: "V501" and "v1234" pass,
        /// while "V50", "V12a" and "X501" fail. errStr must not be null, since its Length is read
        /// first.
        /// </summary>
        public static bool IsAnalyzerErrorCode(string errStr)
        {
            if (errStr.Length != 4 && errStr.Length != 5)
                return false;

            if (errStr[0] != 'V' && errStr[0] != 'v')
                return false;

            for (int i = 1; i <= 3; ++i)
            {
                if (!char.IsDigit(errStr[i]))
                    return false;
            }

            if (errStr.Length == 5 && !char.IsDigit(errStr[4]))
                return false;

            return true;
        }

        /// <summary>
        /// String columns are read with "as", so DBNull becomes null. The numeric and boolean
        /// columns are unboxed directly and throw InvalidCastException on DBNull or on a value
        /// stored with a different type, so the row must come from the table built below.
        /// </summary>
        public static ErrorInfo ConvertDataRowtoErrorInfo(DataRow row)
        {
            ErrorInfo ei = new ErrorInfo();
            ei.FileName = row.ItemArray[TableIndexes.File] as string;
            ei.LineNumber = (int)row.ItemArray[TableIndexes.Line];
            ei.ProjectName = row.ItemArray[TableIndexes.Project] as string;
            ei.ErrorCode = row.ItemArray[TableIndexes.ErrorCode] as string;
            ei.CodeCurrent = (uint)row.ItemArray[TableIndexes.CodeCurrent];
            ei.CodeNext = (uint)row.ItemArray[TableIndexes.CodeNext];
            ei.CodePrev = (uint)row.ItemArray[TableIndexes.CodePrev];
            ei.ErrorType = row.ItemArray[TableIndexes.Type] as string;
            ei.FalseAlarmMark = (bool)row.ItemArray[TableIndexes.FalseAlarm];
            ei.Level = (uint)row.ItemArray[TableIndexes.Level];
            ei.Message = row.ItemArray[TableIndexes.Message] as string;
            ei.TrialMode = (bool)row.ItemArray[TableIndexes.Trial];
            ei.AnalyzerType = (AnalyzerType)row.ItemArray[TableIndexes.Analyzer];
            return ei;
        }

        /// <summary>
        /// Fills the empty tables passed in; calling it on a table that already has these columns
        /// would fail on the duplicate names.
        /// </summary>
        public static void CreateEVBENORDataTable(DataTable Table, DataTable SolPath, DataView View)
        {
            // solution path cache table
            SolPath.TableName = "Solution_Path";
            SolPath.Columns.Add(DataColumnNames.SolutionPath, typeof(string));
            SolPath.Columns.Add(DataColumnNames.SolutionVer, typeof(string));
            // main list table
            Table.TableName = "EVBENOR-Studio_Analysis_Log";

            // Each column type here must match the cast used when reading it, for example uint for
            // Level and int for Line and Order.
            Table.Columns.Add(DataColumnNames.ErrorListFavIcon, typeof(bool));
            Table.Columns.Add(DataColumnNames.ErrorListLevel, typeof(uint));
            Table.Columns.Add(DataColumnNames.ErrorListOrder, typeof(int));
            Table.Columns.Add(DataColumnNames.ErrorListErrorCode, typeof(string));
            Table.Columns.Add(DataColumnNames.ErrorListMessage, typeof(string));
            Table.Columns.Add(DataColumnNames.ErrorListProject, typeof(string));
            Table.Columns.Add(DataColumnNames.ErrorListShortFile, typeof(string));
            Table.Columns.Add(DataColumnNames.ErrorListLine, typeof(int));
            Table.Columns.Add(DataColumnNames.ErrorListFalseAlarm, typeof(bool));
            Table.Columns.Add(DataColumnNames.ErrorListFile, typeof(string));
            Table.Columns.Add(DataColumnNames.ErrorListType, typeof(string));
            Table.Columns.Add(DataColumnNames.ErrorListCodePrev, typeof(uint));
            Table.Columns.Add(DataColumnNames.ErrorListCodeCurrent, typeof(uint));
            Table.Columns.Add(DataColumnNames.ErrorListCodeNext, typeof(uint));
            Table.Columns.Add(DataColumnNames.ErrorListTrial, typeof(bool));
            Table.Columns.Add(DataColumnNames.ErrorListAnalyzer, typeof(int));

            // Line, Message and File together form the key, so adding a second row with the same
            // three values is rejected by the DataTable with a ConstraintException, and Rows.Find
            // needs all three values.
            DataColumn[] idColumn = new DataColumn[3];
            idColumn[0] = Table.Columns[TableIndexes.Line];
            idColumn[1] = Table.Columns[TableIndexes.Message];
            idColumn[2] = Table.Columns[TableIndexes.File];

            Table.PrimaryKey = idColumn;

            // Stops the bound view from creating blank rows; new rows can only come from code
            // adding to the table.
            View.AllowNew = false;
        }

        public static bool IsWarning(ErrorInfo ei)
        {
            // Levels 1 through 3 count as warnings; 0 and anything above 3 do not.
            return ei.Level >= 1 && ei.Level <= 3;
        }

        public static string GenerateOutputWindowMessage(ErrorInfo errorInfo)
        {
            if (IsWarning(errorInfo))
            {
                string formatString = "{0}({1}): {2} {3}: {4}" + Environment.NewLine;
                return string.Format(formatString, errorInfo.FileName,
                    (errorInfo.TrialMode ? Resources.TrialLineNumber : errorInfo.LineNumber.ToString()),
                    errorInfo.ErrorType, errorInfo.ErrorCode, errorInfo.Message);
            }
            else
            {
                // Non-warning entries return the bare message with no file prefix and no trailing
                // newline.
                return errorInfo.Message;
            }
        }
    }
}
