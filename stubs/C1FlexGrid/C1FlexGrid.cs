// Stand-in for the ComponentOne FlexGrid control (C1.Win.C1FlexGrid), not the original library.
// A small self-drawn, read-only grid bound to a DataTable: fixed header row 0 (column names),
// fixed empty column 0, data from row 1 / column 1; row selection by click; SaveExcel via NPOI.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;

namespace C1.Win.C1FlexGrid
{
    public enum AllowDraggingEnum { None, Columns, Rows, Both }
    public enum AllowSortingEnum { None, Free }
    public enum SelectionModeEnum { Default, Cell, CellRange, Row, RowRange, ListBox }
    public enum TextAlignEnum { GeneralCenter, LeftCenter, CenterCenter, RightCenter }
    [Flags] public enum EditFlags { None = 0 }
    [Flags] public enum FileFlags { None = 0, IncludeFixedCells = 1 }

    public class CellStyleCollection
    {
        public CellStyleCollection(string styles) { Definition = styles; }
        public string Definition { get; private set; }
    }

    public class CellStyle
    {
        private readonly C1FlexGrid grid;
        private TextAlignEnum textAlign;
        internal CellStyle(C1FlexGrid grid) { this.grid = grid; }
        public TextAlignEnum TextAlign { get { return textAlign; } set { textAlign = value; grid.Changed(); } }
    }

    public class Column
    {
        private readonly C1FlexGrid grid;
        private int width;
        internal Column(C1FlexGrid grid, int width) { this.grid = grid; this.width = width; Style = new CellStyle(grid); }
        public int Width { get { return width; } set { width = Math.Max(0, value); grid.Changed(); } }
        public CellStyle Style { get; private set; }
    }

    public class Row
    {
        private readonly C1FlexGrid grid;
        private int height;
        private bool selected;
        internal Row(C1FlexGrid grid, int height) { this.grid = grid; this.height = height; }
        public int Height { get { return height; } set { height = Math.Max(0, value); grid.Changed(); } }
        public bool Selected { get { return selected; } set { selected = value; grid.Changed(); } }
    }

    public class ColumnCollection
    {
        private readonly C1FlexGrid grid;
        internal ColumnCollection(C1FlexGrid grid) { this.grid = grid; }
        public int Count { get { return grid.Sync().cols.Count; } }
        public Column this[int index] { get { return grid.Sync().cols[index]; } }
    }

    public class RowCollection
    {
        private readonly C1FlexGrid grid;
        internal RowCollection(C1FlexGrid grid) { this.grid = grid; }
        public int Count { get { return grid.Sync().rows.Count; } }
        public Row this[int index] { get { return grid.Sync().rows[index]; } }
    }

    public struct CellRange
    {
        public int r1;
    }

    public class C1FlexGrid : ScrollableControl, ISupportInitialize
    {
        private const int DefaultColWidth = 75, FixedColWidth = 13;
        internal readonly List<Row> rows = new List<Row>();
        internal readonly List<Column> cols = new List<Column>();
        private DataTable table;

        public C1FlexGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            AutoScroll = true;
            BackColor = SystemColors.Window;
            Rows = new RowCollection(this);
            Cols = new ColumnCollection(this);
        }

        public AllowDraggingEnum AllowDragging { get; set; }
        /// <summary>
        /// AllowEditing is stored but never read, so in this stub cells cannot be edited in place,
        /// unlike C1FlexGrid, which lets users edit cells when it is true.
        /// </summary>
        public bool AllowEditing { get; set; }
        /// <summary>
        /// AllowSorting, AllowDragging, ColumnInfo, EditOptions and Styles are only stored here:
        /// header clicks never sort and columns cannot be dragged, unlike in C1FlexGrid.
        /// </summary>
        public AllowSortingEnum AllowSorting { get; set; }
        public string ColumnInfo { get; set; }
        public EditFlags EditOptions { get; set; }
        public SelectionModeEnum SelectionMode { get; set; }
        public CellStyleCollection Styles { get; set; }
        public RowCollection Rows { get; private set; }
        public ColumnCollection Cols { get; private set; }

        public void BeginInit() { }
        public void EndInit() { Changed(); }

        public object DataSource
        {
            get { return table; }
            set
            {
                if (table != null) { table.RowChanged -= TableChanged; table.RowDeleted -= TableChanged; table.TableCleared -= TableCleared; }
                table = value as DataTable;
                // Only a DataTable is accepted and any other source throws, whereas C1FlexGrid
                // also binds to a DataView, a BindingSource and other lists.
                if (value != null && table == null) throw new ArgumentException("DataSource must be a DataTable.");
                if (table != null) { table.RowChanged += TableChanged; table.RowDeleted += TableChanged; table.TableCleared += TableCleared; }
                rows.Clear();
                cols.Clear();
                Changed();
            }
        }

        private void TableChanged(object sender, DataRowChangeEventArgs e) { Changed(); }
        private void TableCleared(object sender, DataTableClearEventArgs e) { Changed(); }

        // Keeps one Row per table row plus the header, one Column per table column plus column 0.
        internal C1FlexGrid Sync()
        {
            int n = (table == null ? 0 : table.Rows.Count) + 1, m = (table == null ? 0 : table.Columns.Count) + 1;
            int h = Font.Height + 6;
            while (rows.Count < n) rows.Add(new Row(this, h));
            if (rows.Count > n) rows.RemoveRange(n, rows.Count - n);
            while (cols.Count < m) cols.Add(new Column(this, cols.Count == 0 ? FixedColWidth : DefaultColWidth));
            if (cols.Count > m) cols.RemoveRange(m, cols.Count - m);
            return this;
        }

        internal void Changed()
        {
            Sync();
            int w = 0, h = 0;
            foreach (var c in cols) w += c.Width;
            foreach (var r in rows) h += r.Height;
            AutoScrollMinSize = new Size(w, h);
            Invalidate();
        }

        public object this[int row, int col]
        {
            get
            {
                if (row < 0 || col < 0 || row >= Rows.Count || col >= Cols.Count) throw new IndexOutOfRangeException();
                if (col == 0) return null;
                if (row == 0) return table.Columns[col - 1].ColumnName;
                object v = table.Rows[row - 1][col - 1];
                return v == DBNull.Value ? null : v;
            }
            set
            {
                // Writing to fixed row 0 or column 0 throws in this stub, while C1FlexGrid allows
                // setting fixed cells such as header captions.
                if (row < 1 || col < 1 || row >= Rows.Count || col >= Cols.Count) throw new IndexOutOfRangeException();
                table.Rows[row - 1][col - 1] = value ?? DBNull.Value;
                Invalidate();
            }
        }

        public CellRange Selection
        {
            get
            {
                Sync();
                for (int i = 1; i < rows.Count; i++)
                    if (rows[i].Selected) return new CellRange { r1 = i };
                // Selection comes from the first selected row, falling back to row 1, or to -1 for
                // an empty table; C1FlexGrid instead reports the range at its cursor cell.
                return new CellRange { r1 = rows.Count > 1 ? 1 : -1 };
            }
        }

        public void AutoSizeCols()
        {
            Sync();
            using (var g = CreateGraphics())
                for (int c = 1; c < cols.Count; c++)
                {
                    float w = 0;
                    for (int r = 0; r < rows.Count; r++)
                        w = Math.Max(w, g.MeasureString(CellText(r, c), Font).Width);
                    cols[c].Width = (int)Math.Ceiling(w) + 8;
                }
        }

        public void ShowCell(int row, int col)
        {
            Sync();
            int x = 0, y = 0;
            for (int c = 0; c < col && c < cols.Count; c++) x += cols[c].Width;
            for (int r = 1; r < row && r < rows.Count; r++) y += rows[r].Height;
            var pos = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
            int viewH = ClientSize.Height - rows[0].Height;
            if (y < pos.Y) pos.Y = y;
            else if (row < rows.Count && y + rows[row].Height > pos.Y + viewH) pos.Y = y + rows[row].Height - viewH;
            if (x < pos.X) pos.X = x;
            else if (col < cols.Count && x + cols[col].Width > pos.X + ClientSize.Width) pos.X = x + cols[col].Width - ClientSize.Width;
            AutoScrollPosition = pos;
            Invalidate();
        }

        private string CellText(int row, int col)
        {
            object v = this[row, col];
            return v == null ? "" : Convert.ToString(v);
        }

        protected override void OnScroll(ScrollEventArgs se) { base.OnScroll(se); Invalidate(); }
        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            Sync();
            var g = e.Graphics;
            int ox = AutoScrollPosition.X, headerH = rows[0].Height;
            int y = headerH + AutoScrollPosition.Y;
            for (int r = 1; r < rows.Count && y < ClientSize.Height; y += rows[r].Height, r++)
                if (y + rows[r].Height > headerH) PaintRow(g, r, ox, y);
            PaintRow(g, 0, ox, 0);
            base.OnPaint(e);
        }

        private void PaintRow(Graphics g, int r, int x, int y)
        {
            int h = rows[r].Height;
            for (int c = 0; c < cols.Count; x += cols[c].Width, c++)
            {
                var rect = new Rectangle(x, y, cols[c].Width, h);
                if (rect.Right < 0 || rect.Width == 0 || h == 0) continue;
                bool fixedCell = r == 0 || c == 0, sel = !fixedCell && rows[r].Selected;
                Color back = fixedCell ? SystemColors.Control : sel ? SystemColors.Highlight : BackColor;
                using (var b = new SolidBrush(back)) g.FillRectangle(b, rect);
                g.DrawRectangle(fixedCell ? SystemPens.ControlDark : Pens.LightGray, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                if (c == 0) continue;
                var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
                TextAlignEnum align = cols[c].Style.TextAlign;
                if (align == TextAlignEnum.CenterCenter) flags |= TextFormatFlags.HorizontalCenter;
                else if (align == TextAlignEnum.RightCenter || (align == TextAlignEnum.GeneralCenter && r > 0 && IsNumber(this[r, c])))
                    flags |= TextFormatFlags.Right;
                rect.Inflate(-2, 0);
                TextRenderer.DrawText(g, CellText(r, c), Font, rect, sel ? SystemColors.HighlightText : ForeColor, flags);
            }
        }

        // A left click on a data row selects that row (Ctrl toggles it, as in a list box)
        // before Control raises Click.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            int row = RowAt(e.Y);
            if (e.Button == MouseButtons.Left && row >= 1)
            {
                // A left click selects the whole row whatever SelectionMode is, and only ListBox
                // changes how Ctrl behaves; C1FlexGrid in Default or Cell mode selects cells
                // instead.
                bool ctrl = (ModifierKeys & Keys.Control) != 0 && SelectionMode == SelectionModeEnum.ListBox;
                for (int i = 1; i < rows.Count; i++)
                    if (i == row) rows[i].Selected = !ctrl || !rows[i].Selected;
                    else if (!ctrl) rows[i].Selected = false;
            }
            base.OnMouseDown(e);
        }

        private int RowAt(int y)
        {
            Sync();
            if (y < rows[0].Height) return 0;
            y -= rows[0].Height + AutoScrollPosition.Y;
            for (int r = 1; r < rows.Count; y -= rows[r].Height, r++)
                if (y >= 0 && y < rows[r].Height) return r;
            return -1;
        }

        private static bool IsNumber(object v)
        {
            return v is int || v is long || v is short || v is byte || v is decimal || v is double || v is float;
        }

        // Writes the grid to a BIFF8 .xls workbook. The empty fixed column 0 is left out (grid
        // column 1 becomes sheet column A); the header row is written with IncludeFixedCells.
        public void SaveExcel(string fileName, string sheetName, FileFlags flags)
        {
            Sync();
            var book = new HSSFWorkbook();
            var sheet = book.CreateSheet(sheetName);
            int first = (flags & FileFlags.IncludeFixedCells) != 0 ? 0 : 1;
            for (int r = first; r < rows.Count; r++)
            {
                var xr = sheet.CreateRow(r - first);
                for (int c = 1; c < cols.Count; c++)
                {
                    object v = this[r, c];
                    if (v == null) continue;
                    var cell = xr.CreateCell(c - 1);
                    if (IsNumber(v)) cell.SetCellValue(Convert.ToDouble(v));
                    else cell.SetCellValue(Convert.ToString(v));
                }
            }
            for (int c = 1; c < cols.Count; c++) sheet.SetColumnWidth(c - 1, Math.Min(255, cols[c].Width / 7 + 2) * 256);
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write)) book.Write(fs);
        }
    }
}
