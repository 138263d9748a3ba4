// Stand-in for SourceGrid, the third-party grid control library the error list of the Visual
// Studio package is built on. SourceGrid is not served by NuGet, so this small library supplies
// only the types and members the package calls (BelraVex.ObmeRix NewGridViewDataModel.cs, DynamicSearchWindow.cs,
// ProcessingEngine.cs, DynamicErrorList.cs), written from those callers on top of WinForms'
// DataGridView:
//  - SourceGrid.DataGrid shows a System.Data.DataView. Grid row 0 is the header row and data rows
//    start at index 1, so grid row i shows the DataView row i - 1 and Rows.Count is the number of
//    data rows + 1. The grid follows the DataView's ListChanged events.
//  - Every column has a data cell and a header cell. A cell carries models that the grid asks when
//    the cell paints (value, image) or when the mouse rests on it (tooltip), and controllers that
//    hear the mouse (enter, leave, click, double click).
//  - Selection is by whole rows: SelectRow, ResetSelection, FocusRow, SelectedDataRows.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid
{
    /// <summary>
    /// A cell position in grid coordinates: row 0 is the header row.
    /// </summary>
    public struct Position
    {
        private readonly int m_Row;
        private readonly int m_Column;

        public static readonly Position Empty = new Position(-1, -1);

        public Position(int row, int column)
        {
            m_Row = row;
            m_Column = column;
        }

        public int Row { get { return m_Row; } }

        public int Column { get { return m_Column; } }

        public bool IsEmpty()
        {
            return m_Row < 0 || m_Column < 0;
        }
    }

    /// <summary>
    /// What a model or controller is told about the cell it serves: the grid, the position and the
    /// cell object (the column's data cell or header cell).
    /// </summary>
    public struct CellContext
    {
        private readonly DataGrid m_Grid;
        private readonly Position m_Position;
        private readonly Cells.Cell m_Cell;

        public CellContext(DataGrid grid, Position position, Cells.Cell cell)
        {
            m_Grid = grid;
            m_Position = position;
            m_Cell = cell;
        }

        public DataGrid Grid { get { return m_Grid; } }

        public Position Position { get { return m_Position; } }

        public Cells.Cell Cell { get { return m_Cell; } }
    }

    /// <summary>
    /// One column of a DataGrid: the DataView column it shows (PropertyName), its header caption, the
    /// cell used for every data row and the cell used for the header row.
    /// </summary>
    public class DataGridColumn
    {
        internal readonly DataGridViewTextBoxColumn ViewColumn;

        internal DataGridColumn(string propertyName, string caption, Cells.Cell dataCell)
        {
            PropertyName = propertyName;
            DataCell = dataCell ?? new Cells.Cell();
            HeaderCell = new Cells.Cell();
            ViewColumn = new DataGridViewTextBoxColumn();
            ViewColumn.HeaderText = caption ?? string.Empty;
            ViewColumn.Name = string.IsNullOrEmpty(propertyName) ? "Column" : propertyName;
            ViewColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
            ViewColumn.ReadOnly = true;
        }

        /// <summary>Name of the DataView column whose value the data cells show when they have no value model.</summary>
        public string PropertyName { get; private set; }

        public Cells.Cell DataCell { get; private set; }

        public Cells.Cell HeaderCell { get; private set; }

        public int Width
        {
            get { return ViewColumn.Width; }
            set { ViewColumn.Width = Math.Max(ViewColumn.MinimumWidth, value); }
        }

        public bool Visible
        {
            get { return ViewColumn.Visible; }
            set { ViewColumn.Visible = value; }
        }

        /// <summary>Raised when the user (or code) changes the width of the column.</summary>
        public event EventHandler WidthChanged;

        internal void RaiseWidthChanged()
        {
            EventHandler handler = WidthChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The columns of a DataGrid, in display order.
    /// </summary>
    public class DataGridColumns
    {
        private readonly DataGrid m_Grid;
        private readonly List<DataGridColumn> m_Columns = new List<DataGridColumn>();

        internal DataGridColumns(DataGrid grid)
        {
            m_Grid = grid;
        }

        public int Count { get { return m_Columns.Count; } }

        public DataGridColumn this[int index] { get { return m_Columns[index]; } }

        /// <summary>
        /// Adds a column that shows the DataView column <paramref name="propertyName"/>, with
        /// <paramref name="dataCell"/> serving every data row.
        /// </summary>
        public DataGridColumn Add(string propertyName, string caption, Cells.Cell dataCell)
        {
            DataGridColumn column = new DataGridColumn(propertyName, caption, dataCell);
            m_Columns.Add(column);
            m_Grid.AddViewColumn(column);
            return column;
        }
    }

    /// <summary>
    /// The rows of a DataGrid. Row 0 is the header; row i (i &gt;= 1) shows the DataView row i - 1.
    /// </summary>
    public class DataGridRows
    {
        private readonly DataGrid m_Grid;
        private Dictionary<DataRow, int> m_IndexCache;

        internal DataGridRows(DataGrid grid)
        {
            m_Grid = grid;
        }

        /// <summary>Header row + data rows, so a grid with no data has a count of 1.</summary>
        public int Count
        {
            get
            {
                DataView view = m_Grid.DataView;
                return view == null ? 1 : view.Count + 1;
            }
        }

        /// <summary>
        /// Index (0-based) in the DataView of a DataRowView or DataRow, or -1 when the row is not
        /// in the view. The grid row showing it is that index + 1.
        /// </summary>
        public int DataSourceRowToIndex(object dataSourceRow)
        {
            DataView view = m_Grid.DataView;
            if (view == null || dataSourceRow == null)
                return -1;

            DataRow row = dataSourceRow as DataRow;
            DataRowView rowView = dataSourceRow as DataRowView;
            if (rowView != null)
                row = rowView.Row;
            if (row == null)
                return -1;

            if (m_IndexCache == null)
            {
                Dictionary<DataRow, int> cache = new Dictionary<DataRow, int>(view.Count);
                for (int i = 0; i < view.Count; i++)
                    cache[view[i].Row] = i;
                m_IndexCache = cache;
            }

            int index;
            return m_IndexCache.TryGetValue(row, out index) ? index : -1;
        }

        /// <summary>
        /// The DataRowView shown by grid row <paramref name="gridRow"/>, or null for the header row
        /// and for rows with no data behind them.
        /// </summary>
        public object IndexToDataSourceRow(int gridRow)
        {
            DataView view = m_Grid.DataView;
            if (view == null || gridRow < 1 || gridRow > view.Count)
                return null;
            return view[gridRow - 1];
        }

        internal void InvalidateIndexCache()
        {
            m_IndexCache = null;
        }
    }

    /// <summary>
    /// Whole-row selection of a DataGrid, in grid row numbers (data rows start at 1).
    /// </summary>
    public class RowSelection
    {
        private readonly DataGrid m_Grid;

        internal RowSelection(DataGrid grid)
        {
            m_Grid = grid;
        }

        public void SelectRow(int gridRow, bool select)
        {
            DataGridView view = m_Grid.View;
            m_Grid.SyncRows();
            int row = gridRow - 1;
            if (row < 0 || row >= view.RowCount)
                return;
            view.Rows[row].Selected = select;
        }

        /// <summary>
        /// Unselects every row. With <paramref name="maintainFocus"/> false the focused row is
        /// dropped as well.
        /// </summary>
        public void ResetSelection(bool maintainFocus)
        {
            DataGridView view = m_Grid.View;
            view.ClearSelection();
            if (!maintainFocus && view.CurrentCell != null)
            {
                try
                {
                    view.CurrentCell = null;
                }
                catch (InvalidOperationException)
                {
                    // The current cell cannot always be dropped (e.g. while it is being
                    // painted); the selection is empty anyway.
                }
            }
        }

        /// <summary>
        /// Makes <paramref name="gridRow"/> the focused row and scrolls it into view.
        /// </summary>
        public void FocusRow(int gridRow)
        {
            DataGridView view = m_Grid.View;
            m_Grid.SyncRows();
            int row = gridRow - 1;
            if (row < 0 || row >= view.RowCount)
                return;

            int column = m_Grid.FirstVisibleColumnIndex();
            if (column < 0)
                return;

            view.CurrentCell = view.Rows[row].Cells[column];
            if (!view.Rows[row].Displayed)
            {
                try
                {
                    view.FirstDisplayedScrollingRowIndex = row;
                }
                catch (InvalidOperationException)
                {
                    // No room to scroll (the grid has no height yet).
                }
            }
        }

        /// <summary>The focused cell in grid coordinates, or Position.Empty.</summary>
        public Position ActivePosition
        {
            get
            {
                DataGridViewCell cell = m_Grid.View.CurrentCell;
                if (cell == null || cell.RowIndex < 0)
                    return Position.Empty;
                return new Position(cell.RowIndex + 1, cell.ColumnIndex);
            }
        }
    }

    /// <summary>
    /// A grid bound to a DataView (see the file header for the row convention).
    /// </summary>
    public class DataGrid : UserControl
    {
        /// <summary>DataGridView with double buffering switched on.</summary>
        private class GridView : DataGridView
        {
            public GridView()
            {
                DoubleBuffered = true;
            }

            /// <summary>
            /// Mono's grid selects the row under any mouse button alone; a right click inside the
            /// selection keeps it, so that the context menu acts on all its rows.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                HitTestInfo hit = HitTest(e.X, e.Y);
                if (e.Button == MouseButtons.Right && hit.RowIndex >= 0 && Rows[hit.RowIndex].Selected)
                    return;
                base.OnMouseDown(e);
            }
        }

        private readonly GridView m_View;
        private readonly DataGridColumns m_Columns;
        private readonly DataGridRows m_Rows;
        private readonly RowSelection m_Selection;
        private readonly ToolTip m_ToolTip;
        private object m_DataSource;
        private DataView m_DataView;
        private volatile bool m_SyncPending;
        private string m_SortProperty;
        private bool m_SortDescending;

        public DataGrid()
        {
            m_Columns = new DataGridColumns(this);
            m_Rows = new DataGridRows(this);
            m_Selection = new RowSelection(this);
            m_ToolTip = new ToolTip();
            m_ToolTip.ShowAlways = true;

            m_View = new GridView();
            m_View.Dock = DockStyle.Fill;
            m_View.VirtualMode = true;
            m_View.ReadOnly = true;
            m_View.AutoGenerateColumns = false;
            m_View.AllowUserToAddRows = false;
            m_View.AllowUserToDeleteRows = false;
            m_View.AllowUserToResizeRows = false;
            m_View.AllowUserToOrderColumns = false;
            m_View.RowHeadersVisible = false;
            m_View.MultiSelect = true;
            m_View.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_View.EditMode = DataGridViewEditMode.EditProgrammatically;
            m_View.ShowCellToolTips = false;
            m_View.BorderStyle = BorderStyle.None;
            m_View.BackgroundColor = SystemColors.Window;
            m_View.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            m_View.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            m_View.RowTemplate.Height = 20;
            m_View.StandardTab = true;

            m_View.CellValueNeeded += View_CellValueNeeded;
            m_View.CellPainting += View_CellPainting;
            m_View.CellMouseEnter += View_CellMouseEnter;
            m_View.CellMouseLeave += View_CellMouseLeave;
            m_View.CellMouseDown += View_CellMouseDown;
            m_View.CellClick += View_CellClick;
            m_View.CellDoubleClick += View_CellDoubleClick;
            m_View.ColumnHeaderMouseClick += View_ColumnHeaderMouseClick;
            m_View.ColumnWidthChanged += View_ColumnWidthChanged;

            Controls.Add(m_View);
        }

        internal DataGridView View { get { return m_View; } }

        internal DataView DataView { get { return m_DataView; } }

        public DataGridColumns Columns { get { return m_Columns; } }

        public DataGridRows Rows { get { return m_Rows; } }

        public RowSelection Selection { get { return m_Selection; } }

        /// <summary>
        /// The shown data: a DataView (a DataTable stands for its DefaultView), or null for an empty
        /// grid.
        /// </summary>
        public object DataSource
        {
            get { return m_DataSource; }
            set
            {
                DataView newView = value as DataView;
                DataTable table = value as DataTable;
                if (newView == null && table != null)
                    newView = table.DefaultView;
                if (value != null && newView == null)
                    throw new ArgumentException("SourceGrid.DataGrid shows a DataView or a DataTable.", "value");

                if (m_DataView != null)
                    m_DataView.ListChanged -= DataView_ListChanged;

                m_DataSource = value;
                m_DataView = newView;
                m_SortProperty = null;
                foreach (DataGridViewColumn column in m_View.Columns)
                    column.HeaderCell.SortGlyphDirection = SortOrder.None;

                if (m_DataView != null)
                    m_DataView.ListChanged += DataView_ListChanged;

                m_Rows.InvalidateIndexCache();
                m_View.ClearSelection();
                if (m_View.InvokeRequired)
                    m_View.BeginInvoke((MethodInvoker)SyncRows);
                else
                    SyncRows();
            }
        }

        /// <summary>
        /// The DataRowViews of the selected data rows, in grid order.
        /// </summary>
        public object[] SelectedDataRows
        {
            get
            {
                List<int> indexes = new List<int>();
                foreach (DataGridViewRow row in m_View.SelectedRows)
                    indexes.Add(row.Index);
                indexes.Sort();

                List<object> rows = new List<object>(indexes.Count);
                foreach (int index in indexes)
                {
                    object dataRow = m_Rows.IndexToDataSourceRow(index + 1);
                    if (dataRow != null)
                        rows.Add(dataRow);
                }
                return rows.ToArray();
            }
        }

        /// <summary>The cursor shown over the cells; null restores the default one.</summary>
        internal void SetCellCursor(Cursor cursor)
        {
            m_View.Cursor = cursor ?? Cursors.Default;
        }

        internal void AddViewColumn(DataGridColumn column)
        {
            m_View.Columns.Add(column.ViewColumn);
        }

        internal int FirstVisibleColumnIndex()
        {
            // Mono's Columns.GetFirstColumn does not report visible columns, so they are searched
            // in display order here.
            int first = -1;
            foreach (DataGridViewColumn column in m_View.Columns)
            {
                if (column.Visible && (first < 0 || column.DisplayIndex < m_View.Columns[first].DisplayIndex))
                    first = column.Index;
            }
            return first;
        }

        /// <summary>
        /// Brings the DataGridView's row count in line with the DataView and repaints it.
        /// </summary>
        internal void SyncRows()
        {
            if (m_View.InvokeRequired)
            {
                // Only the UI thread may touch the DataGridView.
                return;
            }
            m_SyncPending = false;
            int count = m_DataView == null ? 0 : m_DataView.Count;
            if (m_View.RowCount != count)
            {
                int current = m_View.CurrentCell == null ? -1 : m_View.CurrentCell.RowIndex;
                if (current >= count)
                {
                    try
                    {
                        m_View.CurrentCell = null;
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
                m_View.RowCount = count;
            }
            m_View.Invalidate();
        }

        private void DataView_ListChanged(object sender, ListChangedEventArgs e)
        {
            m_Rows.InvalidateIndexCache();

            // Batches of changes are followed with one update of the DataGridView.
            if (m_View.IsHandleCreated && !IsDisposed)
            {
                if (!m_SyncPending)
                {
                    m_SyncPending = true;
                    m_View.BeginInvoke((MethodInvoker)SyncRows);
                }
            }
            else if (!m_View.InvokeRequired)
            {
                SyncRows();
            }
        }

        private bool IsDataRow(int viewRow)
        {
            return m_DataView != null && viewRow >= 0 && viewRow < m_DataView.Count;
        }

        private Cells.Cell CellAt(int viewRow, int column)
        {
            if (column < 0 || column >= m_Columns.Count)
                return null;
            return viewRow < 0 ? m_Columns[column].HeaderCell : m_Columns[column].DataCell;
        }

        private CellContext ContextAt(int viewRow, int column)
        {
            return new CellContext(this, new Position(viewRow + 1, column), CellAt(viewRow, column));
        }

        /// <summary>
        /// The value a data cell shows: from its value model, else the DataView column named by the
        /// column's PropertyName.
        /// </summary>
        private object GetCellValue(int viewRow, int column)
        {
            DataGridColumn gridColumn = m_Columns[column];
            CellContext context = ContextAt(viewRow, column);
            Cells.Models.IValueModel valueModel = gridColumn.DataCell.Model.ValueModel;
            if (valueModel != null)
                return valueModel.GetValue(context);

            DataRowView row = m_Rows.IndexToDataSourceRow(viewRow + 1) as DataRowView;
            if (row == null || string.IsNullOrEmpty(gridColumn.PropertyName))
                return null;
            object value = row[gridColumn.PropertyName];
            return value == DBNull.Value ? null : value;
        }

        private void View_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (!IsDataRow(e.RowIndex) || e.ColumnIndex < 0 || e.ColumnIndex >= m_Columns.Count)
            {
                e.Value = null;
                return;
            }
            e.Value = GetCellValue(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Cells with an image model are painted here: background and borders by the DataGridView,
        /// then the image (centred when the cell has no text, else left of the text).
        /// </summary>
        private void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.ColumnIndex >= m_Columns.Count)
                return;
            if (e.RowIndex >= 0 && !IsDataRow(e.RowIndex))
                return;

            Cells.Cell cell = CellAt(e.RowIndex, e.ColumnIndex);
            Cells.Models.IImage imageModel = cell == null ? null : cell.Model.ImageModel;
            if (imageModel == null)
                return;

            Image image = imageModel.GetImage(ContextAt(e.RowIndex, e.ColumnIndex));
            if (image == null)
                return;

            e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);

            Rectangle bounds = e.CellBounds;
            string text = e.FormattedValue as string;
            int height = Math.Min(image.Height, bounds.Height - 2);
            int width = image.Height == 0 ? 0 : image.Width * height / image.Height;
            int top = bounds.Top + (bounds.Height - height) / 2;
            if (string.IsNullOrEmpty(text))
            {
                e.Graphics.DrawImage(image, new Rectangle(bounds.Left + (bounds.Width - width) / 2, top, width, height));
            }
            else
            {
                e.Graphics.DrawImage(image, new Rectangle(bounds.Left + 2, top, width, height));
                bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
                Color color = selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor;
                Rectangle textBounds = new Rectangle(bounds.Left + width + 4, bounds.Top,
                    Math.Max(0, bounds.Width - width - 6), bounds.Height);
                TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, textBounds, color,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
            e.Handled = true;
        }

        private void View_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.ColumnIndex >= m_Columns.Count)
                return;
            if (e.RowIndex >= 0 && !IsDataRow(e.RowIndex))
                return;

            Cells.Cell cell = CellAt(e.RowIndex, e.ColumnIndex);
            CellContext context = ContextAt(e.RowIndex, e.ColumnIndex);

            string toolTip = null;
            Cells.Models.IToolTipText toolTipModel = cell.Model.ToolTipModel;
            if (toolTipModel != null)
                toolTip = toolTipModel.GetToolTipText(context);
            m_ToolTip.SetToolTip(m_View, string.IsNullOrEmpty(toolTip) ? null : toolTip);

            cell.Controller.OnMouseEnter(context, e);
        }

        private void View_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.ColumnIndex >= m_Columns.Count)
                return;
            m_ToolTip.SetToolTip(m_View, null);
            CellAt(e.RowIndex, e.ColumnIndex).Controller.OnMouseLeave(ContextAt(e.RowIndex, e.ColumnIndex), e);
        }

        /// <summary>
        /// A right click on a row that is not selected selects that row alone, so a context menu
        /// always acts on the rows under the mouse.
        /// </summary>
        private void View_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || !IsDataRow(e.RowIndex))
                return;
            if (!m_View.Rows[e.RowIndex].Selected)
            {
                m_Selection.ResetSelection(true);
                m_Selection.FocusRow(e.RowIndex + 1);
                m_Selection.SelectRow(e.RowIndex + 1, true);
            }
        }

        private void View_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.ColumnIndex >= m_Columns.Count)
                return;
            if (e.RowIndex >= 0 && !IsDataRow(e.RowIndex))
                return;
            CellAt(e.RowIndex, e.ColumnIndex).Controller.OnClick(ContextAt(e.RowIndex, e.ColumnIndex), e);
        }

        private void View_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.ColumnIndex >= m_Columns.Count)
                return;
            if (e.RowIndex >= 0 && !IsDataRow(e.RowIndex))
                return;
            CellAt(e.RowIndex, e.ColumnIndex).Controller.OnDoubleClick(ContextAt(e.RowIndex, e.ColumnIndex), e);
        }

        /// <summary>
        /// A left click on a header sorts the DataView by that column; a second click on
        /// the same header reverses the order.
        /// </summary>
        private void View_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || m_DataView == null)
                return;
            if (e.ColumnIndex < 0 || e.ColumnIndex >= m_Columns.Count)
                return;
            DataGridColumn column = m_Columns[e.ColumnIndex];
            if (string.IsNullOrEmpty(column.PropertyName) ||
                !m_DataView.Table.Columns.Contains(column.PropertyName))
                return;

            m_SortDescending = column.PropertyName == m_SortProperty && !m_SortDescending;
            m_SortProperty = column.PropertyName;
            m_DataView.Sort = "[" + column.PropertyName + "]" + (m_SortDescending ? " DESC" : " ASC");

            foreach (DataGridViewColumn viewColumn in m_View.Columns)
                viewColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
            column.ViewColumn.HeaderCell.SortGlyphDirection =
                m_SortDescending ? SortOrder.Descending : SortOrder.Ascending;
        }

        private void View_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            int index = e.Column.Index;
            if (index >= 0 && index < m_Columns.Count)
                m_Columns[index].RaiseWidthChanged();
        }

        /// <summary>
        /// The grid's context menu is shown by the inner DataGridView.
        /// </summary>
        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            m_View.ContextMenuStrip = ContextMenuStrip;
            base.OnContextMenuStripChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_DataView != null)
                    m_DataView.ListChanged -= DataView_ListChanged;
                m_ToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

namespace SourceGrid.Cells
{
    /// <summary>
    /// The models and controllers that serve a cell (a column's data cell or header cell).
    /// </summary>
    public class Cell
    {
        private readonly Models.ModelContainer m_Model = new Models.ModelContainer();
        private readonly Controllers.ControllerContainer m_Controller = new Controllers.ControllerContainer();

        public Models.ModelContainer Model { get { return m_Model; } }

        public Controllers.ControllerContainer Controller { get { return m_Controller; } }
    }
}

namespace SourceGrid.Cells.Models
{
    /// <summary>Marker of every cell model.</summary>
    public interface IModel
    {
    }

    /// <summary>Supplies (and takes) the value a cell shows.</summary>
    public interface IValueModel : IModel
    {
        object GetValue(CellContext cellContext);

        void SetValue(CellContext cellContext, object p_Value);
    }

    /// <summary>Supplies the image a cell shows; null for none.</summary>
    public interface IImage : IModel
    {
        Image GetImage(CellContext cellContext);
    }

    /// <summary>Supplies the tooltip of a cell; null or empty for none.</summary>
    public interface IToolTipText : IModel
    {
        string GetToolTipText(CellContext cellContext);
    }

    /// <summary>
    /// The models of a cell. One object may serve several roles (e.g. value and image).
    /// </summary>
    public class ModelContainer
    {
        private readonly List<IModel> m_Models = new List<IModel>();

        public void AddModel(IModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            if (!m_Models.Contains(model))
                m_Models.Add(model);
        }

        public IValueModel ValueModel { get { return Find<IValueModel>(); } }

        public IImage ImageModel { get { return Find<IImage>(); } }

        public IToolTipText ToolTipModel { get { return Find<IToolTipText>(); } }

        private T Find<T>() where T : class, IModel
        {
            // The model added last wins, so a later model can override an earlier one.
            for (int i = m_Models.Count - 1; i >= 0; i--)
            {
                T model = m_Models[i] as T;
                if (model != null)
                    return model;
            }
            return null;
        }
    }
}

namespace SourceGrid.Cells.Controllers
{
    /// <summary>Hears the mouse over a cell.</summary>
    public interface IController
    {
        void OnMouseEnter(CellContext sender, EventArgs e);

        void OnMouseLeave(CellContext sender, EventArgs e);

        void OnClick(CellContext sender, EventArgs e);

        void OnDoubleClick(CellContext sender, EventArgs e);
    }

    /// <summary>
    /// Base of the controllers: every event is ignored unless a derived controller overrides it.
    /// </summary>
    public class ControllerBase : IController
    {
        public virtual void OnMouseEnter(CellContext sender, EventArgs e)
        {
            // Ignored by default; derived controllers override what they handle.
        }

        public virtual void OnMouseLeave(CellContext sender, EventArgs e)
        {
            // Ignored by default; derived controllers override what they handle.
        }

        public virtual void OnClick(CellContext sender, EventArgs e)
        {
            // Ignored by default; derived controllers override what they handle.
        }

        public virtual void OnDoubleClick(CellContext sender, EventArgs e)
        {
            // Ignored by default; derived controllers override what they handle.
        }
    }

    /// <summary>
    /// Shows <see cref="Cursor"/> over the cell: on mouse enter when ApplyOnMouseEnter is set, or
    /// whenever a derived controller calls ApplyCursor. Leaving the cell restores the default.
    /// </summary>
    public class MouseCursor : ControllerBase
    {
        public MouseCursor(Cursor cursor, bool applyOnMouseEnter)
        {
            Cursor = cursor;
            ApplyOnMouseEnter = applyOnMouseEnter;
        }

        public Cursor Cursor { get; set; }

        public bool ApplyOnMouseEnter { get; set; }

        public override void OnMouseEnter(CellContext sender, EventArgs e)
        {
            if (ApplyOnMouseEnter)
                ApplyCursor(sender, e);
        }

        public override void OnMouseLeave(CellContext sender, EventArgs e)
        {
            ResetCursor(sender, e);
        }

        public void ApplyCursor(CellContext sender, EventArgs e)
        {
            if (sender.Grid != null)
                sender.Grid.SetCellCursor(Cursor);
        }

        public void ResetCursor(CellContext sender, EventArgs e)
        {
            if (sender.Grid != null)
                sender.Grid.SetCellCursor(null);
        }
    }

    /// <summary>
    /// The controllers of a cell; each mouse event goes to all of them in the order they were
    /// added.
    /// </summary>
    public class ControllerContainer
    {
        private readonly List<IController> m_Controllers = new List<IController>();

        public void AddController(IController controller)
        {
            if (controller == null)
                throw new ArgumentNullException("controller");
            if (!m_Controllers.Contains(controller))
                m_Controllers.Add(controller);
        }

        internal void OnMouseEnter(CellContext sender, EventArgs e)
        {
            foreach (IController controller in m_Controllers.ToArray())
                controller.OnMouseEnter(sender, e);
        }

        internal void OnMouseLeave(CellContext sender, EventArgs e)
        {
            foreach (IController controller in m_Controllers.ToArray())
                controller.OnMouseLeave(sender, e);
        }

        internal void OnClick(CellContext sender, EventArgs e)
        {
            foreach (IController controller in m_Controllers.ToArray())
                controller.OnClick(sender, e);
        }

        internal void OnDoubleClick(CellContext sender, EventArgs e)
        {
            foreach (IController controller in m_Controllers.ToArray())
                controller.OnDoubleClick(sender, e);
        }
    }
}

// The RAD Studio plug-in (BelraVex.ObmeRix.BDS PVSBDSWizard.cs) imports this namespace but uses none of its types;
// a namespace exists in an assembly only through a type in it.
namespace SourceGrid.Cells.Editors
{
    internal static class NamespaceMarker
    {
    }
}
