/*
 * Holds the SourceGrid cell models and WinForms helpers that draw an error list grid bound to data
 * rows. Each model turns the grid row index into a DataRowView through IndexToDataSourceRow, and a
 * null result marks a row that is not data. The line value model, the tooltip model and the cursor
 * controller all use the same test: a non-empty line extension marks a row that can be expanded.
 * The image model picks icons for the header, favorite, level and false-alarm columns. The
 * renderer paints checked buttons, the quick-filter drop-down and the named tool strip with
 * gradients.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid.Cells.Models;
using SourceGrid;
using System.ComponentModel.Design;
using DataGrid = SourceGrid.DataGrid;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Gives the text of the line column. It reads the row by column name, through DataColumnNames.
    /// </summary>
    class EVBENORLineNumberValueModel : IValueModel
    {
        /// <summary>
        /// The grid comes from the constructor here, while the other models take it from the cell
        /// context.
        /// </summary>
        DataGrid grid = null;
        public EVBENORLineNumberValueModel(DataGrid curgrid)
        {
            grid = curgrid;
        }

        #region IValueModel Members

        public object GetValue(CellContext cellContext)
        {
            try
            {
                int RowNumber = cellContext.Position.Row;
                System.Data.DataRowView CurRow = (System.Data.DataRowView)grid.Rows.IndexToDataSourceRow(RowNumber);
                if (CurRow == null) return null; // не данные (тело таблицы)
                
                // The line column must hold an int. A DBNull or any other type throws, and the
                // catch turns that into no text.
                int CurrLine = (int)CurRow[DataColumnNames.ErrorListLine];
                string CurrLine_ext = CurRow[DataColumnNames.ErrorListLineExtension] as string;
                if (!string.IsNullOrEmpty(CurrLine_ext))
                    return CurrLine.ToString() + " (...)";
                
                return CurrLine.ToString();
            }
            catch (Exception Exc)
            {
                // Errors go to Utility.ProcessInternalError and the cell shows nothing.
                Utility.ProcessInternalError(Exc);
                return null;
            }
        }

        /// <summary>
        /// Storing a value does not change what is shown, because GetValue reads only the data row.
        /// </summary>
        public void SetValue(CellContext cellContext, object p_Value)
        {
            Value = p_Value;
        }
        #endregion

        object Value; // for interface compliance
    }

    class EVBENORToolTipModel : SourceGrid.Cells.Models.IToolTipText
    {
        /// <summary>
        /// The class has no state, so this one shared instance can serve every cell.
        /// </summary>
        public static readonly EVBENORToolTipModel Default = new EVBENORToolTipModel();

        /// <summary>
        /// Returns a resource text, null, or an empty string. The empty string covers rows that are
        /// not data and columns with no case.
        /// </summary>
        public string GetToolTipText(CellContext cellContext)
        {
            DataGrid grid = (DataGrid)cellContext.Grid;
            int RowNumber = cellContext.Position.Row;
            DataRowView CurRow = (DataRowView)grid.Rows.IndexToDataSourceRow(RowNumber);
            if (CurRow != null)
            {
                switch (cellContext.Position.Column)
                {
                    // A non-empty line extension means the row can be expanded, the same test
                    // the line column uses for its " (...)" mark. With nothing to expand, null is
                    // returned instead of an empty string.
                    case TableIndexes.Line:
                        {
                            DataRowView Row = (DataRowView)grid.Rows.IndexToDataSourceRow(cellContext.Position.Row);

                            string CurrLine_ext = Row[TableIndexes.LineExtension] as string;
                            if (!string.IsNullOrEmpty(CurrLine_ext)) return Resources.ClickToExpand;
                            return null;
                        }
                    case TableIndexes.FavIcon:
                        {
                            DataRowView Row = (DataRowView)grid.Rows.IndexToDataSourceRow(cellContext.Position.Row);
                            // An unset favorite flag gets the same text as a false one.
                            if (Row.Row.ItemArray[TableIndexes.FavIcon] == System.DBNull.Value) return Resources.ToolTip_FavICon;
                            bool IsFavorite = (bool)Row.Row.ItemArray[TableIndexes.FavIcon];
                            // A favorite row gets a different resource text from a non-favorite or
                            // unset row.
                            if (IsFavorite) return Resources.ToolTip_FavICon_Rem;
                            return Resources.ToolTip_FavICon;

                        }
                    case TableIndexes.ShortFile: // Trial
                        {
                            DataRowView Row = (DataRowView)grid.Rows.IndexToDataSourceRow(cellContext.Position.Row);
                            // The full file is shown unchanged unless it equals the text of the
                            // order number. For example, file "5" with order 5 shows the
                            // TrialPointsSpent text instead.
                            string file = (string)Row.Row.ItemArray[TableIndexes.File];

                            // The order column must hold an int and the file column a string, or
                            // the casts throw.
                            if (file == ((int)Row.Row.ItemArray[TableIndexes.Order]).ToString())
                            {
                                file = Resources.TrialPointsSpent;
                            }

                            return file;
                        }
                    case TableIndexes.ErrorCode: // Код ошибки V....
                        {
                            // Every data row gets the same error-code text.
                            return Resources.ToolTip_ErrorCode;
                        }
                    case TableIndexes.FalseAlarm: 
                        {
                            DataRowView Row = (DataRowView)grid.Rows.IndexToDataSourceRow(cellContext.Position.Row);
                            // This method has no try/catch, so a non-bool flag throws an exception
                            // out of this method.
                            bool IsFalseAlarm = (bool)Row.Row.ItemArray[TableIndexes.FalseAlarm];
                            if (IsFalseAlarm) return Resources.ToolTip_FalseAlarm;
                            // A false flag falls through to the empty string.
                            break;
                        }
                    default: { break; }
                }
            }


            return String.Empty;
        }
    }

   /// <summary>
   /// Each instance serves one column, chosen by name. GetValue returns an empty string, so the
   /// cell draws only the image.
   /// </summary>
   class EVBENORImageModel : IImage, IValueModel
    {
        public EVBENORImageModel(string ColumnName)
        {
            this.ColumnName = ColumnName;
        }
        /// <summary>
        /// The name is compared with string equality against the DataColumnNames constants.
        /// </summary>
        string ColumnName = null;

        #region IImage Members

        public Image GetImage(CellContext cellContext)
        {
            try
            {
                DataGrid grid = (DataGrid)cellContext.Grid;
                int RowNumber = cellContext.Position.Row;
                DataRowView CurRow = (DataRowView)grid.Rows.IndexToDataSourceRow(RowNumber);
                Bitmap Img = null;
                // Header names are tested whatever the row is, so header cells get their image
                // even when CurRow is null.
                if (ColumnName == DataColumnNames.HeaderFavIcon)
                {
                    Img = Resources.favicon_header;
                }
                if (ColumnName == DataColumnNames.HeaderFalseAlarm)
                {
                    Img = Resources.Icon_FAlarm_add;
                }

                // The data-column icons below are set only for rows that map to data. Other rows
                // keep null.
                if (CurRow != null)
                {
                    if (ColumnName == DataColumnNames.ErrorListFavIcon)
                    {
                        // This reads by TableIndexes position, while the column is chosen by name.
                        object favIcon = CurRow.Row.ItemArray[TableIndexes.FavIcon];
                        if (favIcon != System.DBNull.Value)
                        {
                            bool IsFavoritte = (bool)favIcon;
                            // Both an unset flag and false show the empty icon.
                            if (IsFavoritte) Img = Resources.favicon_header;
                            else Img = Resources.favicon_empty;
                        }
                        else Img = Resources.favicon_empty;
                    }
                    if (ColumnName == DataColumnNames.ErrorListLevel)
                    {
                        // Unboxing needs the level to be a uint. Levels 1 to 3 get warning icons, and
                        // every other value, 0 included, gets the error icon.
                        uint ErrorLevel = (uint)CurRow.Row.ItemArray[TableIndexes.Level];
                        switch (ErrorLevel)
                        {
                            // For example, level 2 shows Icon_Warning_small_2 and level 7 shows
                            // Icon_Error_small.
                            case 1: Img = Resources.Icon_Warning_small_1; break;
                            case 2: Img = Resources.Icon_Warning_small_2; break;
                            case 3: Img = Resources.Icon_Warning_small_3; break;
                            default: { Img = Resources.Icon_Error_small; break; }
                        }
                    }
                    if (ColumnName == DataColumnNames.ErrorListFalseAlarm)
                    {
                        // The false-alarm flag must be a bool. Otherwise the cast throws and the catch
                        // returns no image. When the flag is false, no icon is drawn.
                        bool IsFalseAlarm = (bool)CurRow.Row.ItemArray[TableIndexes.FalseAlarm];
                        if (IsFalseAlarm) Img = Resources.Icon_FACheck;
                    }
                }

                return Img;
            }
            catch (Exception Exc)
            {
                // A failed cast or lookup is reported and the cell draws no image.
                Utility.ProcessInternalError(Exc);
                return null;
            }
        }
        #endregion

        #region IValueModel Members

        public object GetValue(CellContext cellContext)
        {
            return String.Empty;
        }

        public void SetValue(CellContext cellContext, object p_Value)
        {
        }

        #endregion
    }

    /// <summary>
    /// Paints the error list's tool strips with gradients instead of the default professional look.
    /// </summary>
    public class EVBENORToolStripRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripButton btn = e.Item as ToolStripButton;
            if ((btn != null) && (btn.Checked == true))
            {
                // The rectangle is one pixel smaller than the item so the outline fits inside it.
                // A 24x22 button gets a 23x21 rectangle, whose outline covers pixels 0 to 23
                // across and 0 to 21 down.
                Rectangle bounds = new Rectangle(new Point(0, 0), new Size(e.Item.Size.Width - 1,
                                                                    e.Item.Size.Height - 1));
                System.Drawing.Drawing2D.LinearGradientBrush brush = new
                System.Drawing.Drawing2D.LinearGradientBrush(bounds, Color.White, Color.LightBlue,
                                                    System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(brush, bounds);
                // The brush is created per paint, so it is disposed here. Pens.SkyBlue is a shared
                // system pen and is not disposed.
                brush.Dispose();
                e.Graphics.DrawRectangle(Pens.SkyBlue, bounds);
            }
            else base.OnRenderButtonBackground(e);

        }

        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripDropDownButton btn = e.Item as ToolStripDropDownButton;
            // Drop-down buttons are highlighted while the quick filter is on, whatever their own
            // state. This reads the static DynamicErrorList.Instance, so an instance must exist
            // whenever they are painted.
            if ((btn != null)&&(DynamicErrorList.Instance.QuickFilterEnabled == true ) )
            { 
                Rectangle bounds = new Rectangle(new Point(0, 0), new Size(e.Item.Size.Width - 1,
                                                                    e.Item.Size.Height - 1));
                System.Drawing.Drawing2D.LinearGradientBrush brush = new
                System.Drawing.Drawing2D.LinearGradientBrush(bounds, Color.White, Color.LightBlue,
                                                    System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(brush, bounds);
                brush.Dispose();
                e.Graphics.DrawRectangle(Pens.SkyBlue, bounds);
            }
            else base.OnRenderDropDownButtonBackground(e);

        }
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            ToolStrip toolstrip = e.ToolStrip;
            if (toolstrip != null)
            {
                // Only the tool strip with this exact name gets the gray gradient. The return
                // skips the base painting for it.
                if (toolstrip.Name == "EVBENORToolStrip")
                {
                    Rectangle bounds = new Rectangle(
                    new Point(0, 0), new Size(
                    toolstrip.Size.Width - 1, toolstrip.Size.Height - 1));
                    System.Drawing.Drawing2D.LinearGradientBrush brush =
                    new System.Drawing.Drawing2D.LinearGradientBrush(bounds,
                    Color.White, Color.LightGray,
                    System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    e.Graphics.FillRectangle(brush, bounds);
                    brush.Dispose();
                    return;
                }
            }
            base.OnRenderToolStripBackground(e);
        }
    }

    /// <summary>
    /// Shows a hand cursor over line cells of rows that can be expanded.
    /// </summary>
    public class ListboxLinkedCellMouseCursorController : SourceGrid.Cells.Controllers.MouseCursor
    {
        public ListboxLinkedCellMouseCursorController(Cursor cursor, bool applyOnMouseEnter)
            : base(cursor, applyOnMouseEnter)
        {

        }
        public override void OnMouseEnter(CellContext sender, EventArgs e)
        {
            DataRowView CurRow = (DataRowView)((DataGrid)sender.Grid).Rows.IndexToDataSourceRow(sender.Position.Row);
            // Rows that are not data leave the cursor unchanged.
            if (CurRow == null) return;

            int RowLine = (int)CurRow[DataColumnNames.ErrorListLine];
            string RowLine_ext = CurRow[DataColumnNames.ErrorListLineExtension] as string;
            
            if( !string.IsNullOrEmpty(RowLine_ext) )
            {
                // Cursor is set to Hand on each entry, so the cursor passed to the constructor
                // does not matter for these rows.
                Cursor = Cursors.Hand;
                ApplyCursor(sender, e);
            }

        }


        public override void OnMouseLeave(CellContext sender, EventArgs e)
        {
            // The cursor is reset on every leave, whether or not entry changed it.
            ResetCursor(sender, e);
        }

    }

    
}
