namespace seltanix
{
    partial class formOrdersModifyFind
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formOrdersModifyFind));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.dgDetail = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.删除当前行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsAddProduct = new System.Windows.Forms.ToolStripButton();
            this.tsSave = new System.Windows.Forms.ToolStripButton();
            this.tsReports = new System.Windows.Forms.ToolStripButton();
            this.tsPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tsOption = new System.Windows.Forms.ToolStripComboBox();
            this.tsChangeCS = new System.Windows.Forms.ToolStripButton();
            this.tsClose = new System.Windows.Forms.ToolStripButton();
            this.dgMain = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.修改客户名称ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除全部数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gBMain = new System.Windows.Forms.GroupBox();
            this.lblMainInfo = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comComuser = new System.Windows.Forms.ComboBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dgDetail)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMain)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.gBMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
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
            this.dgDetail.ContextMenuStrip = this.contextMenuStrip2;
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
            this.dgDetail.Size = new System.Drawing.Size(662, 253);
            this.dgDetail.TabIndex = 36;
            this.dgDetail.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgDetail_CellEndEdit);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.删除当前行ToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(131, 26);
            // 
            // 删除当前行ToolStripMenuItem
            // 
            this.删除当前行ToolStripMenuItem.Name = "删除当前行ToolStripMenuItem";
            this.删除当前行ToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.删除当前行ToolStripMenuItem.Text = "删除当前行";
            this.删除当前行ToolStripMenuItem.Click += new System.EventHandler(this.删除当前行ToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsAddProduct,
            this.tsSave,
            this.tsReports,
            this.tsPrint,
            this.toolStripSeparator2,
            this.toolStripLabel1,
            this.tsOption,
            this.tsChangeCS,
            this.toolStripSeparator1,
            this.tsClose});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Margin = new System.Windows.Forms.Padding(10);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(674, 30);
            this.toolStrip1.TabIndex = 37;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsAddProduct
            // 
            this.tsAddProduct.AutoToolTip = false;
            this.tsAddProduct.Image = global::seltanix.Properties.Resources.BNAdd;
            this.tsAddProduct.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsAddProduct.Name = "tsAddProduct";
            this.tsAddProduct.Size = new System.Drawing.Size(91, 27);
            this.tsAddProduct.Text = "选择产品(&F)";
            this.tsAddProduct.Click += new System.EventHandler(this.tsAddProduct_Click);
            // 
            // tsSave
            // 
            this.tsSave.AutoToolTip = false;
            this.tsSave.Image = global::seltanix.Properties.Resources.saveHS;
            this.tsSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsSave.Name = "tsSave";
            this.tsSave.Size = new System.Drawing.Size(67, 27);
            this.tsSave.Text = "保存(&S)";
            this.tsSave.Click += new System.EventHandler(this.tsSave_Click);
            // 
            // tsReports
            // 
            this.tsReports.AutoToolTip = false;
            this.tsReports.Image = global::seltanix.Properties.Resources.EditTableHS;
            this.tsReports.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsReports.Name = "tsReports";
            this.tsReports.Size = new System.Drawing.Size(73, 27);
            this.tsReports.Text = "报表设计";
            this.tsReports.Click += new System.EventHandler(this.tsReports_Click);
            // 
            // tsPrint
            // 
            this.tsPrint.AutoToolTip = false;
            this.tsPrint.Image = global::seltanix.Properties.Resources.PrintHS;
            this.tsPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsPrint.Name = "tsPrint";
            this.tsPrint.Size = new System.Drawing.Size(67, 27);
            this.tsPrint.Text = "打印(&P)";
            this.tsPrint.Click += new System.EventHandler(this.tsPrint_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 30);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.toolStripLabel1.ForeColor = System.Drawing.Color.Blue;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(64, 27);
            this.toolStripLabel1.Text = "转单选项:";
            // 
            // tsOption
            // 
            this.tsOption.AutoSize = false;
            this.tsOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsOption.Items.AddRange(new object[] {
            "单个",
            "全部"});
            this.tsOption.Name = "tsOption";
            this.tsOption.Size = new System.Drawing.Size(60, 20);
            // 
            // tsChangeCS
            // 
            this.tsChangeCS.AutoToolTip = false;
            this.tsChangeCS.Image = ((System.Drawing.Image)(resources.GetObject("tsChangeCS.Image")));
            this.tsChangeCS.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsChangeCS.Name = "tsChangeCS";
            this.tsChangeCS.Size = new System.Drawing.Size(115, 27);
            this.tsChangeCS.Text = "转为正式订单(&Z)";
            this.tsChangeCS.Click += new System.EventHandler(this.tsChangeCS_Click);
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
            // dgMain
            // 
            this.dgMain.AllowUserToAddRows = false;
            this.dgMain.AllowUserToDeleteRows = false;
            this.dgMain.AllowUserToResizeRows = false;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.AliceBlue;
            this.dgMain.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgMain.ColumnHeadersHeight = 25;
            this.dgMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgMain.ContextMenuStrip = this.contextMenuStrip1;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgMain.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgMain.Location = new System.Drawing.Point(6, 14);
            this.dgMain.Name = "dgMain";
            this.dgMain.ReadOnly = true;
            this.dgMain.RowHeadersWidth = 20;
            this.dgMain.RowTemplate.Height = 25;
            this.dgMain.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgMain.Size = new System.Drawing.Size(662, 220);
            this.dgMain.TabIndex = 44;
            this.dgMain.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMain_CellEnter);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.修改客户名称ToolStripMenuItem,
            this.删除ToolStripMenuItem,
            this.删除全部数据ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(167, 70);
            // 
            // 修改客户名称ToolStripMenuItem
            // 
            this.修改客户名称ToolStripMenuItem.Name = "修改客户名称ToolStripMenuItem";
            this.修改客户名称ToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.修改客户名称ToolStripMenuItem.Text = "修改当前客户名称";
            this.修改客户名称ToolStripMenuItem.Click += new System.EventHandler(this.修改客户名称ToolStripMenuItem_Click);
            // 
            // 删除ToolStripMenuItem
            // 
            this.删除ToolStripMenuItem.Name = "删除ToolStripMenuItem";
            this.删除ToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.删除ToolStripMenuItem.Text = "删除当前数据";
            this.删除ToolStripMenuItem.Click += new System.EventHandler(this.删除ToolStripMenuItem_Click);
            // 
            // 删除全部数据ToolStripMenuItem
            // 
            this.删除全部数据ToolStripMenuItem.Name = "删除全部数据ToolStripMenuItem";
            this.删除全部数据ToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.删除全部数据ToolStripMenuItem.Text = "删除全部数据";
            this.删除全部数据ToolStripMenuItem.Click += new System.EventHandler(this.删除全部数据ToolStripMenuItem_Click);
            // 
            // gBMain
            // 
            this.gBMain.BackColor = System.Drawing.Color.Transparent;
            this.gBMain.Controls.Add(this.dgMain);
            this.gBMain.Controls.Add(this.lblMainInfo);
            this.gBMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.gBMain.Location = new System.Drawing.Point(0, 36);
            this.gBMain.Margin = new System.Windows.Forms.Padding(10);
            this.gBMain.Name = "gBMain";
            this.gBMain.Padding = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.gBMain.Size = new System.Drawing.Size(674, 234);
            this.gBMain.TabIndex = 45;
            this.gBMain.TabStop = false;
            this.gBMain.Text = "预订订单主表";
            // 
            // lblMainInfo
            // 
            this.lblMainInfo.Location = new System.Drawing.Point(6, 166);
            this.lblMainInfo.Name = "lblMainInfo";
            this.lblMainInfo.Size = new System.Drawing.Size(646, 23);
            this.lblMainInfo.TabIndex = 45;
            this.lblMainInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.dgDetail);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 275);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(6, 0, 6, 6);
            this.groupBox1.Size = new System.Drawing.Size(674, 273);
            this.groupBox1.TabIndex = 46;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "订单明细";
            // 
            // comComuser
            // 
            this.comComuser.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comComuser.FormattingEnabled = true;
            this.comComuser.ItemHeight = 16;
            this.comComuser.Location = new System.Drawing.Point(341, 221);
            this.comComuser.Name = "comComuser";
            this.comComuser.Size = new System.Drawing.Size(85, 24);
            this.comComuser.TabIndex = 48;
            this.comComuser.Visible = false;
            this.comComuser.SelectedValueChanged += new System.EventHandler(this.comComuser_SelectedValueChanged);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 270);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(674, 5);
            this.splitter1.TabIndex = 51;
            this.splitter1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(674, 6);
            this.panel1.TabIndex = 52;
            // 
            // formOrdersModifyFind
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(674, 548);
            this.Controls.Add(this.comComuser);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.gBMain);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "formOrdersModifyFind";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "预订变更";
            this.Load += new System.EventHandler(this.formOrdersModifyFind_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formOrdersModifyFind_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgDetail)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMain)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.gBMain.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripButton tsPrint;
        private System.Windows.Forms.ToolStripButton tsSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsClose;
        private System.Windows.Forms.DataGridView dgDetail;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsAddProduct;
        private System.Windows.Forms.DataGridView dgMain;
        private System.Windows.Forms.GroupBox gBMain;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblMainInfo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsChangeCS;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 修改客户名称ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除全部数据ToolStripMenuItem;
        private System.Windows.Forms.ComboBox comComuser;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem 删除当前行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tsReports;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox tsOption;
        private System.Windows.Forms.Panel panel1;
    }
}
