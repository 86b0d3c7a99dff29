// Stand-in for Microsoft.Office.Interop.Excel (the Excel automation wrapper), not the original library.
// It keeps the cells written through Cells[row, col] and, on Visible = true, shows them in a plain window.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private bool visible;
        private Form window;

        public Application()
        {
            Workbooks = new Workbooks();
            Cells = new Range();
        }

        public Workbooks Workbooks { get; private set; }
        public Range Cells { get; private set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (value && window == null)
                {
                    window = Cells.CreateWindow();
                    window.FormClosed += (s, e) => { window = null; visible = false; };
                    window.Show();
                }
                else if (!value && window != null)
                {
                    window.Close();
                }
            }
        }
    }

    public class Workbooks
    {
        /// <summary>
        /// The template argument is ignored and the returned Workbook has no sheets or members,
        /// unlike Excel, which opens a new workbook.
        /// </summary>
        public Workbook Add(object template) { return new Workbook(); }
    }

    public class Workbook
    {
    }

    public class Range
    {
        private readonly Dictionary<Tuple<int, int>, object> cells = new Dictionary<Tuple<int, int>, object>();

        // Row and column count from 1, as in Excel.
        public object this[object row, object col]
        {
            // Reading a cell gives its stored value, or null if nothing was written there, where
            // Excel returns a Range object for the cell.
            get
            {
                object v;
                return cells.TryGetValue(Key(row, col), out v) ? v : null;
            }
            set { cells[Key(row, col)] = value; }
        }

        private static Tuple<int, int> Key(object row, object col)
        {
            return Tuple.Create(Convert.ToInt32(row), Convert.ToInt32(col));
        }

        internal Form CreateWindow()
        {
            int rows = 0, cols = 0;
            foreach (var k in cells.Keys)
            {
                rows = Math.Max(rows, k.Item1);
                cols = Math.Max(cols, k.Item2);
            }
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
                ColumnCount = cols
            };
            for (int c = 0; c < cols; c++) grid.Columns[c].HeaderText = ColumnName(c + 1);
            for (int r = 0; r < rows; r++)
            {
                grid.Rows.Add();
                grid.Rows[r].HeaderCell.Value = (r + 1).ToString();
            }
            foreach (var kv in cells)
                grid.Rows[kv.Key.Item1 - 1].Cells[kv.Key.Item2 - 1].Value = kv.Value;
            var form = new Form { Text = "Excel", Width = 800, Height = 500 };
            form.Controls.Add(grid);
            return form;
        }

        private static string ColumnName(int n)
        {
            string s = "";
            for (; n > 0; n = (n - 1) / 26) s = (char)('A' + (n - 1) % 26) + s;
            return s;
        }
    }
}
