/*
 * Helpers for ad hoc SQL and data grids. AddOrModifyOrDelete runs StrSQL as a non-query on a new
 * connection from SQLConnString.MyConnString. It shows a success box unless told not to, and shows
 * the full exception text on failure, never rethrowing. RemoveCurrentRow deletes the current row
 * through the grid's currency manager and then moves the current cell to a nearby row.
 * ReadColWidth and SaveColWidth keep per-grid column widths in ColWidth.txt beside the executable,
 * keyed by a name the caller chooses. Saving reads the whole file, replaces one key and rewrites
 * every line.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

namespace seltanix
{
    class DataEdit
    {
        private string _strSQL = "";
        /// <summary>
        /// 要执行的SQL语句
        /// </summary>
        public string StrSQL
        {
            get { return _strSQL; }
            set { _strSQL = value; }
        }

        /// <summary>
        /// 执行添加、修改或删除语句，出错时显示错误
        /// </summary>
        /// <param name="noMessage">true时执行成功不提示</param>
        public void AddOrModifyOrDelete(bool noMessage)
        {
            SqlConnection ComConn = new SqlConnection();
            ComConn.ConnectionString = SQLConnString.MyConnString();
            SqlCommand ComCmd = new SqlCommand();
            ComCmd.Connection = ComConn;
            ComCmd.CommandType = CommandType.Text;
            ComCmd.CommandText = StrSQL;
            try
            {
                ComConn.Open();
                ComCmd.ExecuteNonQuery();
                if (!noMessage)
                {
                    MessageBox.Show("数据保存成功！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
            finally
            {
                ComConn.Close();
                ComCmd.Dispose();
            }
        }

        /// <summary>
        /// 执行语句并提示保存成功
        /// </summary>
        public void AddOrModifyOrDelete()
        {
            AddOrModifyOrDelete(false);
        }

        /// <summary>
        /// 从数据源删除绑定表格的当前行，当前行移到下一行（Mono 中 Rows.RemoveAt 不删除数据源中的行，
        /// 删除当前行时还会对已删除的行触发 CellEnter）
        /// </summary>
        public static void RemoveCurrentRow(DataGridView dg)
        {
            int index = dg.CurrentCell.RowIndex;
            // With no current cell while the row is removed, the grid has no cell of the deleted
            // row to leave or re-enter.
            dg.CurrentCell = null;
            // Removing through the BindingContext deletes the row from the bound data source
            // itself, not only from the grid's row list.
            dg.BindingContext[dg.DataSource].RemoveAt(index);
            foreach (DataGridViewColumn col in dg.Columns)
            {
                if (col.Visible && dg.Rows.Count > 0)
                {
                    // Math.Min keeps the index in range: deleting the last of 5 rows (index 4)
                    // leaves 4 rows, so row 3 becomes current; otherwise the row that moved up
                    // into the old index does. The first visible column is used because an
                    // invisible cell cannot be made current.
                    dg.CurrentCell = dg.Rows[Math.Min(index, dg.Rows.Count - 1)].Cells[col.Index];
                    break;
                }
            }
        }

        //列宽文件，每行：表格名|宽1,宽2,...
        private static string ColWidthFile
        {
            get { return Path.Combine(Application.StartupPath, "ColWidth.txt"); }
        }

        private static Dictionary<string, string> ReadColWidthFile()
        {
            Dictionary<string, string> widths = new Dictionary<string, string>();
            if (File.Exists(ColWidthFile))
            {
                foreach (string line in File.ReadAllLines(ColWidthFile))
                {
                    int i = line.IndexOf('|');
                    // i > 0 skips lines with no '|' and lines with an empty key; "a|b|c" gives key
                    // "a" and value "b|c", and for a repeated key the later line wins.
                    if (i > 0)
                    {
                        widths[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                }
            }
            return widths;
        }

        /// <summary>
        /// 读取保存的列宽
        /// </summary>
        public void ReadColWidth(DataGridView dg, string key)
        {
            string value;
            if (ReadColWidthFile().TryGetValue(key, out value))
            {
                string[] w = value.Split(',');
                // Surplus widths or surplus columns are ignored, and entries that are not positive
                // integers leave that column unchanged: "80,x,0,120" sets only columns 0 and 3.
                for (int i = 0; i < w.Length && i < dg.Columns.Count; i++)
                {
                    int width;
                    if (int.TryParse(w[i], out width) && width > 0)
                    {
                        dg.Columns[i].Width = width;
                    }
                }
            }
        }

        /// <summary>
        /// 保存列宽
        /// </summary>
        public void SaveColWidth(DataGridView dg, string key)
        {
            Dictionary<string, string> widths = ReadColWidthFile();
            List<string> w = new List<string>();
            foreach (DataGridViewColumn col in dg.Columns)
            {
                w.Add(col.Width.ToString());
            }
            // Widths are joined in Columns index order, e.g. "80,120,60", which is the order
            // ReadColWidth applies them in.
            widths[key] = string.Join(",", w.ToArray());
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in widths)
            {
                lines.Add(kv.Key + "|" + kv.Value);
            }
            File.WriteAllLines(ColWidthFile, lines.ToArray());
        }
    }
}
