/*
 * Shows a form that compares, per product, two order quantities summed over open orders (StateID=2
 * and ChuLiState=0), and lets the user edit each customer's line for one product. On load,
 * LoadProduct fills the left C1FlexGrid with one row per product whose two sums add up to more
 * than zero. Clicking a row calls BindTodg, which fills the right DataGridView with that product's
 * detail lines and remembers the product id and grid row. Editing a detail cell writes the line
 * back to YDDetail, then getslsum and getydsdsl refresh the left grid's quantity and the group box
 * totals. All reads go through SQLConnString.GetTable and writes through DataEdit.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace seltanix
{
    /// <summary>
    /// The left grid's data columns are 1 id, 2 name, 3 and 4 the two quantities; column 0 is the
    /// grid's fixed column and row 0 its header, so loops and lookups on c1Fg start at column 1 and
    /// row 1.
    /// </summary>
    public class formZSOrdersProduct : Form
    {
        /// <summary>
        /// Stays false until the first LoadProduct finishes, so c1Fg_Click does nothing while the
        /// grid is still being filled.
        /// </summary>
        private bool loadbl = false;
        ToolStripButton tsPrint;
        ToolStripButton tsSave;
        ToolStripSeparator toolStripSeparator1;
        ToolStripButton tsClose;
        /// <summary>
        /// Reset and re-summed from column 3 of the left grid on each getydsdsl call, and used only
        /// within that method.
        /// </summary>
        private decimal ydsltotal = 0;//订单总数量
        /// <summary>
        /// Set by BindTodg; CellEndEdit uses it in the UPDATE's WHERE clause and getydsdsl uses it
        /// to pick the row to highlight, so it must match the product shown in dgDetail. It is 0
        /// until a product is clicked.
        /// </summary>
        private int curProductID = 0;  //当前产品编号
        /// <summary>
        /// Left-grid row index saved on click; getslsum writes the recomputed sum into column 4 of
        /// this row.
        /// </summary>
        private int cgrowindex = 0;   //当前选中表中行索引
        DataGridView dgDetail;
        ToolStrip toolStrip1;
        GroupBox groupBox1;
        ToolStripSeparator toolStripSeparator2;
        ToolStripButton tsReports;
        GroupBox groupBox2;
        private C1.Win.C1FlexGrid.C1FlexGrid c1Fg;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip3;
        private System.Windows.Forms.ToolStripMenuItem 导出ExcelToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Label lbldetail;
        private System.Windows.Forms.ToolStripButton tsExcel;
        private System.ComponentModel.IContainer components = null;
        public formZSOrdersProduct()
        {
            InitializeComponent();
        }
       
        private void formZSOrdersProduct_Load(object sender, EventArgs e)
        {
            // The form is hidden while LoadProduct runs its queries and shown again afterwards;
            // loadbl is set only once the grid is filled.
            this.Cursor = Cursors.WaitCursor;
            this.Hide();
           
            LoadProduct();

            loadbl = true;

            this.Cursor = Cursors.Default;
            this.Show();
        }
        //加载产品表
        private void LoadProduct()
        {
            // Each product triggers getydsl and getzssl, and each of those runs up to two queries,
            // so loading costs up to four queries per product plus this one.
            DataTable dt = new DataTable();
            //读取产品
            string sqlwc = "select ProductID,ProductName from ProductShuCai";
            dt = SQLConnString.GetTable(sqlwc);

            DataTable ptable = new DataTable("test");
            ptable.Columns.Add("编号", typeof(int));
            ptable.Columns.Add("名称", typeof(string));
            ptable.Columns.Add("预订数量", typeof(string));
            ptable.Columns.Add("实订数量", typeof(string));
            // One array is reused for every product; Rows.Add builds a new row from the array's
            // current values, so overwriting it on the next pass leaves earlier rows as they were.
            object[] row = new object[4];
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                row[0] = dt.Rows[j].ItemArray[0].ToString();
                row[1] = dt.Rows[j].ItemArray[1].ToString();
                // Both helpers return the sum as a string, or "0" when there are no open orders or
                // no matching detail rows.
                row[2] = getydsl(Convert.ToInt32(row[0]));
                row[3] = getzssl(Convert.ToInt32(row[0]));

                // A product is kept when the two sums add to more than zero: 0 and 3 gives 3 and
                // the row is shown, while 0 and 0 drops it.
                if (Convert.ToDecimal(row[2].ToString()) + Convert.ToDecimal(row[3].ToString()) > 0)
                {
                    ptable.Rows.Add(row); //有预订或者有订购的产品才
                }
            }
            ptable.AcceptChanges();
            c1Fg.DataSource = ptable;
            c1Fg.AutoSizeCols();

            // Columns 1 to 4 are the bound data columns; column 0 is the fixed column and is
            // narrowed to 10 below.
            for (int j = 1; j < 5; j++)
            {
                c1Fg.Cols[j].Style.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
            }
            c1Fg.Cols[0].Width = 10;
        }
        /// <summary>
        /// 获取有预订的实订数量
        /// </summary>
        /// <param name="cpid">产品编号</param>
        /// <returns></returns>
        private string getzssl(int cpid)
        {
            string zdo = "";//预订单号
            string zstr = "";//预订单号

            DataTable dtydo = new DataTable();//记录预订单号
            //读取未完成处理的订单编号
            string sqlydo = "select YDOrdersID from YDOrders where StateID=2 and ChuLiState=0";
            // The same open-order query also runs in getydsl; its ids are joined into a quoted
            // list for an IN clause.
            dtydo = SQLConnString.GetTable(sqlydo);

            if (dtydo.Rows.Count > 0)
            {
                for (int i = 0; i < dtydo.Rows.Count; i++)
                {
                    // Doubling single quotes keeps each id inside its SQL string literal.
                    zdo = dtydo.Rows[i].ItemArray[0].ToString().Replace("'", "''");   //预订单号
                    // The last id gets only a closing quote and every other id gets
                    // quote-comma-quote: with ids A and B, zstr becomes A','B' and, after the wrap
                    // below, ('A','B').
                    if (i == dtydo.Rows.Count - 1)
                    {
                        zstr = zstr + zdo + "'";
                    }
                    else
                    {
                        zstr = zstr + zdo + "','";
                    }
                }
            }
            else
            {
                // No open orders would mean an empty IN list, so the method returns "0" before
                // building the second query.
                return "0";
            }
            //形成订单单号字符串
            zstr = "('" + zstr + ")";

            // Sums ProductAmount of this product over the open orders themselves; grouping by the
            // single product gives at most one row, whose column 2 (sl) is returned.
            sqlydo = "select ProductShuCai.ProductID,ProductName,sum(ProductAmount) as sl from YDOrders,YDDetail,ProductShuCai where YDOrders.YDOrdersID=YDDetail.YDOrdersID and YDDetail.ProductID=ProductShuCai.ProductID and YDDetail.ProductID=" +
                cpid + " and YDOrders.YDOrdersID in" + zstr + " group by ProductShuCai.ProductID,ProductName";
            dtydo = new DataTable();
            dtydo = SQLConnString.GetTable(sqlydo);
            if (dtydo.Rows.Count > 0)
            {
                return dtydo.Rows[0].ItemArray[2].ToString();
            }
            {
                return "0";
            }
        }
        /// <summary>
        /// 获取预订数量
        /// </summary>
        /// <param name="cpid"></param>
        /// <returns></returns>
        private string getydsl(int cpid)
        {
            string zdo = "";//预订单号
            string zdoold = ""; //YCD订单
            string zid = "";  //编号
            string zsuffix = ""; //日期
            string ztemp = "";//预订订单字符串

            DataTable dtydo = new DataTable();//记录预订单号
            //读取未完成处理的订单编号
            string sqlydo = "select YDOrdersID from YDOrders where StateID=2 and ChuLiState=0";
            dtydo = SQLConnString.GetTable(sqlydo);

            if (dtydo.Rows.Count > 0)
            {
                for (int i = 0; i < dtydo.Rows.Count; i++)
                {
                    // Each open order id is mapped to a second id: the last 16 characters are
                    // split off, the first two of them are replaced by "YD" and the rest is kept.
                    // For a 20-character id, characters 0-3 stay, 4-5 become YD and 6-19 stay. Ids
                    // shorter than 16 characters make Substring throw.
                    zdo = dtydo.Rows[i].ItemArray[0].ToString();   //预订单号
                    zid = zdo.Substring(0, zdo.Length - 16);//编号
                    zsuffix = zdo.Substring(zid.Length+2);//日期
                    // Quotes are doubled only after the mapping, so the Substring offsets above
                    // work on the raw id.
                    zdoold = (zid + "YD" + zsuffix).Replace("'", "''");//原订单编号
                    if (i == dtydo.Rows.Count - 1)
                    {
                        ztemp = ztemp + zdoold + "'";
                    }
                    else
                    {
                        ztemp = ztemp + zdoold + "','";
                    }
                }
            }
            else
            {
                return "0";
            }
            //形成订单单号字符串
            ztemp = "('" + ztemp + ")";

            // Same sum as getzssl, but over the mapped ids, so a product counts here only when
            // detail rows exist under the mapped order ids.
            sqlydo = "select ProductShuCai.ProductID,ProductName,sum(ProductAmount) as sl from YDOrders,YDDetail,ProductShuCai where YDOrders.YDOrdersID=YDDetail.YDOrdersID and YDDetail.ProductID=ProductShuCai.ProductID and YDDetail.ProductID=" +
                cpid + " and YDOrders.YDOrdersID in" + ztemp + " group by ProductShuCai.ProductID,ProductName";
            dtydo = new DataTable();
            dtydo = SQLConnString.GetTable(sqlydo);
            if (dtydo.Rows.Count > 0)
            {
                return dtydo.Rows[0].ItemArray[2].ToString();
            }
            {
                return "0";
            }
        }
        private void formZSOrdersProduct_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
        /// <summary>
        /// 根据订单号和产品编码获取订购数量
        /// </summary>
        /// <param name="ordersid"></param>
        /// <param name="productid"></param>
        /// <returns></returns>
        private decimal getydsl(string ordersid,int productid)
        {
            //将dgdetail的订单单号转换为预订sql中的单号
            string zdo = ordersid;
            // Same id mapping as getydsl(int), with the two characters 16 places from the end
            // becoming YD. BindTodg calls this once per detail row to fill the read-only column 2.
            string zid = zdo.Substring(0, zdo.Length - 16);//编号
            string zsuffix = zdo.Substring(zid.Length+2);//日期
            string zdoold = zid + "YD" + zsuffix;//原订单编号

            DataTable dtydo = new DataTable();
            //读取原订单中该产品的数量
            string sqlydo = "select ProductAmount from YDDetail where YDOrdersID='" + zdoold.Replace("'", "''") + "' and ProductID=" + productid;
            dtydo = SQLConnString.GetTable(sqlydo);
            if (dtydo.Rows.Count > 0)
            {
                return Convert.ToDecimal(dtydo.Rows[0].ItemArray[0].ToString());
            }
            else
            {
                return 0;
            }
        }

        private void tsClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

      

        /// <summary>
        /// Detail column order is set in BindTodg: 0 order id, 1 customer, 2 mapped quantity, 3
        /// quantity, 4 price, 5 amount, 6 price PF, 7 amount PF. Every index in this handler
        /// depends on that order.
        /// </summary>
        private void dgDetail_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (dgDetail.Rows.Count > 0)
            {
                decimal productSL = new decimal(0);
                decimal productPrice = new decimal(0);
                decimal productTotal = new decimal(0);
                decimal productPricepf = new decimal(0);
                decimal productTotalpf = new decimal(0);
                string ordersid = "";
                //检查要价格型
                if (e.ColumnIndex == 3)
                {
                    // Editing the quantity recomputes both amounts: quantity 5 at price 2.5 gives
                    // 12.5 in column 5, and the same quantity times column 6 goes to column 7.
                    dgDetail.Rows[e.RowIndex].Cells[5].Value = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[3].Value.ToString()) *
                        Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[4].Value.ToString());
                    dgDetail.Rows[e.RowIndex].Cells[7].Value = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[3].Value.ToString()) *
                        Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[6].Value.ToString());
                }
                //允许更改价格
                if (Convert.ToBoolean(gsInfo.getCompanySetup("AllowModifyPriceBool")))
                {
                    if (e.ColumnIndex == 4 || e.ColumnIndex == 6)
                    {
                        dgDetail.Rows[e.RowIndex].Cells[5].Value = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[3].Value.ToString()) *
                        Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[4].Value.ToString());
                        dgDetail.Rows[e.RowIndex].Cells[7].Value = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[3].Value.ToString()) *
                        Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[6].Value.ToString());
                    }
                }
                DataEdit de = new DataEdit();
                // All five numbers are read back after recalculation, so the UPDATE stores amounts
                // consistent with the edited cell. A cell that is not a number makes
                // Convert.ToDecimal throw before the UPDATE is sent.
                productSL = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[3].Value.ToString());
                productPrice = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[4].Value.ToString());
                productTotal = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[5].Value.ToString());
                productPricepf = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[6].Value.ToString());
                productTotalpf = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[7].Value.ToString());
                ordersid = dgDetail.Rows[e.RowIndex].Cells[0].Value.ToString();

                // The line is matched by the open order id in column 0 and by curProductID, so the
                // product last clicked must be the one on display.
                de.StrSQL = "Update YDDetail set ProductAmount=" + productSL + ",ProductPrice=" + productPrice + ",ProductTotal=" + productTotal +
                ",ProductPricePF=" + productPricepf + ",ProductTotalPF=" + productTotalpf + " where YDOrdersID='" + ordersid.Replace("'", "''") + "' and ProductID=" + curProductID;
                de.AddOrModifyOrDelete(true);
                //修改完成后数量更改
                getslsum();  //更改右边预订数和实订数
                getydsdsl();//更改右边已经订的数量
            }
        }
        /// <summary>
        /// 21-4-23
        /// 更改grid中实订数量
        /// </summary>
        private void getslsum()
        {
            // Sums column 3 of every detail row. BindTodg's query uses the same open-order filter
            // as getzssl, so this total replaces the figure LoadProduct put in column 4 of the
            // clicked row.
            decimal zsl = new decimal(0);
            for (int i = 0; i < dgDetail.Rows.Count; i++)
            {
                zsl = zsl + Convert.ToDecimal(dgDetail.Rows[i].Cells[3].Value.ToString());
            }

            c1Fg[cgrowindex, 4] = zsl.ToString();
        }
        /// <summary>
        /// 21-4-30  导出预订未定数表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 导出ExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Rows.Count includes the fixed header row, so export needs at least one product row;
            // IncludeFixedCells writes the headers as well.
            if (c1Fg.Rows.Count > 1)
            {
                saveFileDialog1.DefaultExt = "xls";
                saveFileDialog1.Title = "导出数据";
                saveFileDialog1.Filter = "电子表格(*.xls)|*.xls";
                saveFileDialog1.FileName = "预订与订购数量比较表.xls";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    c1Fg.SaveExcel(saveFileDialog1.FileName, "预订与订购数量比较表", C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
            }
        }
        /// <summary>
        /// Called with the left-grid row that was clicked; it rebuilds dgDetail for that row's
        /// product from scratch each time.
        /// </summary>
        private void BindTodg(int row)
        {
            // Column 1 holds the product id. row is a grid row index, not a product id.
            int productid = Convert.ToInt32(c1Fg[row, 1].ToString());
            // Stored before any query so that CellEndEdit and getydsdsl refer to this product.
            curProductID = productid;

            DataTable dt = new DataTable();
            // Uses the same StateID=2 and ChuLiState=0 filter as getzssl, with customer names
            // joined in, giving one row per open order line for the product.
            string sqlstr = "select YDDetail.YDOrdersID,CustomerName,ProductAmount,ProductPrice,ProductTotal,ProductPricePF,ProductTotalPF from YDOrders,YDDetail,Customer where " +
             "(YDOrders.CustomerID=Customer.CustomerID) and (YDOrders.YDOrdersID=YDDetail.YDOrdersID) and StateID=2 and ChuLiState=0 and YDDetail.ProductID=" + productid;
            dt = SQLConnString.GetTable(sqlstr);
               
            DataSet DSP = new DataSet();

            DataTable DTP = new DataTable();

            DataColumn dlm0 = new DataColumn("YDOrdersID", typeof(string));
            DataColumn dlm1 = new DataColumn("CustomerName", typeof(string));
            DataColumn dlm11 = new DataColumn("ydsl", typeof(decimal));
            DataColumn dlm2 = new DataColumn("ProductAmount", typeof(decimal));
            DataColumn dlm3 = new DataColumn("ProductPrice", typeof(decimal));
            DataColumn dlm4 = new DataColumn("ProductTotal", typeof(decimal));
            DataColumn dlm5 = new DataColumn("ProductPricePF", typeof(decimal));
            DataColumn dlm6 = new DataColumn("ProductTotalPF", typeof(decimal));

            DTP.Columns.Add(dlm0);//添加列
            DTP.Columns.Add(dlm1);
            DTP.Columns.Add(dlm11);
            DTP.Columns.Add(dlm2);
            DTP.Columns.Add(dlm3);
            DTP.Columns.Add(dlm4);
            DTP.Columns.Add(dlm5);
            DTP.Columns.Add(dlm6);

            DSP.Tables.Add(DTP);
            // The table is bound while still empty, and rows added below appear through the
            // binding. The dgDetail column indices used elsewhere follow the order in which the
            // columns were added.
            dgDetail.DataSource = DTP;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = DTP.NewRow();
                dr[dlm0] = dt.Rows[i].ItemArray[0].ToString();
                dr[dlm1] = dt.Rows[i].ItemArray[1].ToString();
                // This cell costs one extra query per detail row.
                dr[dlm11] = getydsl(dr[dlm0].ToString(), productid);
                dr[dlm2] = Convert.ToDecimal(dt.Rows[i].ItemArray[2].ToString());
                dr[dlm3] = Convert.ToDecimal(dt.Rows[i].ItemArray[3].ToString());
                dr[dlm4] = Convert.ToDecimal(dt.Rows[i].ItemArray[4].ToString());
                dr[dlm5] = Convert.ToDecimal(dt.Rows[i].ItemArray[5].ToString());
                dr[dlm6] = Convert.ToDecimal(dt.Rows[i].ItemArray[6].ToString());
                DTP.Rows.Add(dr);
            }

            DTP.AcceptChanges();


            dgDetail.Columns[0].HeaderText = "订单编号";
            dgDetail.Columns[1].HeaderText = "客户名称";
            dgDetail.Columns[2].HeaderText = "预订数量";
            dgDetail.Columns[3].HeaderText = "实订数量";
            // Only column 3, plus columns 4 and 6 when the setting allows, can be edited;
            // CellEndEdit recomputes the read-only amount columns 5 and 7.
            dgDetail.Columns[2].ReadOnly = true;

            dgDetail.Columns[4].HeaderText = "进货价";
            dgDetail.Columns[4].DefaultCellStyle.Format = "C";
            dgDetail.Columns[5].HeaderText = "进货金额";
            dgDetail.Columns[5].DefaultCellStyle.Format = "C";
            dgDetail.Columns[6].HeaderText = "批发价";
            dgDetail.Columns[6].DefaultCellStyle.Format = "C";
            dgDetail.Columns[7].HeaderText = "批发金额";
            dgDetail.Columns[7].DefaultCellStyle.Format = "C";
            dgDetail.Columns[5].ReadOnly = true;
            dgDetail.Columns[7].ReadOnly = true;
            dgDetail.Columns[0].ReadOnly = true;
            dgDetail.Columns[1].ReadOnly = true;
            if (Convert.ToBoolean(gsInfo.getCompanySetup("AllowModifyPriceBool")))
            {
                dgDetail.Columns[4].ReadOnly = false;
                dgDetail.Columns[6].ReadOnly = false;
            }
            else
            {
                dgDetail.Columns[4].ReadOnly = true;
                dgDetail.Columns[6].ReadOnly = true;
            }

            for (int j = 0; j < dgDetail.Columns.Count; j++)
            {
                dgDetail.Columns[j].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            DataEdit de = new DataEdit();
            de.ReadColWidth(dgDetail, "ProductFenPei");

            lbldetail.Text = "共有客户数据【" + dt.Rows.Count.ToString()  + "】条！";

            // Refreshes the totals caption and highlights the product row just bound.
            getydsdsl();//计算已定数量
        }
        /// <summary>
        /// 获取左面产品的数量总和
        /// </summary>
        private void getydsdsl()
        {
            // Walks the data rows from 1, summing column 3 into ydsltotal and column 4 into
            // sszssl. Only the row whose id in column 1 equals curProductID is selected, scrolled
            // into view and drawn 33 high; every other row is deselected and set to 23.
            ydsltotal = 0;
            decimal sszssl = 0;
            for (int i = 1; i < c1Fg.Rows.Count; i++)
            {
                ydsltotal = ydsltotal + Convert.ToDecimal(c1Fg[i, 3].ToString());
                sszssl = sszssl + Convert.ToDecimal(c1Fg[i, 4].ToString());

                if (c1Fg[i, 1].ToString() == curProductID.ToString())
                {
                    c1Fg.Rows[i].Selected = true;
                    c1Fg.ShowCell(i, 1);
                    c1Fg.Rows[i].Height = 33;
                    continue;
                }
                else
                {
                    c1Fg.Rows[i].Selected = false;
                    c1Fg.Rows[i].Height = 23;
                }
            }
            // The caption shows both totals, so it reflects an edit only after getslsum has
            // updated column 4.
            this.groupBox2.Text = "产品数量:预订[" + ydsltotal.ToString() + "] 实订[" + sszssl.ToString() + "]";
        }

        private void c1Fg_Click(object sender, EventArgs e)
        {

            // A count of 1 is only the fixed header row, so there is nothing to bind.
            if (c1Fg.Rows.Count == 1)
            {
                return;
            }
            else
            {

                if (loadbl == true)
                {
                    // Selection.r1 is the top row of the selection; it is kept in cgrowindex for
                    // getslsum.
                    int selRow = c1Fg.Selection.r1;
                    cgrowindex = selRow;
                    BindTodg(selRow);
                }
            }

        }

        private void tsExcel_Click(object sender, EventArgs e)
        {
            if (this.dgDetail.Rows.Count > 0)
            {
                 // AllowUserToAddRows is switched on only around the OutToExcel call and turned
                 // off again after it.
                 this.dgDetail.AllowUserToAddRows = true;
                Outexcel.OutToExcel(this.dgDetail);
                this.dgDetail.AllowUserToAddRows = false;
            }
        }
        /// <summary>
        /// 清除释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region windows 窗体设计器生成的代码

        /// <summary>
        /// Designer layout: the left grid has editing, sorting and dragging off, so all edits go
        /// through dgDetail. Only Excel export and Close have click handlers, while Save, Reports
        /// and Print stay hidden. dgDetail's CellEndEdit, c1Fg's Click and the form's Load are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formZSOrdersProduct));
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.dgDetail = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsSave = new System.Windows.Forms.ToolStripButton();
            this.tsReports = new System.Windows.Forms.ToolStripButton();
            this.tsPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsExcel = new System.Windows.Forms.ToolStripButton();
            this.tsClose = new System.Windows.Forms.ToolStripButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbldetail = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.c1Fg = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.contextMenuStrip3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.导出ExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dgDetail)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Fg)).BeginInit();
            this.contextMenuStrip3.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 30);
            // 
            // dgDetail
            // 
            this.dgDetail.AllowUserToAddRows = false;
            this.dgDetail.AllowUserToDeleteRows = false;
            this.dgDetail.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            this.dgDetail.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgDetail.ColumnHeadersHeight = 25;
            this.dgDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgDetail.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgDetail.Location = new System.Drawing.Point(6, 14);
            this.dgDetail.Margin = new System.Windows.Forms.Padding(6);
            this.dgDetail.Name = "dgDetail";
            this.dgDetail.RowHeadersWidth = 20;
            this.dgDetail.RowTemplate.Height = 25;
            this.dgDetail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgDetail.Size = new System.Drawing.Size(644, 471);
            this.dgDetail.TabIndex = 36;
            this.dgDetail.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgDetail_CellEndEdit);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsSave,
            this.tsReports,
            this.tsPrint,
            this.toolStripSeparator2,
            this.tsExcel,
            this.toolStripSeparator1,
            this.tsClose});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Margin = new System.Windows.Forms.Padding(3);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0);
            this.toolStrip1.Size = new System.Drawing.Size(994, 30);
            this.toolStrip1.TabIndex = 37;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsSave
            // 
            this.tsSave.AutoToolTip = false;
            this.tsSave.Image = global::seltanix.Properties.Resources.saveHS;
            this.tsSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsSave.Name = "tsSave";
            this.tsSave.Size = new System.Drawing.Size(67, 27);
            this.tsSave.Text = "保存(&S)";
            this.tsSave.Visible = false;
            // 
            // tsReports
            // 
            this.tsReports.AutoToolTip = false;
            this.tsReports.Image = global::seltanix.Properties.Resources.EditTableHS;
            this.tsReports.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsReports.Name = "tsReports";
            this.tsReports.Size = new System.Drawing.Size(73, 27);
            this.tsReports.Text = "报表设计";
            this.tsReports.Visible = false;
            // 
            // tsPrint
            // 
            this.tsPrint.AutoToolTip = false;
            this.tsPrint.Image = global::seltanix.Properties.Resources.PrintHS;
            this.tsPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsPrint.Name = "tsPrint";
            this.tsPrint.Size = new System.Drawing.Size(67, 27);
            this.tsPrint.Text = "打印(&P)";
            this.tsPrint.Visible = false;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 30);
            this.toolStripSeparator2.Visible = false;
            // 
            // tsExcel
            // 
            this.tsExcel.AutoToolTip = false;
            this.tsExcel.Image = global::seltanix.Properties.Resources.Excel;
            this.tsExcel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsExcel.Name = "tsExcel";
            this.tsExcel.Size = new System.Drawing.Size(97, 27);
            this.tsExcel.Text = "导出Excel(&E)";
            this.tsExcel.Click += new System.EventHandler(this.tsExcel_Click);
            // 
            // tsClose
            // 
            this.tsClose.AutoToolTip = false;
            this.tsClose.Image = global::seltanix.Properties.Resources.exit;
            this.tsClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsClose.Name = "tsClose";
            this.tsClose.Size = new System.Drawing.Size(67, 27);
            this.tsClose.Text = "关闭(&C)";
            this.tsClose.Click += new System.EventHandler(this.tsClose_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.dgDetail);
            this.groupBox1.Controls.Add(this.lbldetail);
            this.groupBox1.Location = new System.Drawing.Point(334, 36);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(6, 0, 6, 6);
            this.groupBox1.Size = new System.Drawing.Size(656, 509);
            this.groupBox1.TabIndex = 46;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "订单明细";
            // 
            // lbldetail
            // 
            this.lbldetail.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lbldetail.Location = new System.Drawing.Point(6, 485);
            this.lbldetail.Name = "lbldetail";
            this.lbldetail.Size = new System.Drawing.Size(644, 18);
            this.lbldetail.TabIndex = 37;
            this.lbldetail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.c1Fg);
            this.groupBox2.Location = new System.Drawing.Point(4, 36);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(6, 1, 6, 6);
            this.groupBox2.Size = new System.Drawing.Size(317, 509);
            this.groupBox2.TabIndex = 49;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "产品预订实订数量信息";
            // 
            // c1Fg
            // 
            this.c1Fg.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.c1Fg.AllowEditing = false;
            this.c1Fg.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.c1Fg.ColumnInfo = "10,1,0,0,0,100,Columns:0{Width:13;}\t";
            this.c1Fg.ContextMenuStrip = this.contextMenuStrip3;
            this.c1Fg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Fg.EditOptions = C1.Win.C1FlexGrid.EditFlags.None;
            this.c1Fg.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.c1Fg.Location = new System.Drawing.Point(6, 15);
            this.c1Fg.Name = "c1Fg";
            this.c1Fg.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.c1Fg.Size = new System.Drawing.Size(305, 488);
            this.c1Fg.Styles = new C1.Win.C1FlexGrid.CellStyleCollection(resources.GetString("c1Fg.Styles"));
            this.c1Fg.TabIndex = 0;
            this.c1Fg.Click += new System.EventHandler(this.c1Fg_Click);
            // 
            // contextMenuStrip3
            // 
            this.contextMenuStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.导出ExcelToolStripMenuItem});
            this.contextMenuStrip3.Name = "contextMenuStrip3";
            this.contextMenuStrip3.Size = new System.Drawing.Size(125, 26);
            // 
            // 导出ExcelToolStripMenuItem
            // 
            this.导出ExcelToolStripMenuItem.Name = "导出ExcelToolStripMenuItem";
            this.导出ExcelToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.导出ExcelToolStripMenuItem.Text = "导出Excel";
            this.导出ExcelToolStripMenuItem.Click += new System.EventHandler(this.导出ExcelToolStripMenuItem_Click);
            // 
            // formZSOrdersProduct
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(994, 548);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.groupBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "formZSOrdersProduct";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "产品订单";
            this.Load += new System.EventHandler(this.formZSOrdersProduct_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formZSOrdersProduct_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgDetail)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1Fg)).EndInit();
            this.contextMenuStrip3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion 
    }
}
