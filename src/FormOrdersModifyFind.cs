/*
 * Lets the user review and edit pending reservation orders (YDOrders rows with StateID=1 and
 * ChuLiState=0) and turn them into formal orders. dgMain lists the pending orders. Entering one of
 * its cells reloads dgDetail with that order's lines, held in the shared DataSet ds, and later
 * handlers read the selected order ID from column 0 of dgMain's current row. Detail edits
 * recompute line totals in the grid, GetAmountAndQutity rolls them into the current dgMain row,
 * and CountTotal refreshes the summary label. Saving writes grid values back to YDDetail and
 * YDOrders, and conversion copies the selected order under a new ID inside one SQL transaction.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using seltanix.Properties;

namespace seltanix
{
    public partial class formOrdersModifyFind : Form
    {
        public formOrdersModifyFind()
        {
            InitializeComponent();
        }

        private void formOrdersModifyFind_Load(object sender, EventArgs e)
        {
            // Index 0 is the single-order option that tsChangeCS_Click checks for; any other index
            // converts every listed order in turn.
            tsOption.SelectedIndex = 0;
            dgMain.Focus();
            getMainOrders();
            getCustomerName();

            // This is set only after the customer list is bound, so the SelectedIndex = 0 in
            // getCustomerName does not fire an update against an order.
            loadbl = true;

            // The report designer button is shown only when gsInfo.ManageType equals 9 and is
            // hidden for every other value.
            if (gsInfo.ManageType == 9)
            {
                tsReports.Visible = true;
            }
            else
            {
                tsReports.Visible = false;
            }
        }

        #region 获得客户名称
        /// <summary>
        /// Binds every Customer row to comComuser, with CustomerID as the value and CustomerName as
        /// the display text; comComuser_SelectedValueChanged later writes the selected value into
        /// YDOrders.CustomerID.
        /// </summary>
        private void getCustomerName()
        {
            //客户
            DataTable myDt = new DataTable();
            string strSql;
            strSql = "select CustomerID,CustomerName from Customer";

            myDt = SQLConnString.GetTable(strSql);
            comComuser.DataSource = myDt;
            comComuser.ValueMember = "CustomerID";
            comComuser.DisplayMember = "CustomerName";

            if (myDt.Rows.Count > 0)
            {
                comComuser.SelectedIndex = 0;
            }
        }
        #endregion

        #region 基本方法
        //从YDOrders表中得到未处理的主表记录
        private void getMainOrders()
        {
            DataTable myDt = new DataTable();
            string strSql;
            // The select list fixes the cell indexes that other methods use by number: 0
            // YDOrdersID, 1 CustomerName, 2 TotalQutity, 3 TotalAmount, 4 TotalAmountPF, 5
            // ComUserName, 6 YDDate, 7 CustomerID. Conversion sets ChuLiState=1, so a converted
            // order is not listed on the next load.
            strSql = "select YDOrdersID,CustomerName,TotalQutity,TotalAmount,TotalAmountPF,ComUserName,YDDate,YDOrders.CustomerID from YDOrders,Customer,ComUsers where (YDOrders.CustomerID=Customer.CustomerID) and (ComUsers.ComUserID=YDOrders.ComUserID) and StateID=1 and ChuLiState=0";
            myDt = SQLConnString.GetTable(strSql);
            dgMain.DataSource = myDt;

            //添加表头
            dgMain.Columns["YDOrdersID"].HeaderText = "预订订单编号";
            dgMain.Columns["CustomerName"].HeaderText = "客户名称";
            dgMain.Columns["TotalQutity"].HeaderText = "预订数量";
            dgMain.Columns["TotalAmount"].HeaderText = "进货金额";
            dgMain.Columns["TotalAmount"].DefaultCellStyle.Format = "C";
            dgMain.Columns["TotalAmountPF"].HeaderText = "批发金额";
            dgMain.Columns["TotalAmountPF"].DefaultCellStyle.Format = "C";


            dgMain.Columns["YDDate"].HeaderText = "预订日期";
            dgMain.Columns["ComUserName"].HeaderText = "经办人";

            dgMain.Columns["CustomerID"].HeaderText = "客户ID";
            // CustomerID stays in the grid, only hidden, because chuliOrders reads cell 7 to fill
            // the new order's CustomerID.
            dgMain.Columns["CustomerID"].Visible = false;

            //首次进入作以下处理
            if (myDt.Rows.Count > 0)
            {
                // The toolbar actions and the context menu are enabled only when there is at least
                // one order, since their handlers index dgMain.CurrentCell.
                CountTotal();
                tsAddProduct.Enabled = true;
                tsSave.Enabled = true;
                tsChangeCS.Enabled = true;
                tsPrint.Enabled = true;
                contextMenuStrip1.Enabled = true;

            }
            else
            {
                lblMainInfo.Text = "没有未处理的预订订单！";
                tsAddProduct.Enabled = false;
                tsSave.Enabled = false;
                tsChangeCS.Enabled = false;
                tsPrint.Enabled = false;
                contextMenuStrip1.Enabled = false;
            }

            DataEdit myOption = new DataEdit();
            // Saved widths are restored after binding under the key "dgMainOrders", the same key
            // that formOrdersModifyFind_FormClosing saves under.
            myOption.ReadColWidth(dgMain, "dgMainOrders");//设置每列宽度
        }
        //计算汇总数据
        void CountTotal()
        {
            // Sums three columns over all dgMain rows and writes the count, the totals and the
            // profit (wholesale minus purchase) into lblMainInfo. Example: two orders with
            // quantities 3 and 5, purchase amounts 10 and 20 and wholesale amounts 15 and 30 give
            // 2 orders, quantity 8, purchase 30, wholesale 45 and profit 15. With no rows, the
            // label shows zero orders and zero totals.
            decimal TotalQutity = 0;
            decimal TotalAmountPF = 0;
            decimal TotalAmount = 0;


            for (int i = 0; i < dgMain.Rows.Count; i++)
            {
                TotalQutity += Convert.ToDecimal(dgMain.Rows[i].Cells["TotalQutity"].Value.ToString());
                TotalAmountPF += Convert.ToDecimal(dgMain.Rows[i].Cells["TotalAmountPF"].Value.ToString());
                TotalAmount += Convert.ToDecimal(dgMain.Rows[i].Cells["TotalAmount"].Value.ToString());
            }

            lblMainInfo.Text = "订单共" + dgMain.Rows.Count.ToString() + "条  累计【数量："+ TotalQutity.ToString()+
                                " 进货："+TotalAmount.ToString("C") + " 批发：" + TotalAmountPF.ToString("C") + 
                               " 利润：" + (TotalAmountPF - TotalAmount).ToString("C") + "】";
        }
        //将文本写成SQL字符串常量内容（单引号成对）
        private static string SqlLiteral(string value)
        {
            // Doubles each single quote so that a value can be placed inside a '...' literal in
            // the SQL strings built below; for example, O'Neil becomes O''Neil. A null value
            // throws NullReferenceException.
            return value.Replace("'", "''");
        }
        //声明变量，窗体，ds
        DataSet ds;
        /// <summary>
        /// False from construction until the end of formOrdersModifyFind_Load;
        /// comComuser_SelectedValueChanged checks it before writing to the database.
        /// </summary>
        bool loadbl;

        //窗体关闭事件处理
        private void formOrdersModifyFind_FormClosing(object sender, FormClosingEventArgs e)
        {
            //保存网格列宽
            DataEdit myOption = new DataEdit();
            myOption.SaveColWidth(dgMain, "dgMainOrders");//设置每列宽度

            // dgDetail widths are saved only while dgMain has rows. Once the last order is
            // converted or deleted, dgDetail.DataSource is null and its generated columns are
            // gone.
            if (dgMain.Rows.Count > 0)
            {
                myOption = new DataEdit();
                myOption.SaveColWidth(dgDetail, "ModifyYDOrderDetail");//设置每列宽度
            }
        }
        #endregion

        #region 控件事件处理
        //点击单元格，把主表编号给副窗体的详细记录
        private void dgMain_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // The guard keeps CurrentCell from being read when the grid is empty.
            if (dgMain.Rows.Count > 0)
            {
                string OrdersNumber;
                OrdersNumber = dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString();

                SqlConnection cnn = new SqlConnection();
                cnn.ConnectionString = SQLConnString.MyConnString();
                // The order ID is passed as a parameter. The select list sets the detail column
                // indexes used throughout: 0 order ID, 1 ProductID, 2 ProductName, 3 ProductUnit,
                // 4 ProductAmount, 5 ProductPrice, 6 ProductTotal, 7 ProductPricePF, 8
                // ProductTotalPF. Fill opens and closes the connection itself.
                SqlDataAdapter da = new SqlDataAdapter("select YDOrdersID, YDDetail.ProductID,ProductName,ProductUnit,ProductAmount,YDDetail.ProductPrice,ProductTotal,YDDetail.ProductPricePF,ProductTotalPF from ProductShuCai,YDDetail where ProductShuCai.ProductID=YDDetail.ProductID and  YDOrdersID=@YDOrdersID", cnn);
                da.SelectCommand.Parameters.AddWithValue("@YDOrdersID", OrdersNumber);

                // A new DataSet replaces the previous order's data. BindDataToGdview appends rows
                // to ds.Tables[0], so it needs this method to have run first. Because that table
                // is dgDetail's DataSource, the appended rows show in the grid.
                ds = new DataSet();

                da.Fill(ds);
                dgDetail.DataSource = ds.Tables[0];

                dgDetail.Columns[0].HeaderText = "订单编号";
                dgDetail.Columns[1].HeaderText = "编号";
                dgDetail.Columns[2].HeaderText = "产品名称";
                dgDetail.Columns[3].HeaderText = "单位";
                dgDetail.Columns[4].HeaderText = "数量";
                dgDetail.Columns[5].HeaderText = "进货价";                
                dgDetail.Columns[5].DefaultCellStyle.Format = "C";
                dgDetail.Columns[6].HeaderText = "进货金额";
                dgDetail.Columns[6].DefaultCellStyle.Format = "C";

                dgDetail.Columns[7].HeaderText = "批发价";
                dgDetail.Columns[7].DefaultCellStyle.Format = "C";
                dgDetail.Columns[8].HeaderText = "批发金额";
                dgDetail.Columns[8].DefaultCellStyle.Format = "C";
                
                // Quantity (column 4) is always editable. IDs, name, unit and both line totals are
                // read-only, because dgDetail_CellEndEdit recomputes the totals.
                dgDetail.Columns[0].ReadOnly = true;
                dgDetail.Columns[0].Visible = false;
                dgDetail.Columns[1].ReadOnly = true;
                dgDetail.Columns[3].ReadOnly = true;
                dgDetail.Columns[2].ReadOnly = true;
                dgDetail.Columns[6].ReadOnly = true;

                dgDetail.Columns[8].ReadOnly = true;

                // The company setting AllowModifyPriceBool decides whether the purchase price (5)
                // and wholesale price (7) can be edited; the same setting gates recalculation for
                // those columns in dgDetail_CellEndEdit.
                if (Convert.ToBoolean(gsInfo.getCompanySetup("AllowModifyPriceBool")) == true)
                {
                    dgDetail.Columns[5].ReadOnly = false;
                    dgDetail.Columns[7].ReadOnly = false;

                }
                else
                {
                    dgDetail.Columns[5].ReadOnly = true;
                    dgDetail.Columns[7].ReadOnly = true;

                }

                
                DataEdit myOption = new DataEdit();
                myOption.ReadColWidth(dgDetail, "ModifyYDOrderDetail");//设置每列宽度

                if (dgDetail.Rows.Count > 0)
                {
                    groupBox1.Text = "【" + dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString() + "】订单明细," + "共有" + dgDetail.Rows.Count.ToString() + "条明细记录！";
                }
                else
                {
                    groupBox1.Text = "订单明细";
                }
                // Moving to another cell hides the customer picker opened from the context menu.
                comComuser.Visible = false;
            }
        }
        //关闭窗体事件
        private void tsClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        //添加产品表达式
        private void tsAddProduct_Click(object sender, EventArgs e)
        {
            // The names of the products already in the order (column 2) are passed to
            // SelectProduct through NewAddList before the dialog opens.
            SelectProduct fSelectProduct = new SelectProduct();
            //加载清单追加商品
            ArrayList mlist = new ArrayList();
            if (dgDetail.Rows.Count > 0)
            {
                for (int i = 0; i < dgDetail.Rows.Count; i++)
                {
                    mlist.Add(dgDetail.Rows[i].Cells[2].Value.ToString());
                }
            }

            fSelectProduct.NewAddList = mlist;//将数据传递给产品窗体          

            fSelectProduct.ShowDialog();

            //清单回传值，按回车键后，不清除，加载上次的数据
            if (fSelectProduct.ProductInfo != null)
            {
                //记录现有行数，为定位服务
                int myRowsCount = 0;
                if (dgDetail.Rows.Count > 0)
                {
                    myRowsCount = dgDetail.Rows.Count;
                }
                BindDataToGdview(fSelectProduct.ProductInfo);

                //定位
                if (myRowsCount > 0)
                {
                    // New lines are appended at the end, so the index equal to the old row count
                    // is the first appended line. Example: 3 lines before and 2 picked give rows 0
                    // to 4, and the cursor lands on row 3, column 1. When the order had no lines,
                    // the cursor is not moved.
                    dgDetail.CurrentCell = dgDetail.Rows[myRowsCount].Cells[1];
                }
            }
            // A form shown with ShowDialog is not disposed on close, so it is disposed here after
            // ProductInfo has been read.
            fSelectProduct.Dispose();
        }
        //将数据传到dgView表中
        private void BindDataToGdview(ArrayList mylist)
        {
            // Each entry is a pipe-delimited string
            // "ProductID|ProductName|ProductUnit|ProductAmount|ProductPrice|ProductPricePF". Each
            // entry is inserted into YDDetail right away and appended to ds.Tables[0], so new
            // lines reach the database without pressing Save.
            if (mylist.Count > 0)
            {
                int ProductID = 0;
                string ProductName = "";
                string ProductUnit = "";
                decimal ProductAmount = 0;
                decimal ProductPrice = 0;
                decimal ProductPricePF = 0;
                for (int i = 0; i < mylist.Count; i++)
                {
                    string[] newStr = mylist[i].ToString().Split('|');
                    ProductID = Convert.ToInt32(newStr[0]);
                    ProductName = newStr[1];
                    ProductUnit = newStr[2];
                    ProductAmount = Convert.ToDecimal(newStr[3]);
                    ProductPrice = Convert.ToDecimal(newStr[4]);
                    ProductPricePF = Convert.ToDecimal(newStr[5]);
                    //添加数据库
                    DataEdit mycmd = new DataEdit();
                    // Line totals are amount × price. For 3 units at a purchase price of 2.50 and
                    // a wholesale price of 3.00, ProductTotal is 7.50 and ProductTotalPF is 9.00.
                    // The order ID comes from the current dgMain row.
                    mycmd.StrSQL = "Insert into YDDetail (YDOrdersID,ProductID,ProductAmount,ProductPrice,ProductTotal,ProductPricePF,ProductTotalPF) values ('" + SqlLiteral(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString())+ "',"
                                + ProductID + "," + ProductAmount + "," + ProductPrice + "," + ProductAmount * ProductPrice + "," + ProductPricePF + "," + ProductAmount * ProductPricePF + ")";
                    mycmd.AddOrModifyOrDelete(true);

                    //添加当前datagrid
                    DataRow myRow = ds.Tables[0].NewRow();
                    myRow[0] = dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString();
                    myRow[1] = ProductID;
                    myRow[2] = ProductName;
                    myRow[3] = ProductUnit;
                    myRow[4] = ProductAmount;
                    myRow[5] = ProductPrice;
                    myRow[6] = ProductAmount * ProductPrice;
                    myRow[7] = ProductPricePF;
                    myRow[8] = ProductAmount * ProductPricePF;
                    ds.Tables[0].Rows.Add(myRow);


                }
                // Rows.Count here already includes the appended lines, because dgDetail is bound
                // to ds.Tables[0].
                groupBox1.Text = "【" + dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString() + "】订单明细," + "共有" + dgDetail.Rows.Count.ToString() + "条明细记录！";
                // GetAmountAndQutity must run before the update below, which reads the new totals
                // from dgMain cells 2 to 4.
                GetAmountAndQutity();
                CountTotal();//预订主表的更新，在增加明细时应更新
                //更新预订主表
                int rowsNumber = dgMain.CurrentCell.RowIndex;
                DataEdit mycmd1 = new DataEdit();
                mycmd1.StrSQL = "Update YDOrders set TotalQutity=" + Convert.ToDecimal(dgMain.Rows[rowsNumber].Cells[2].Value.ToString()) + ",TotalAmount=" + Convert.ToDecimal(dgMain.Rows[rowsNumber].Cells[3].Value.ToString()) + ",TotalAmountPF=" + Convert.ToDecimal(dgMain.Rows[rowsNumber].Cells[4].Value.ToString()) + " where YDOrdersID='" + SqlLiteral(dgMain.Rows[rowsNumber].Cells[0].Value.ToString())+ "'";
                mycmd1.AddOrModifyOrDelete(true);
            }
            else
            {
                groupBox1.Text = "订单明细";
            }

        }
        //dgDetail的单元格，用来求小计
        private void dgDetail_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Editing the quantity recomputes both line totals from the prices in columns 5 and 7.
            // Example: quantity 4, purchase price 2.50 and wholesale price 3.00 give 10.00 in
            // column 6 and 12.00 in column 8. These changes touch only the grid; tsSave_Click
            // writes them to the database.
            if (e.ColumnIndex == 4)
            {
                dgDetail.Rows[e.RowIndex].Cells[6].Value = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[4].Value.ToString()) * Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[5].Value.ToString());

                dgDetail.Rows[e.RowIndex].Cells[8].Value = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[4].Value.ToString()) * Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[7].Value.ToString());

                GetAmountAndQutity();
                CountTotal();

            }
            // Price edits are recomputed only when AllowModifyPriceBool is true, matching the
            // columns that dgMain_CellEnter makes editable.
            if (Convert.ToBoolean(gsInfo.getCompanySetup("AllowModifyPriceBool")) == true)
            {
                if (e.ColumnIndex == 5 || e.ColumnIndex == 7)
                {
                    dgDetail.Rows[e.RowIndex].Cells[6].Value = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[4].Value.ToString()) * Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[5].Value.ToString());

                    dgDetail.Rows[e.RowIndex].Cells[8].Value = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[4].Value.ToString()) * Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[7].Value.ToString());

                    GetAmountAndQutity();
                    CountTotal();
                }
            }

        }
        //根据dgDetail的结果更新dgMain的数量与金额栏
        void GetAmountAndQutity()
        {
            // Sums quantity (column 4), purchase total (6) and wholesale total (8) over every
            // detail row and writes the sums into cells 2, 3 and 4 of the current dgMain row.
            // Callers then run CountTotal so the label shows the new values.
            decimal TotalQutity = 0;
            decimal TotalAmountPF = 0;
            decimal TotalAmount = 0;

            // With no detail lines, the order's totals in dgMain become 0.
            if (dgMain.Rows.Count > 0)
            {
                for (int i = 0; i < dgDetail.Rows.Count; i++)
                {
                    TotalQutity += Convert.ToDecimal(dgDetail.Rows[i].Cells[4].Value.ToString());
                    TotalAmount += Convert.ToDecimal(dgDetail.Rows[i].Cells[6].Value.ToString());
                    TotalAmountPF += Convert.ToDecimal(dgDetail.Rows[i].Cells[8].Value.ToString());
                }
                dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[2].Value = TotalQutity;
                dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[3].Value = TotalAmount;
                dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[4].Value = TotalAmountPF;
            }

        }
        //转为正式订单按钮事件处理
        private void tsChangeCS_Click(object sender, EventArgs e)
        {
            //如果处理单张订单
            if (tsOption.SelectedIndex == 0)
            {
                // In single mode, the order converted is whichever dgMain row holds the current
                // cell.
                if (!chuliOrders())//销售开单拆分，失败时已提示错误
                {
                    return;
                }

                MessageBox.Show("转换成功，谢谢使用本软件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
            else//处理全部
            {
                // Each successful chuliOrders call removes row 0, and the next order moves into row
                // 0. A failed conversion keeps its row, so the loop stops there.
                while (dgMain.Rows.Count > 0)
                {
                    //得到当前行,处理当前行
                    dgMain.CurrentCell = dgMain.Rows[0].Cells[0];

                    if (!chuliOrders())//销售开单拆分
                    {
                        return;
                    }

                }


                // Reached only when the loop ended with an empty grid, that is, after every listed
                // order converted.
                MessageBox.Show("转换成功，谢谢使用本软件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }


        }
        //将预定单转为销售正式单，成功时返回true
        private bool chuliOrders()
        {
            // All database writes below go through cmd, on one connection and one transaction, so
            // they commit together or are rolled back together when any step throws. The
            // CompanySetup read uses SQLConnString.GetTable rather than cmd.
            bool converted = false;
            SqlConnection myconn = new SqlConnection();
            myconn.ConnectionString = SQLConnString.MyConnString();
            myconn.Open();

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = myconn;
            SqlTransaction myTransaction = myconn.BeginTransaction();
            cmd.Transaction = myTransaction;
            try
            {
                string OrdersNumber;//获得销售单号
                OrdersNumber = dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString();

                // Marks the source reservation as processed while @OrdersNumber still holds the
                // original ID. The parameter is reassigned below, so this statement must run
                // first.
                cmd.CommandText = "Update YDOrders set ChuLiState=1 where YDOrdersID=@OrdersNumber";
                cmd.Parameters.AddWithValue("@OrdersNumber", OrdersNumber);
                cmd.ExecuteNonQuery();

                //生成回款单
                string prefix = OrdersNumber.Substring(0, OrdersNumber.Length - 16);
                // The new ID keeps everything before the last 16 characters plus the last 14
                // characters, replacing the two characters between them with "ZS". Example: "AB",
                // then "YD", then 14 digits becomes "AB", then "ZS", then the same 14 digits. An
                // ID shorter than 16 characters makes Substring throw, which rolls the transaction
                // back.
                OrdersNumber = OrdersNumber.Substring(OrdersNumber.Length - 14);
                OrdersNumber = prefix + "ZS" + OrdersNumber;
                // From here on, every statement uses the new ID: the yinshouOrders row, the new
                // YDOrders row, its YDDetail lines and the PlayDate update.
                cmd.Parameters["@OrdersNumber"].Value = OrdersNumber;

                cmd.CommandText = "Insert into yinshouOrders(YDOrdersID) values(@OrdersNumber)";
                cmd.ExecuteNonQuery();

                //插入主表
                int cid = 0;
                // The customer comes from hidden cell 7, and the totals come from cells 2 to 4 of
                // the current row.
                cid = Convert.ToInt32(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[7].Value.ToString());
                string yddate = DateTime.Now.ToString();
                int pid = 4;//付款方式，默认为欠款
                int uid = Convert.ToInt32(gsInfo.UserID);
                int sid = 2;//已审核
                decimal sumQutity = Convert.ToDecimal(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[2].Value.ToString());
                decimal sumAmount = Convert.ToDecimal(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[3].Value.ToString());
                decimal sumAmountPF = Convert.ToDecimal(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[4].Value.ToString());

                int iInputstate = 0;//处理状态

                cmd.CommandText = "Insert into YDOrders(YDOrdersID,CustomerID,YDDate,PlayWayID,ComUserID,StateID,TotalQutity,TotalAmount,TotalAmountPF,ChuLiState) values (@OrdersNumber,"
                    + cid + ",'" + yddate + "'," + pid + "," + uid + "," + sid + "," +
                    sumQutity + "," + sumAmount + "," + sumAmountPF + "," + iInputstate + ")";
                cmd.ExecuteNonQuery();


                //插入子表
                //如果记录行大于0
                if (dgDetail.Rows.Count > 0)
                {
                    //子表里的记录逐条插入，而不是用UNION一次性插入
                    for (int i = 0; i < dgDetail.Rows.Count; i++)
                    {
                        // The lines copied are the ones shown in dgDetail, which are the current
                        // order's lines only if dgMain_CellEnter has loaded them for that row.
                        int productid = Convert.ToInt32(dgDetail.Rows[i].Cells[1].Value.ToString());
                        decimal amount = Convert.ToDecimal(dgDetail.Rows[i].Cells[4].Value.ToString());
                        decimal price = Convert.ToDecimal(dgDetail.Rows[i].Cells[5].Value.ToString());
                        decimal total = Convert.ToDecimal(dgDetail.Rows[i].Cells[6].Value.ToString());
                        decimal pricepf = Convert.ToDecimal(dgDetail.Rows[i].Cells[7].Value.ToString());
                        decimal totalpf = Convert.ToDecimal(dgDetail.Rows[i].Cells[8].Value.ToString());
                        cmd.CommandText = "Insert into YDDetail(YDOrdersID,ProductID,ProductAmount,ProductPrice,ProductTotal,ProductPricePF,ProductTotalPF) values(@OrdersNumber," + productid + "," + amount + "," + price + "," +
                                            total + "," + pricepf + "," + totalpf + ")";
                        cmd.ExecuteNonQuery();
                    }
                }
                //更新到期日期
                int day = 0;
                DataTable myDt = new DataTable();
                string strSql;
                strSql = "select QKDayNumber from CompanySetup where SetupID=1";
                myDt = SQLConnString.GetTable(strSql);
                // QKDayNumber is the number of days added to now to give PlayDate; for example, 30
                // gives a date 30 days from now. An empty result makes Rows[0] throw, and the
                // transaction rolls back.
                day = Convert.ToInt16(myDt.Rows[0].ItemArray[0].ToString());

                cmd.CommandText = "Update YDOrders set PlayDate='" + DateTime.Now.AddDays(day).ToString() + "' where YDOrdersID=@OrdersNumber";
                cmd.ExecuteNonQuery();

                myTransaction.Commit();
                // converted becomes true only after Commit succeeds.
                converted = true;

                // The row is removed only after commit, so a failed conversion keeps its row;
                // CountTotal then recounts the orders that remain.
                DataEdit.RemoveCurrentRow(dgMain);

                CountTotal();
            }
            catch (System.Exception ex)
            {
                // On any exception, the exception's type and message are shown in two boxes and
                // then a rollback is attempted. A failing rollback is reported the same way, and
                // the method returns false.
                MessageBox.Show(ex.GetType().ToString());
                MessageBox.Show(ex.Message.ToString());
                try
                {
                    myTransaction.Rollback();
                }
                catch (System.Exception ex1)
                {
                    MessageBox.Show(ex1.GetType().ToString());
                    MessageBox.Show(ex1.Message.ToString());
                }
            }
            finally
            {
                // The connection is closed whether the transaction committed or rolled back.
                myconn.Close();
                cmd.Dispose();

            }


            // Runs after success or failure. When no orders remain, the detail grid is unbound and
            // the actions are disabled, as in getMainOrders.
            if (dgMain.Rows.Count == 0)
            {
                dgDetail.DataSource = null;
                groupBox1.Text = "订单明细";

                lblMainInfo.Text = "没有未处理的预订订单！";
                tsAddProduct.Enabled = false;
                tsSave.Enabled = false;
                tsChangeCS.Enabled = false;
                tsPrint.Enabled = false;
                contextMenuStrip1.Enabled = false;
            }
            return converted;
        }

        //保存功能，
        private void tsSave_Click(object sender, EventArgs e)
        {
            //没有订单时，调用此事件会出错；没有明细时只保存主表的合计
            if (dgMain.Rows.Count > 0)
            {
                DataEdit myEdit = null;

                // EndEdit commits a cell that is still being edited, so its value and the totals
                // recomputed by dgDetail_CellEndEdit are what the loop reads.
                dgDetail.EndEdit();

                //更新子表
                for (int i = 0; i < dgDetail.Rows.Count; i++)
                {

                    myEdit = new DataEdit();
                    // Each line is matched by the current order ID and its ProductID, and every
                    // column that can change in the grid is written.
                    myEdit.StrSQL = "Update YDDetail set ProductAmount=" + Convert.ToDecimal(dgDetail.Rows[i].Cells[4].Value.ToString())
                                    + ",ProductPrice=" + Convert.ToDecimal(dgDetail.Rows[i].Cells[5].Value.ToString())
                                    + ",ProductTotal=" + Convert.ToDecimal(dgDetail.Rows[i].Cells[6].Value.ToString())
                                    + ",ProductPricePF=" + Convert.ToDecimal(dgDetail.Rows[i].Cells[7].Value.ToString())
                                    + ",ProductTotalPF=" + Convert.ToDecimal(dgDetail.Rows[i].Cells[8].Value.ToString())
                                    + " where YDOrdersID='" + SqlLiteral(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString())
                                    + "' and ProductID=" + Convert.ToInt32(dgDetail.Rows[i].Cells[1].Value.ToString()) + "";

                    myEdit.AddOrModifyOrDelete(true);
                }

                myEdit = new DataEdit();
                int rowsNumber = dgMain.CurrentCell.RowIndex;
                // The order totals come from dgMain cells 2 to 4, which GetAmountAndQutity keeps
                // current.
                myEdit.StrSQL = "Update YDOrders set TotalQutity=" + Convert.ToDecimal(dgMain.Rows[rowsNumber].Cells[2].Value.ToString()) +
                                ",TotalAmount=" + Convert.ToDecimal(dgMain.Rows[rowsNumber].Cells[3].Value.ToString()) +
                                ",TotalAmountPF=" + Convert.ToDecimal(dgMain.Rows[rowsNumber].Cells[4].Value.ToString()) +
                                " where YDOrdersID='" + SqlLiteral(dgMain.Rows[rowsNumber].Cells[0].Value.ToString()) + "'";
                myEdit.AddOrModifyOrDelete();
            }


        }

        //修改客户名称
        private void 修改客户名称ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgMain.Rows.Count > 0)
            {
                // Preloads the picker with the current order's customer name.
                comComuser.Text = dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[1].Value.ToString();

                //修改名称框得到datagridview的单元格的位置
                Rectangle rect = dgMain.GetCellDisplayRectangle(dgMain.CurrentCell.ColumnIndex, dgMain.CurrentCell.RowIndex, false);
                // Places the picker over the current row. Its top is the grid top plus the header
                // height plus the cell's Y offset plus 11, its left is past column 0 plus 20, and
                // its width is that of column 1. Example: grid top 14, header 25 and cell Y 50
                // give a top of 100.
                int y1 = dgMain.Top + dgMain.ColumnHeadersHeight + rect.Y + 11;
                comComuser.Left = dgMain.Left + dgMain.Columns[0].Width + 20;
                comComuser.Top = y1;
                comComuser.Width = dgMain.Columns[1].Width;
                comComuser.Visible = true;
            }


        }
        //处理选择更改
        private void comComuser_SelectedValueChanged(object sender, EventArgs e)
        {
            //窗体加载完成后才处理
            if (loadbl)
            {
                if (comComuser.Items.Count > 0)
                {
                    DataEdit mycmd = new DataEdit();
                    // Writes the newly selected CustomerID for the current order, hides the
                    // picker, then copies the displayed name into customer name cell 1.
                    mycmd.StrSQL = "Update YDOrders set CustomerID=" + Convert.ToInt32(comComuser.SelectedValue.ToString()) + " where YDOrdersID='" + SqlLiteral(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString()) + "'";
                    comComuser.Visible = false;

                    mycmd.AddOrModifyOrDelete(true);
                    //更新客户名称
                    dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[1].Value = comComuser.Text;
                }
            }
        }
        //删除数据功能
        private void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgMain.Rows.Count > 0)
            {
                if ((MessageBox.Show("删除之后不能恢复，真的要删除客户名称为【" + dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[1].Value.ToString() + "】的所有数据吗？", "删除确认", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes))
                {
                    // Deletes the order's detail lines before the order row itself, then removes
                    // the grid row and recomputes the summary.
                    string SalesNumber = dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString();
                    DataEdit mycmd = new DataEdit();
                    mycmd.StrSQL = "delete from YDDetail where YDOrdersID='" + SqlLiteral(SalesNumber) + "'";
                    mycmd.AddOrModifyOrDelete(true);
                    mycmd.StrSQL = "delete from YDOrders where YDOrdersID='" + SqlLiteral(SalesNumber) + "'";
                    mycmd.AddOrModifyOrDelete(true);
                    DataEdit.RemoveCurrentRow(dgMain);
                    CountTotal();

                    // The same empty-grid reset as at the end of chuliOrders.
                    if (dgMain.Rows.Count == 0)
                    {
                        dgDetail.DataSource = null;
                        groupBox1.Text = "订单明细";

                        lblMainInfo.Text = "没有未处理的预订订单！";
                        tsAddProduct.Enabled = false;
                        tsSave.Enabled = false;
                        tsChangeCS.Enabled = false;
                        tsPrint.Enabled = false;
                        contextMenuStrip1.Enabled = false;
                    }
                }

            }

        }
        //删除全部数据
        private void 删除全部数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgMain.Rows.Count > 0)
            {
                if ((MessageBox.Show("删除之后不能恢复，真的要删除客户所有数据吗？", "删除确认", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes))
                {
                    //先删除子表
                    for (int i = 0; i < dgMain.Rows.Count; i++)
                    {
                        // Order IDs are read while dgMain is still bound; each order's details are
                        // deleted before the order itself, and only then is the grid unbound.
                        string SalesNumber = dgMain.Rows[i].Cells[0].Value.ToString();
                        DataEdit mycmd = new DataEdit();
                        mycmd.StrSQL = "delete from YDDetail where YDOrdersID='" + SqlLiteral(SalesNumber) + "'";
                        mycmd.AddOrModifyOrDelete(true);
                        mycmd.StrSQL = "delete from YDOrders where YDOrdersID='" + SqlLiteral(SalesNumber) + "'";
                        mycmd.AddOrModifyOrDelete(true);

                    }
                    dgMain.DataSource = null;

                    lblMainInfo.Text = "没有未处理的预订订单！";
                    tsAddProduct.Enabled = false;
                    tsSave.Enabled = false;
                    tsChangeCS.Enabled = false;
                    tsPrint.Enabled = false;
                    contextMenuStrip1.Enabled = false;

                    dgDetail.DataSource = null;
                    groupBox1.Text = "订单明细";

                    // With the grid unbound there are no rows, so CountTotal shows zero orders and
                    // zero totals.
                    CountTotal();
                }

            }
        }
        //删除当前行
        private void 删除当前行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgDetail.Rows.Count > 0)
            {
                if ((MessageBox.Show("删除之后不能恢复，真的要删除产品名称为【" + dgDetail.Rows[dgDetail.CurrentCell.RowIndex].Cells[2].Value.ToString() + "】的所有数据吗？", "删除确认", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes))
                {
                    //发生删除行时
                    string SalesNumber = dgDetail.Rows[dgDetail.CurrentCell.RowIndex].Cells[0].Value.ToString();
                    DataEdit mycmd = new DataEdit();
                    // The line is identified by its order ID (detail column 0) and its ProductID
                    // (column 1).
                    mycmd.StrSQL = "delete from YDDetail where YDOrdersID='" + SqlLiteral(SalesNumber) + "' and ProductID=" + Convert.ToInt32(dgDetail.Rows[dgDetail.CurrentCell.RowIndex].Cells[1].Value.ToString()) + "";
                    mycmd.AddOrModifyOrDelete(true);
                    DataEdit.RemoveCurrentRow(dgDetail);
                    GetAmountAndQutity();
                    CountTotal();
                    // Calling tsSave_Click writes the recomputed order totals and the remaining
                    // lines to the database, since the delete above removed only the detail row.
                    tsSave_Click(null, null);
                }

            }
        }
        //报表按钮事件处理
        private void tsReports_Click(object sender, EventArgs e)
        {
            //加载报表，修改设计
            //加载首先启动报表文件
            string fileStr = Application.StartupPath + "\\PrintData" + "\\" + "YDStyle.mrt";
            // Opens the Stimulsoft designer on YDStyle.mrt in the PrintData folder beside the
            // executable; tsPrint_Click prints with the same file.
            Stimulsoft.Report.StiReport myReport = new Stimulsoft.Report.StiReport();
            myReport.Load(fileStr);
            myReport.Design();
        }
        //打印当前预订订单
        private void tsPrint_Click(object sender, EventArgs e)
        {
            // The template path and both grids are passed, so the printout uses the current order
            // together with the lines loaded for it.
            PrintOrder.PrintCurrentOrder(Application.StartupPath + "\\PrintData" + "\\" + "YDStyle.mrt", dgMain, dgDetail);
        }
        #endregion


    }
}
