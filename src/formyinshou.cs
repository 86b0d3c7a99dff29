/*
 * A Windows Forms window for managing unpaid receivables. getMainOrders fills dgMain with orders
 * that have StateID 2 and a matching yinshouOrders row. dgMain_CellEnter then fills dgDetail with
 * the selected order's line items. tsChangeCS_Click calls chulizsorder, which reads both grids to
 * settle the selected order inside one SQL transaction, and then reloads the list. Column widths
 * for both grids are saved on closing and read back whenever each grid is filled.
 */
namespace seltanix
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class formyinshou : Form
    {
        private ToolStrip toolStrip1;
        private ToolStripButton tsSave;
        private ToolStripButton tsReports;
        private ToolStripButton tsPrint;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tsChangeCS;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsClose;
        private GroupBox groupBox1;
        /// <summary>
        /// Holds the line items of the order selected in dgMain. chulizsorder copies its rows by
        /// cell position, so its column layout must match the one dgMain_CellEnter builds.
        /// </summary>
        private DataGridView dgDetail;
        private GroupBox gBMain;
        /// <summary>
        /// Holds the receivables list. Its cell positions follow the column order of the SELECT in
        /// getMainOrders, and chulizsorder and dgMain_CellEnter both read it by those positions.
        /// </summary>
        private DataGridView dgMain;
        private Label lblMainInfo;
        private Label lbldetail;
        private Panel panel1;
        private Panel panel2;
        /// <summary>
        /// InitializeComponent never assigns this field, so it stays null and the null check in
        /// Dispose skips it.
        /// </summary>
        private IContainer components = null;

        public formyinshou()
        {
            // Creates the controls and wires the Load, FormClosing, CellEnter and toolbar Click
            // handlers. The first data load therefore happens in formyinshou_Load, not here.
            this.InitializeComponent();
        }

        /// <summary>
        /// Settles the currently selected receivable in one transaction. It stamps a paid note on
        /// the original order, removes the order from yinshouOrders, and inserts a settled copy of
        /// the order and its line items under a derived key. Any exception, including a failed
        /// conversion of a grid cell, rolls back all of these steps, and false is returned.
        /// </summary>
        private bool chulizsorder()
        {
            bool done = false;
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = SQLConnString.MyConnString();
            // The connection is opened before the try block, so a failure to open is not caught in
            // this method and reaches the caller.
            connection.Open();
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            SqlTransaction transaction = connection.BeginTransaction();
            // The command must be enlisted in the transaction. SqlClient rejects commands on a
            // connection with a pending transaction unless their Transaction property is set.
            command.Transaction = transaction;
            try
            {
                // The UPDATE and DELETE below must run before `ordersid` is reassigned further down.
                // They target the original order, while the INSERTs that follow use the derived
                // "CJ" key.
                string ordersid = this.dgMain.Rows[this.dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString();
                command.CommandText = "Update YDOrders set YDOrersSay=@say  where YDOrdersID=@id";
                command.Parameters.Clear();
                // The note uses DateTime.Now in the current culture's default format, so its exact
                // text depends on the machine's regional settings.
                command.Parameters.AddWithValue("@say", "于" + DateTime.Now.ToString() + "付清此款！");
                command.Parameters.AddWithValue("@id", ordersid);
                command.ExecuteNonQuery();
                command.CommandText = "delete from yinshouOrders where YDOrdersID=@id";
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@id", ordersid);
                command.ExecuteNonQuery();
                // The derived key keeps everything except the last 16 characters and the last 14
                // characters, and puts "CJ" in place of the two characters between them. For
                // example, a 20-character id "ABCDXY" plus 14 digits becomes "ABCDCJ" plus the
                // same 14 digits. An id shorter than 16 characters makes Substring throw, which
                // rolls everything back.
                string prefix = ordersid.Substring(0, ordersid.Length - 16);
                string timestamp = ordersid.Substring(ordersid.Length - 14);
                ordersid = prefix + "CJ" + timestamp;
                // These cell indexes follow the SELECT in getMainOrders: 2 TotalQutity, 3
                // TotalAmount, 4 TotalAmountPF, 6 YDDate, 7 CustomerID. Hidden columns still carry
                // their values.
                int customerid = Convert.ToInt32(this.dgMain.Rows[this.dgMain.CurrentCell.RowIndex].Cells[7].Value.ToString());
                string playdate = DateTime.Now.ToString();
                // PlayWayID 6, StateID 3 and ChuLiState 1 are fixed for every settled copy.
                // Because getMainOrders lists only StateID 2, the copy never shows up in this
                // form's list.
                int playwayid = 6;
                // Convert.ToInt32 throws if gsInfo.UserID is not numeric, and that failure rolls
                // back the UPDATE and DELETE above.
                int comuserid = Convert.ToInt32(gsInfo.UserID);
                int stateid = 3;
                decimal totalq = Convert.ToDecimal(this.dgMain.Rows[this.dgMain.CurrentCell.RowIndex].Cells[2].Value.ToString());
                decimal totala = Convert.ToDecimal(this.dgMain.Rows[this.dgMain.CurrentCell.RowIndex].Cells[3].Value.ToString());
                decimal totalapf = Convert.ToDecimal(this.dgMain.Rows[this.dgMain.CurrentCell.RowIndex].Cells[4].Value.ToString());
                string yddate = this.dgMain.Rows[this.dgMain.CurrentCell.RowIndex].Cells[6].Value.ToString();
                int chuliid = 1;
                command.CommandText = "Insert into YDOrders(YDOrdersID,CustomerID,YDDate,PlayWayID,PlayDate,ComUserID,StateID,TotalQutity,TotalAmount,TotalAmountPF,ChuLiState) values (@id,@customer,@yddate,@playway,@playdate,@user,@state,@qty,@amount,@amountpf,@chuli)";
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@id", ordersid);
                command.Parameters.AddWithValue("@customer", customerid);
                command.Parameters.AddWithValue("@yddate", yddate);
                command.Parameters.AddWithValue("@playway", playwayid);
                command.Parameters.AddWithValue("@playdate", playdate);
                command.Parameters.AddWithValue("@user", comuserid);
                command.Parameters.AddWithValue("@state", stateid);
                command.Parameters.AddWithValue("@qty", totalq);
                command.Parameters.AddWithValue("@amount", totala);
                command.Parameters.AddWithValue("@amountpf", totalapf);
                command.Parameters.AddWithValue("@chuli", chuliid);
                command.ExecuteNonQuery();
                // The line items are copied from dgDetail rather than re-read from the database.
                // This relies on dgDetail still holding the selected order's items, which
                // dgMain_CellEnter loads. The cell indexes follow detailTable's column order there: 1
                // product id, 4 quantity, 5 price, 6 total, 7 wholesale price, 8 wholesale total.
                if (this.dgDetail.Rows.Count > 0)
                {
                    // Each detail row becomes one YDDetail insert under the derived key. If
                    // dgDetail is empty, the settled order is still inserted but has no line
                    // items.
                    for (int i = 0; i < this.dgDetail.Rows.Count; i++)
                    {
                        int pid = Convert.ToInt32(this.dgDetail.Rows[i].Cells[1].Value.ToString());
                        decimal amount = Convert.ToDecimal(this.dgDetail.Rows[i].Cells[4].Value.ToString());
                        decimal price = Convert.ToDecimal(this.dgDetail.Rows[i].Cells[5].Value.ToString());
                        decimal total = Convert.ToDecimal(this.dgDetail.Rows[i].Cells[6].Value.ToString());
                        decimal pricepf = Convert.ToDecimal(this.dgDetail.Rows[i].Cells[7].Value.ToString());
                        decimal totalpf = Convert.ToDecimal(this.dgDetail.Rows[i].Cells[8].Value.ToString());
                        command.CommandText = "Insert into YDDetail(YDOrdersID,ProductID,ProductAmount,ProductPrice,ProductTotal,ProductPricePF,ProductTotalPF) values(@id,@product,@amount,@price,@total,@pricepf,@totalpf)";
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("@id", ordersid);
                        command.Parameters.AddWithValue("@product", pid);
                        command.Parameters.AddWithValue("@amount", amount);
                        command.Parameters.AddWithValue("@price", price);
                        command.Parameters.AddWithValue("@total", total);
                        command.Parameters.AddWithValue("@pricepf", pricepf);
                        command.Parameters.AddWithValue("@totalpf", totalpf);
                        command.ExecuteNonQuery();
                    }
                }
                // Nothing is visible to other connections until this commit, so a failure at any
                // earlier step leaves the original order, its note and its yinshouOrders row
                // unchanged.
                transaction.Commit();
                // The grid row is removed only after the commit has succeeded, so a rollback
                // leaves dgMain as it was.
                DataEdit.RemoveCurrentRow(this.dgMain);
                done = true;
            }
            catch (Exception exception)
            {
                // The exception type and message are shown in two separate boxes before the
                // rollback is attempted.
                MessageBox.Show(exception.GetType().ToString());
                MessageBox.Show(exception.Message.ToString());
                try
                {
                    // If the rollback itself fails, its error is also shown, and the method still
                    // returns false.
                    transaction.Rollback();
                }
                catch (Exception exception2)
                {
                    MessageBox.Show(exception2.GetType().ToString());
                    MessageBox.Show(exception2.Message.ToString());
                }
            }
            finally
            {
                // This runs on success and on failure, so the connection is closed whether the
                // transaction was committed or rolled back.
                connection.Close();
                command.Dispose();
            }
            return done;
        }

        /// <summary>
        /// Adds up TotalQutity and TotalAmountPF by column name over every dgMain row and writes
        /// the count and sums to lblMainInfo. For example, rows with quantities 3 and 5 and amounts
        /// 10.00 and 20.50 give a count of 2, a quantity of 8 and a currency amount of 30.50. A
        /// DBNull cell becomes an empty string, and Convert.ToDecimal throws on it.
        /// </summary>
        private void CountTotal()
        {
            decimal totalQutity = 0M;
            decimal totalAmountPF = 0M;
            for (int i = 0; i < this.dgMain.Rows.Count; i++)
            {
                totalQutity += Convert.ToDecimal(this.dgMain.Rows[i].Cells["TotalQutity"].Value.ToString());
                totalAmountPF += Convert.ToDecimal(this.dgMain.Rows[i].Cells["TotalAmountPF"].Value.ToString());
            }
            // The "C" format uses the current culture's currency symbol and decimal places.
            this.lblMainInfo.Text = "欠款共" + this.dgMain.Rows.Count.ToString() + "条  累计【数量：" + totalQutity.ToString() + "  金额：" + totalAmountPF.ToString("C") + "】";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// These keys are the same ones that ReadColWidth uses in getMainOrders and
        /// dgMain_CellEnter, so widths changed by the user are restored the next time the form
        /// opens.
        /// </summary>
        private void formyinshou_FormClosing(object sender, FormClosingEventArgs e)
        {
            DataEdit edit = new DataEdit();
            edit.SaveColWidth(this.dgMain, "yinshouOrders");
            edit.SaveColWidth(this.dgDetail, "yinshouOrderDetail");
        }

        private void formyinshou_Load(object sender, EventArgs e)
        {
            // The list is loaded here rather than in the constructor, so the query runs only when
            // the form is actually shown.
            this.getMainOrders();
        }

        /// <summary>
        /// Reloads the receivables list from the database. The inner join on yinshouOrders means an
        /// order drops out as soon as chulizsorder deletes its yinshouOrders row. The settle and
        /// print buttons are enabled only when at least one row comes back.
        /// </summary>
        private void getMainOrders()
        {
            DataTable table = new DataTable();
            // The column order here sets the cell indexes that chulizsorder and dgMain_CellEnter
            // read: 0 order id, 1 customer name, 2 quantity, 3 amount, 4 wholesale amount, 5 user
            // name, 6 date, 7 customer id, 8 payment way name.
            string strSqlq = "select YDOrders.YDOrdersID,CustomerName,TotalQutity,TotalAmount,TotalAmountPF,ComUserName,YDDate,YDOrders.CustomerID,PlayWayName from YDOrders,yinshouOrders,Customer,ComUsers,PlayWay where (YDOrders.CustomerID=Customer.CustomerID) and (ComUsers.ComUserID=YDOrders.ComUserID) and (YDOrders.PlayWayID=PlayWay.PlayWayID) and(yinshouOrders.YDOrdersID=YDOrders.YDOrdersID) and StateID=2";
            table = SQLConnString.GetTable(strSqlq);
            this.dgMain.DataSource = table;
            this.dgMain.Columns["YDOrdersID"].HeaderText = "正式订单编号";
            this.dgMain.Columns["CustomerName"].HeaderText = "客户名称";
            this.dgMain.Columns["TotalQutity"].HeaderText = "数量";
            this.dgMain.Columns["TotalAmount"].HeaderText = "进货金额";
            this.dgMain.Columns["TotalAmount"].DefaultCellStyle.Format = "C";
            this.dgMain.Columns["TotalAmount"].Visible = false;
            this.dgMain.Columns["TotalAmountPF"].HeaderText = "金额";
            this.dgMain.Columns["TotalAmountPF"].DefaultCellStyle.Format = "C";
            this.dgMain.Columns["YDDate"].HeaderText = "日期";
            this.dgMain.Columns["YDDate"].Visible = false;
            this.dgMain.Columns["ComUserName"].HeaderText = "经办人";
            this.dgMain.Columns["ComUserName"].Visible = false;
            this.dgMain.Columns["CustomerID"].HeaderText = "客户ID";
            this.dgMain.Columns["CustomerID"].Visible = false;
            this.dgMain.Columns["PlayWayName"].HeaderText = "付款方式";
            // tsSave's Enabled state changes here, but InitializeComponent hides it, so only
            // tsChangeCS and tsPrint are effectively switched.
            if (table.Rows.Count > 0)
            {
                this.tsSave.Enabled = true;
                this.tsChangeCS.Enabled = true;
                this.tsPrint.Enabled = true;
                this.CountTotal();
            }
            else
            {
                this.lblMainInfo.Text = "没有未处理的应收款项！";
                this.tsSave.Enabled = false;
                this.tsChangeCS.Enabled = false;
                this.tsPrint.Enabled = false;
            }
            // Widths are applied after the columns exist and after the captions and visibility
            // have been set.
            new DataEdit().ReadColWidth(this.dgMain, "yinshouOrders");
        }

        /// <summary>
        /// Lays out the toolbar and the two grids. Docking runs from the last added control to the
        /// first: toolStrip1 and panel1 dock at the top, then gBMain and panel2 dock on the left,
        /// and groupBox1 fills what is left. tsSave and tsReports start hidden, and dgMain is
        /// read-only with full-row selection.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(formyinshou));
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            DataGridViewCellStyle style2 = new DataGridViewCellStyle();
            DataGridViewCellStyle style3 = new DataGridViewCellStyle();
            DataGridViewCellStyle style4 = new DataGridViewCellStyle();
            this.toolStrip1 = new ToolStrip();
            this.tsSave = new ToolStripButton();
            this.tsReports = new ToolStripButton();
            this.tsPrint = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.tsChangeCS = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tsClose = new ToolStripButton();
            this.groupBox1 = new GroupBox();
            this.dgDetail = new DataGridView();
            this.lbldetail = new Label();
            this.gBMain = new GroupBox();
            this.dgMain = new DataGridView();
            this.lblMainInfo = new Label();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.toolStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)this.dgDetail).BeginInit();
            this.gBMain.SuspendLayout();
            ((ISupportInitialize)this.dgMain).BeginInit();
            base.SuspendLayout();
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.tsSave, this.tsReports, this.tsPrint, this.toolStripSeparator2, this.tsChangeCS, this.toolStripSeparator1, this.tsClose });
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Margin = new Padding(3);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new Padding(0);
            this.toolStrip1.Size = new Size(892, 30);
            this.toolStrip1.TabIndex = 38;
            this.toolStrip1.Text = "toolStrip1";
            this.tsSave.AutoToolTip = false;
            this.tsSave.Image = Properties.Resources.saveHS;            
            this.tsSave.ImageTransparentColor = Color.Magenta;
            this.tsSave.Name = "tsSave";
            this.tsSave.Size = new Size(67, 27);
            this.tsSave.Text = "保存(&S)";
            this.tsSave.Visible = false;
            this.tsReports.AutoToolTip = false;
            this.tsReports.Image = Properties.Resources.EditTableHS;
            this.tsReports.ImageTransparentColor = Color.Magenta;
            this.tsReports.Name = "tsReports";
            this.tsReports.Size = new Size(73, 27);
            this.tsReports.Text = "报表设计";
            this.tsReports.Visible = false;
            this.tsPrint.AutoToolTip = false;
            this.tsPrint.Image = Properties.Resources.PrintHS;
            this.tsPrint.ImageTransparentColor = Color.Magenta;
            this.tsPrint.Name = "tsPrint";
            this.tsPrint.Size = new Size(67, 27);
            this.tsPrint.Text = "打印(&P)";
            this.tsPrint.Click += new EventHandler(this.tsPrint_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 30);
            this.tsChangeCS.AutoToolTip = false;
            this.tsChangeCS.Image = (Image) resources.GetObject("tsChangeCS.Image");
            this.tsChangeCS.ImageTransparentColor = Color.Magenta;
            this.tsChangeCS.Name = "tsChangeCS";
            this.tsChangeCS.Size = new Size(91, 27);
            this.tsChangeCS.Text = "收款确认(&Z)";
            this.tsChangeCS.Click += new EventHandler(this.tsChangeCS_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 30);
            this.tsClose.AutoToolTip = false;
            this.tsClose.Image = Properties.Resources.exit;
            this.tsClose.ImageTransparentColor = Color.Magenta;
            this.tsClose.Name = "tsClose";
            this.tsClose.Size = new Size(67, 27);
            this.tsClose.Text = "关闭(&C)";
            this.tsClose.Click += new EventHandler(this.tsClose_Click);
            this.groupBox1.BackColor = Color.Transparent;
            this.groupBox1.Controls.Add(this.dgDetail);
            this.groupBox1.Controls.Add(this.lbldetail);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(426, 36);
            this.groupBox1.Margin = new Padding(0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(6, 0, 6, 1);
            this.groupBox1.Size = new Size(466, 515);
            this.groupBox1.TabIndex = 48;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "欠款明细";
            this.dgDetail.AllowUserToAddRows = false;
            this.dgDetail.AllowUserToDeleteRows = false;
            this.dgDetail.AllowUserToResizeRows = false;
            style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style.BackColor = Color.AliceBlue;
            this.dgDetail.AlternatingRowsDefaultCellStyle = style;
            this.dgDetail.ColumnHeadersHeight = 25;
            this.dgDetail.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            style2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style2.BackColor = SystemColors.Window;
            style2.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            style2.ForeColor = SystemColors.ControlText;
            style2.SelectionBackColor = SystemColors.Highlight;
            style2.SelectionForeColor = SystemColors.HighlightText;
            style2.WrapMode = DataGridViewTriState.False;
            this.dgDetail.DefaultCellStyle = style2;
            this.dgDetail.Dock = DockStyle.Fill;
            this.dgDetail.Location = new Point(6, 14);
            this.dgDetail.Name = "dgDetail";
            this.dgDetail.RowHeadersWidth = 20;
            this.dgDetail.RowTemplate.Height = 25;
            this.dgDetail.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgDetail.Size = new Size(454, 477);
            this.dgDetail.TabIndex = 36;
            this.lbldetail.Dock = DockStyle.Bottom;
            this.lbldetail.Location = new Point(6, 491);
            this.lbldetail.Margin = new Padding(3, 0, 3, 3);
            this.lbldetail.Name = "lbldetail";
            this.lbldetail.Size = new Size(454, 23);
            this.lbldetail.TabIndex = 46;
            this.lbldetail.TextAlign = ContentAlignment.MiddleLeft;
            this.gBMain.BackColor = Color.Transparent;
            this.gBMain.Controls.Add(this.dgMain);
            this.gBMain.Controls.Add(this.lblMainInfo);
            this.gBMain.Dock = DockStyle.Left;
            this.gBMain.Location = new Point(0, 36);
            this.gBMain.Margin = new Padding(0);
            this.gBMain.Name = "gBMain";
            this.gBMain.Padding = new Padding(6, 0, 6, 1);
            this.gBMain.Size = new Size(420, 515);
            this.gBMain.TabIndex = 47;
            this.gBMain.TabStop = false;
            this.gBMain.Text = "应收款列表";
            this.dgMain.AllowUserToAddRows = false;
            this.dgMain.AllowUserToDeleteRows = false;
            this.dgMain.AllowUserToResizeRows = false;
            style3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style3.BackColor = Color.AliceBlue;
            this.dgMain.AlternatingRowsDefaultCellStyle = style3;
            this.dgMain.ColumnHeadersHeight = 25;
            this.dgMain.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            style4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style4.BackColor = SystemColors.Window;
            style4.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            style4.ForeColor = SystemColors.ControlText;
            style4.SelectionBackColor = SystemColors.Highlight;
            style4.SelectionForeColor = SystemColors.HighlightText;
            style4.WrapMode = DataGridViewTriState.False;
            this.dgMain.DefaultCellStyle = style4;
            this.dgMain.Dock = DockStyle.Fill;
            this.dgMain.Location = new Point(6, 14);
            this.dgMain.Name = "dgMain";
            this.dgMain.ReadOnly = true;
            this.dgMain.RowHeadersWidth = 20;
            this.dgMain.RowTemplate.Height = 25;
            this.dgMain.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgMain.Size = new Size(408, 477);
            this.dgMain.TabIndex = 44;
            this.dgMain.CellEnter += new DataGridViewCellEventHandler(this.dgMain_CellEnter);
            this.lblMainInfo.Dock = DockStyle.Bottom;
            this.lblMainInfo.Location = new Point(6, 491);
            this.lblMainInfo.Margin = new Padding(3, 0, 3, 3);
            this.lblMainInfo.Name = "lblMainInfo";
            this.lblMainInfo.Size = new Size(408, 23);
            this.lblMainInfo.TabIndex = 45;
            this.lblMainInfo.TextAlign = ContentAlignment.MiddleLeft;
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(892, 6);
            this.panel1.TabIndex = 49;
            this.panel2.Dock = DockStyle.Left;
            this.panel2.Location = new Point(420, 36);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(6, 515);
            this.panel2.TabIndex = 50;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(892, 551);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.panel2);
            base.Controls.Add(this.gBMain);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.toolStrip1);
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MinimizeBox = false;
            base.Name = "formyinshou";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "应收管理表";
            base.Load += new EventHandler(this.formyinshou_Load);
            base.FormClosing += new FormClosingEventHandler(this.formyinshou_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((ISupportInitialize)this.dgDetail).EndInit();
            this.gBMain.ResumeLayout(false);
            ((ISupportInitialize)this.dgMain).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The list is rebuilt from the database after settling rather than trusting the grid's
        /// in-memory state. A failed settlement has already shown its error and changes nothing.
        /// </summary>
        private void tsChangeCS_Click(object sender, EventArgs e)
        {
            // Settles whatever row is current in dgMain. If there is no current cell, the error
            // surfaces inside chulizsorder's try block and is shown there.
            if (!this.chulizsorder())
            {
                return;
            }
            this.getMainOrders();
            // Clearing is needed here because dgMain_CellEnter does nothing when dgMain has no
            // rows, so the last settled order's items would otherwise stay in dgDetail.
            if (this.dgMain.Rows.Count == 0)
            {
                this.dgDetail.DataSource = null;
                this.groupBox1.Text = "欠款明细";
                this.lbldetail.Text = "没有明细数据！";
            }
            MessageBox.Show("收款完毕，谢谢使用本软件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        //打印当前应收订单
        private void tsPrint_Click(object sender, EventArgs e)
        {
            // The report template path is built from the application's startup folder. Both grids
            // are passed, so what gets printed is their current content.
            PrintOrder.PrintCurrentOrder(Application.StartupPath + @"\PrintData\ZSStyle.mrt", this.dgMain, this.dgDetail);
        }

        private void tsClose_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which saves the column widths of both grids.
            this.Close();
        }

        /// <summary>
        /// Runs on every cell entered, including moves between cells of the same row, so the detail
        /// query runs again each time. It does nothing while dgMain is empty.
        /// </summary>
        private void dgMain_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataColumn column4;
            DataColumn column5;
            DataColumn column6;
            if (this.dgMain.Rows.Count > 0)
            {
                string ordersid = this.dgMain.Rows[this.dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString();
                // The order id is placed in the SQL text with each single quote doubled, which
                // keeps the value inside the string literal.
                string strSql = "select YDOrdersID, YDDetail.ProductID,ProductName,ProductUnit,ProductAmount,YDDetail.ProductPrice,ProductTotal,YDDetail.ProductPricePF,ProductTotalPF" +
                    " from YDDetail,ProductShuCai where (YDDetail.ProductID=ProductShuCai.ProductID) and  YDOrdersID='" + ordersid.Replace("'", "''") + "'";
                DataTable table = new DataTable();
                table = SQLConnString.GetTable(strSql);
                // detailTable is rebuilt with fixed column positions. chulizsorder reads the detail
                // cells by these indexes, so new columns must be appended at the end.
                DataSet dataSet = new DataSet();
                DataTable detailTable = new DataTable();
                DataColumn column = new DataColumn("订单编号", typeof(string));
                DataColumn column2 = new DataColumn("编号", typeof(int));
                DataColumn column3 = new DataColumn("产品名称", typeof(string));
                column4 = new DataColumn("单位", typeof(string));
                column5 = new DataColumn("实订数量", typeof(decimal));
                column6 = new DataColumn("进货价", typeof(decimal));
                DataColumn column7 = new DataColumn("进货金额", typeof(decimal));
                DataColumn column8 = new DataColumn("批发价", typeof(decimal));
                DataColumn column9 = new DataColumn("批发金额", typeof(decimal));
                detailTable.Columns.Add(column);
                detailTable.Columns.Add(column2);
                detailTable.Columns.Add(column3);
                detailTable.Columns.Add(column4);
                detailTable.Columns.Add(column5);
                detailTable.Columns.Add(column6);
                detailTable.Columns.Add(column7);
                detailTable.Columns.Add(column8);
                detailTable.Columns.Add(column9);
                dataSet.Tables.Add(detailTable);
                // detailTable is bound before its rows are added. The grid's columns are generated
                // from detailTable's nine columns, so grid indexes 0 to 8 match those columns.
                this.dgDetail.DataSource = detailTable;
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = detailTable.NewRow();
                    // ItemArray positions follow the SELECT above: 0 order id, 1 product id, 2
                    // name, 3 unit, 4 quantity, 5 price, 6 total, 7 wholesale price, 8 wholesale
                    // total.
                    row[column] = table.Rows[i].ItemArray[0].ToString();
                    row[column2] = Convert.ToInt32(table.Rows[i].ItemArray[1].ToString());
                    row[column3] = table.Rows[i].ItemArray[2].ToString();
                    row[column4] = table.Rows[i].ItemArray[3].ToString();
                    row[column5] = Convert.ToDecimal(table.Rows[i].ItemArray[4].ToString());
                    row[column6] = Convert.ToDecimal(table.Rows[i].ItemArray[5].ToString());
                    row[column7] = Convert.ToDecimal(table.Rows[i].ItemArray[6].ToString());
                    row[column8] = Convert.ToDecimal(table.Rows[i].ItemArray[7].ToString());
                    row[column9] = Convert.ToDecimal(table.Rows[i].ItemArray[8].ToString());
                    detailTable.Rows.Add(row);
                }
                // AcceptChanges marks the loaded rows as unchanged, so they are not treated as
                // pending additions.
                detailTable.AcceptChanges();
                this.dgDetail.Columns[0].HeaderText = "订单编号";
                // Columns 0, 5 and 6 are hidden but still hold values, and chulizsorder reads
                // columns 5 and 6 by index.
                this.dgDetail.Columns[0].Visible = false;
                this.dgDetail.Columns[1].HeaderText = "编号";
                this.dgDetail.Columns[2].HeaderText = "产品名称";
                this.dgDetail.Columns[3].HeaderText = "单位";
                this.dgDetail.Columns[4].HeaderText = "数量";
                this.dgDetail.Columns[5].HeaderText = "进货价";
                this.dgDetail.Columns[5].DefaultCellStyle.Format = "C";
                this.dgDetail.Columns[5].Visible = false;
                this.dgDetail.Columns[6].HeaderText = "进货金额";
                this.dgDetail.Columns[6].DefaultCellStyle.Format = "C";
                this.dgDetail.Columns[6].Visible = false;
                // Under the "单价" caption the grid shows the wholesale price, and under "金额" the
                // wholesale total.
                this.dgDetail.Columns[7].HeaderText = "单价";
                this.dgDetail.Columns[7].DefaultCellStyle.Format = "C";
                this.dgDetail.Columns[8].HeaderText = "金额";
                this.dgDetail.Columns[8].DefaultCellStyle.Format = "C";
                this.dgDetail.ReadOnly = true;
                new DataEdit().ReadColWidth(this.dgDetail, "yinshouOrderDetail");
                if (this.dgDetail.Rows.Count > 0)
                {
                    // The caption is built from dgMain cells 0 and 1, the order id and the
                    // customer name.
                    this.groupBox1.Text = "订单号【" + this.dgMain.Rows[this.dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString() + "】,客户【" + this.dgMain.Rows[this.dgMain.CurrentCell.RowIndex].Cells[1].Value.ToString() + "】";
                    this.lbldetail.Text = "共有明细数据【" + this.dgDetail.Rows.Count.ToString() + "】条！";
                }
                else
                {
                    this.groupBox1.Text = "欠款明细";
                    this.lbldetail.Text = "没有明细数据！";
                }
            }
        }
    }
}
