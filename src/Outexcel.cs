/*
 * Copies a grid into a new Excel workbook through COM interop and shows it. Headers go to sheet
 * row 1 and grid row r to sheet row r + 2, with every value written as a string.
 */
using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace seltanix
{
    class Outexcel
    {
        /// <summary>
        /// 把表格的表头和数据写入Excel并显示
        /// </summary>
        public static void OutToExcel(DataGridView dgv)
        {
            Excel.Application excel = new Excel.Application();
            excel.Workbooks.Add(true);
            //表头
            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                excel.Cells[1, i + 1] = dgv.Columns[i].HeaderText;
            }
            //数据行，不含新行占位
            for (int r = 0; r < dgv.Rows.Count; r++)
            {
                // The new-row placeholder is always the grid's last row, so skipping it leaves no
                // gap in the sheet.
                if (dgv.Rows[r].IsNewRow)
                {
                    continue;
                }
                for (int c = 0; c < dgv.Columns.Count; c++)
                {
                    excel.Cells[r + 2, c + 1] = Convert.ToString(dgv.Rows[r].Cells[c].Value);
                }
            }
            excel.Visible = true;
        }
    }
}
