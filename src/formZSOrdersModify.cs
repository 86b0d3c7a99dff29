/*
 * Lists orders from YDOrders that match StateID=2 and ChuLiState=0 and lets the user edit,
 * confirm, delete, print and compare them. On Load, getMainOrders fills dgMain, getComPlayWay
 * binds the payment combo box and LoadProduct builds the c1Fg comparison grid from the IDs listed
 * in dgMain. Entering a dgMain cell rebuilds dgDetail in the shared DataSet ds, and detail edits
 * roll up through GetAmountAndQutity into the current dgMain row and through CountTotal into
 * lblMainInfo. tsSave_Click and BindDataToGdview write these grid values back to YDDetail and
 * YDOrders. chulizsorder confirms orders. Handlers that write to the database wait on the loadbl
 * flag, which is set once Load has bound everything.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using C1.Win.C1FlexGrid;

namespace seltanix
{
	/// <summary>
	/// formZSOrdersModify 的摘要说明。
	/// </summary>
	public partial class formZSOrdersModify : System.Windows.Forms.Form
	{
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
        private System.Windows.Forms.ToolStripMenuItem 修改付款方式ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除全部数据ToolStripMenuItem;
        private System.Windows.Forms.ComboBox comPlayWay;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem 删除当前行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tsReports;
        private System.Windows.Forms.GroupBox groupBox2;
        private C1.Win.C1FlexGrid.C1FlexGrid c1Fg;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip3;
        private System.Windows.Forms.ToolStripMenuItem 导出ExcelToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox tsOption;
		/// <summary>
		/// Holds the one detail table that dgMain_CellEnter builds for the selected order. That
		/// table is also dgDetail's data source, so rows that BindDataToGdview appends to
		/// ds.Tables[0] appear in the grid at once. A new DataSet replaces it each time a dgMain
		/// cell is entered.
		/// </summary>
		private System.Data.DataSet ds;
        /// <summary>
        /// Stays false until Load has bound the payment combo box. Binding raises
        /// SelectedValueChanged, and this flag keeps that event from writing a payment change to
        /// the database. It also keeps dgDetail_CellEnter from touching c1Fg before the grid is
        /// filled.
        /// </summary>
        private bool loadbl = false;

        /// <summary>
        /// Total of c1Fg's booked-quantity column. dgDetail_CellEnter resets it to zero and adds it
        /// up again on every call, then shows it in groupBox2's caption.
        /// </summary>
        private decimal ydsltotal = 0;
		
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public formZSOrdersModify()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components in the container are released only on an explicit dispose. The base call
			// runs in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formZSOrdersModify));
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
            this.修改付款方式ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除全部数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gBMain = new System.Windows.Forms.GroupBox();
            this.lblMainInfo = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comPlayWay = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.c1Fg = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.contextMenuStrip3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.导出ExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dgDetail)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMain)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.gBMain.SuspendLayout();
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
            this.dgDetail.Size = new System.Drawing.Size(683, 278);
            this.dgDetail.TabIndex = 36;
            this.dgDetail.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgDetail_CellEndEdit);
            this.dgDetail.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgDetail_CellEnter);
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
            this.toolStrip1.Margin = new System.Windows.Forms.Padding(3);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0);
            this.toolStrip1.Size = new System.Drawing.Size(994, 30);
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
            this.toolStripLabel1.Size = new System.Drawing.Size(90, 27);
            this.toolStripLabel1.Text = "订单确认选项:";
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
            this.tsChangeCS.Size = new System.Drawing.Size(91, 27);
            this.tsChangeCS.Text = "订单确认(&Z)";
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
            this.dgMain.Size = new System.Drawing.Size(683, 152);
            this.dgMain.TabIndex = 44;
            this.dgMain.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMain_CellEnter);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.修改付款方式ToolStripMenuItem,
            this.删除ToolStripMenuItem,
            this.删除全部数据ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(143, 70);
            // 
            // 修改付款方式ToolStripMenuItem
            // 
            this.修改付款方式ToolStripMenuItem.Name = "修改付款方式ToolStripMenuItem";
            this.修改付款方式ToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.修改付款方式ToolStripMenuItem.Text = "修改付款方式";
            this.修改付款方式ToolStripMenuItem.Click += new System.EventHandler(this.修改付款方式ToolStripMenuItem_Click);
            // 
            // 删除ToolStripMenuItem
            // 
            this.删除ToolStripMenuItem.Name = "删除ToolStripMenuItem";
            this.删除ToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.删除ToolStripMenuItem.Text = "删除当前数据";
            this.删除ToolStripMenuItem.Click += new System.EventHandler(this.删除ToolStripMenuItem_Click);
            // 
            // 删除全部数据ToolStripMenuItem
            // 
            this.删除全部数据ToolStripMenuItem.Name = "删除全部数据ToolStripMenuItem";
            this.删除全部数据ToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.删除全部数据ToolStripMenuItem.Text = "删除全部数据";
            this.删除全部数据ToolStripMenuItem.Click += new System.EventHandler(this.删除全部数据ToolStripMenuItem_Click);
            // 
            // gBMain
            // 
            this.gBMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gBMain.BackColor = System.Drawing.Color.Transparent;
            this.gBMain.Controls.Add(this.dgMain);
            this.gBMain.Controls.Add(this.lblMainInfo);
            this.gBMain.Location = new System.Drawing.Point(5, 40);
            this.gBMain.Margin = new System.Windows.Forms.Padding(0);
            this.gBMain.Name = "gBMain";
            this.gBMain.Padding = new System.Windows.Forms.Padding(6, 0, 6, 1);
            this.gBMain.Size = new System.Drawing.Size(695, 190);
            this.gBMain.TabIndex = 45;
            this.gBMain.TabStop = false;
            this.gBMain.Text = "正式订单主表";
            // 
            // lblMainInfo
            // 
            this.lblMainInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMainInfo.Location = new System.Drawing.Point(6, 166);
            this.lblMainInfo.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.lblMainInfo.Name = "lblMainInfo";
            this.lblMainInfo.Size = new System.Drawing.Size(683, 23);
            this.lblMainInfo.TabIndex = 45;
            this.lblMainInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.dgDetail);
            this.groupBox1.Location = new System.Drawing.Point(5, 240);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(6, 0, 6, 6);
            this.groupBox1.Size = new System.Drawing.Size(695, 298);
            this.groupBox1.TabIndex = 46;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "订单明细";
            // 
            // comPlayWay
            // 
            this.comPlayWay.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comPlayWay.FormattingEnabled = true;
            this.comPlayWay.ItemHeight = 16;
            this.comPlayWay.Location = new System.Drawing.Point(341, 221);
            this.comPlayWay.Name = "comPlayWay";
            this.comPlayWay.Size = new System.Drawing.Size(85, 24);
            this.comPlayWay.TabIndex = 48;
            this.comPlayWay.Visible = false;
            this.comPlayWay.SelectedValueChanged += new System.EventHandler(this.comPlayWay_SelectedValueChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.c1Fg);
            this.groupBox2.Location = new System.Drawing.Point(705, 40);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(6, 1, 6, 6);
            this.groupBox2.Size = new System.Drawing.Size(283, 498);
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
            this.c1Fg.Size = new System.Drawing.Size(271, 477);
            this.c1Fg.Styles = new C1.Win.C1FlexGrid.CellStyleCollection(resources.GetString("c1Fg.Styles"));
            this.c1Fg.TabIndex = 0;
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
            // formZSOrdersModify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(994, 548);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.comPlayWay);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gBMain);
            this.Controls.Add(this.toolStrip1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "formZSOrdersModify";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "客户订单";
            this.Load += new System.EventHandler(this.formZSOrdersModify_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formZSOrdersModify_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgDetail)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMain)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.gBMain.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1Fg)).EndInit();
            this.contextMenuStrip3.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void formZSOrdersModify_Load(object sender, System.EventArgs e)
		{
            // Index 0 makes tsChangeCS confirm only the selected order, and index 1 makes it
            // confirm every listed order.
            tsOption.SelectedIndex = 0;

			this.Cursor=Cursors.WaitCursor;		
			// The form stays hidden while the queries below run and is shown again at the end of
			// this handler.
			this.Hide();
            dgMain.Focus();
			// getMainOrders has to run first, because LoadProduct builds its SQL IN lists from the
			// order IDs now in dgMain.
			getMainOrders();
            getComPlayWay();

            // This is set only after getComPlayWay. The selection change raised while the combo
            // box is bound is therefore ignored and not saved against any order.
            loadbl = true;

            // Only ManageType 9 sees the report designer button. The two delete menu items
            // likewise refuse any value below 9.
            if (gsInfo.ManageType == 9)
            {
                tsReports.Visible = true;
            }
            else
            {
                tsReports.Visible = false;
            }

            // LoadProduct is skipped when no orders are listed. Its IN lists are made only from
            // dgMain's rows.
            if (dgMain.Rows.Count > 0)
            {
                LoadProduct();
            }
            
            this.Cursor = Cursors.Default;
			this.Show();
		}

        /// <summary>
        /// Rebuilds the comparison grid. For each product in ProductShuCai, getydsl adds up the
        /// booked quantity over the YD-form IDs of all listed orders, and getzssl adds up the
        /// ordered quantity over the listed IDs themselves. A product whose two totals are both
        /// zero is left out. Two queries run per catalogue product, so a larger catalogue takes
        /// longer to load.
        /// </summary>
        private void LoadProduct()
        {
            DataTable dt = new DataTable();

            string productShuCaiSql = "select ProductID,ProductName from ProductShuCai";
            dt = SQLConnString.GetTable(productShuCaiSql);

            DataTable dtTong = new DataTable("test");
            dtTong.Columns.Add("编号", typeof(int));
            dtTong.Columns.Add("名称", typeof(string));
            dtTong.Columns.Add("预订数量", typeof(string));
            dtTong.Columns.Add("实订数量", typeof(string));

            // One array is reused for every product. Rows.Add(object[]) copies the values into a
            // new DataRow, so overwriting hang on the next pass leaves earlier rows unchanged.
            object[] hang = new object[4];

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                hang[0] = dt.Rows[i].ItemArray[0].ToString();
                hang[1] = dt.Rows[i].ItemArray[1].ToString();
                hang[2] = getydsl(Convert.ToInt32(hang[0]));
                hang[3] = getzssl(Convert.ToInt32(hang[0]));

                // Each helper returns "0" when nothing matches. For example, 0 booked and 5
                // ordered gives 5 > 0, so the product is listed, while 0 and 0 drops it.
                if ((Convert.ToDecimal( hang[2].ToString()) + Convert.ToDecimal(hang[3].ToString())) > 0)
                {
                    dtTong.Rows.Add(hang);
                }
            }

            dtTong.AcceptChanges();

            this.c1Fg.DataSource = dtTong;
            c1Fg.AutoSizeCols();

            // Column 0 is c1Fg's fixed column. Columns 1 to 4 hold 编号, 名称, 预订数量 and 实订数量 in the
            // order of dtTong, which dgDetail_CellEnter relies on when it reads columns 1 and 3.
            for (int i = 1; i < 5; i++)
            {
                c1Fg.Cols[i].Style.TextAlign = TextAlignEnum.CenterCenter;
            }

            c1Fg.Cols[0].Width = 10;
        }

        /// <summary>
        /// Returns the total ProductAmount of product cpid, as text, over every order listed in
        /// dgMain, with each ID used as it stands. It returns "0" when no detail row matches. The
        /// result fills the 实订数量 column of c1Fg.
        /// </summary>
        private string getzssl(int cpid)
        {
            string sqldy = "";
            string tempstr = "";
            // The loop quotes and joins the escaped IDs. For IDs A and B, tempstr ends as A','B',
            // and the wrapping below turns it into ('A','B').
            for (int i = 0; i < dgMain.Rows.Count; i++)
            {
                sqldy=SqlText(dgMain.Rows[i].Cells[0].Value.ToString());

                if (i == (dgMain.Rows.Count - 1))
                {
                    tempstr = tempstr + sqldy + "'";
                }
                else
                {
                    tempstr = tempstr + sqldy + "','";
                }
            }

            tempstr = "('" + tempstr + ")";

            string dystr = "select ProductShuCai.ProductID,ProductName,sum(ProductAmount) as sl from YDOrders,YDDetail,ProductShuCai where YDOrders.YDOrdersID=YDDetail.YDOrdersID and YDDetail.ProductID=ProductShuCai.ProductID and YDDetail.ProductID="+cpid+" and YDOrders.YDOrdersID in" + tempstr + " group by ProductShuCai.ProductID,ProductName";

            DataTable dtdy = new DataTable();
            dtdy = SQLConnString.GetTable(dystr);

            if (dtdy.Rows.Count > 0)
            {
                // The query filters on one ProductID, so the first group row is read. Item 2 is
                // the summed sl column.
                return dtdy.Rows[0].ItemArray[2].ToString();
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Same total as getzssl, except that each listed ID is first turned into its YD form. The
        /// result fills the 预订数量 column of c1Fg.
        /// </summary>
        private string getydsl(int cpid)
        {
            string sqldy = "";

            string ordersid="";

            string suffix = "";

            string prefix = "";

            string ydordersid = "";

            for (int i = 0; i < dgMain.Rows.Count; i++)
            {
                ordersid = dgMain.Rows[i].Cells[0].Value.ToString();

                // Each ID must be at least 16 characters long, or Substring throws. For an
                // 18-character ID, prefix is its first 2 characters.
                prefix = ordersid.Substring(0, ordersid.Length - 16);

                // Skips the 2 characters after the prefix and keeps the last 14. An 18-character
                // ID becomes prefix + "YD" + last 14 characters, which is again 18 characters.
                suffix = ordersid.Substring(prefix.Length + 2);

                ydordersid = SqlText(prefix + "YD" + suffix);

                if (i == (dgMain.Rows.Count - 1))
                {
                    sqldy = sqldy + ydordersid + "'";
                }
                else
                {
                    sqldy = sqldy + ydordersid + "','";
                }
            }

            sqldy = "('" + sqldy + ")";

            string dystr = "select ProductShuCai.ProductID,ProductName,sum(ProductAmount) as sl from YDOrders,YDDetail,ProductShuCai where YDOrders.YDOrdersID=YDDetail.YDOrdersID and YDDetail.ProductID=ProductShuCai.ProductID and YDDetail.ProductID=" + cpid + " and YDOrders.YDOrdersID in" + sqldy + " group by ProductShuCai.ProductID,ProductName";

            DataTable dtdy = new DataTable();
            dtdy = SQLConnString.GetTable(dystr);

            if (dtdy.Rows.Count > 0)
            {
                return dtdy.Rows[0].ItemArray[2].ToString();
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Binds comPlayWay to the PlayWay table, with PlayWayID as the value and PlayWayName as
        /// the text.
        /// </summary>
        private void getComPlayWay()
        {
            string playwaysql = "select PlayWayID,PlayWayName from PlayWay";
            DataTable dt = new DataTable();
            dt = SQLConnString.GetTable(playwaysql);

            // Binding and SelectedIndex = 0 can raise SelectedValueChanged. Load calls this while
            // loadbl is still false, so the handler writes nothing.
            comPlayWay.DataSource = dt;
            comPlayWay.ValueMember = "PlayWayID";
            comPlayWay.DisplayMember = "PlayWayName";

            if (dt.Rows.Count > 0)
            {
                comPlayWay.SelectedIndex = 0;
            }
        }

		/// <summary>
		/// Fills dgMain, sets its headers and formats, and turns the order tools on or off
		/// depending on whether any order matched.
		/// </summary>
		private void getMainOrders()
		{
			DataTable dt=new DataTable();
            // The inner joins drop any order whose customer, user or payment method has no match.
            // The select order fixes the cell indexes used throughout the form: 0 ID, 1 customer
            // name, 2 quantity, 3 purchase total, 4 wholesale total, 5 user, 6 date, 7 CustomerID,
            // 8 payment name.
            string Mainordersql = "select YDOrdersID,CustomerName,TotalQutity,TotalAmount,TotalAmountPF,ComUserName,YDDate,YDOrders.CustomerID,PlayWayName from YDOrders,Customer,ComUsers,PlayWay where (YDOrders.CustomerID=Customer.CustomerID) and (ComUsers.ComUserID=YDOrders.ComUserID) and (YDOrders.PlayWayID=PlayWay.PlayWayID) and StateID=2 and ChuLiState=0";
			dt=SQLConnString.GetTable(Mainordersql);
			dgMain.DataSource=dt;

			dgMain.Columns["YDOrdersID"].HeaderText="正式订单编号";
			dgMain.Columns["CustomerName"].HeaderText="客户名称"; 
			dgMain.Columns["TotalQutity"].HeaderText="数量";
			dgMain.Columns["TotalAmount"].HeaderText="进货金额";
			dgMain.Columns["TotalAmount"].DefaultCellStyle.Format="C";
            dgMain.Columns["TotalAmountPF"].HeaderText = "批发金额"; 
            dgMain.Columns["TotalAmountPF"].DefaultCellStyle.Format = "C";
            dgMain.Columns["YDDate"].HeaderText = "日期"; 
			dgMain.Columns["ComUserName"].HeaderText="经办人";
            dgMain.Columns["CustomerID"].HeaderText = "客户ID";
            dgMain.Columns["CustomerID"].Visible = false;
            dgMain.Columns["PlayWayName"].HeaderText = "付款方式";

            // With orders present, the summary label is filled and the toolbar and context menu
            // are enabled. With none, the label shows the no-orders message and they stay
            // disabled.
            if (dt.Rows.Count > 0)
            {
                this.CountTotal();
                tsAddProduct.Enabled = true;
                tsSave.Enabled = true;
                tsChangeCS.Enabled = true;
                tsPrint.Enabled = true;
                contextMenuStrip1.Enabled = true;
            }
            else
            {
                this.lblMainInfo.Text = "没有未处理的预订订单！";
                tsAddProduct.Enabled = false;
                tsSave.Enabled = false;
                tsChangeCS.Enabled = false;
                tsPrint.Enabled = false;
                contextMenuStrip1.Enabled = false;
            }
			// Widths are read under the key dgMainOrdersZS, which is also the key FormClosing
			// passes to SaveColWidth.
			DataEdit de=new DataEdit();
			de.ReadColWidth(dgMain,"dgMainOrdersZS");
		}

		/// <summary>
		/// Adds up quantity, wholesale and purchase totals over every dgMain row and writes a
		/// summary into lblMainInfo. Every row must hold numeric totals, because an empty cell
		/// makes Convert.ToDecimal throw. On an empty grid the summary shows a count of 0 and zero
		/// totals.
		/// </summary>
		private void CountTotal()
		{
			decimal t1=0;
			decimal t2=0;
			decimal t3=0;

			for(int i=0;i<dgMain.Rows.Count;i++)
			{
				t1=t1+Convert.ToDecimal(dgMain.Rows[i].Cells["TotalQutity"].Value.ToString());
                t2 = t2 + Convert.ToDecimal(dgMain.Rows[i].Cells["TotalAmountPF"].Value.ToString());
                t3 = t3 + Convert.ToDecimal(dgMain.Rows[i].Cells["TotalAmount"].Value.ToString());
			}

            // Profit is wholesale minus purchase. For example, a purchase total of 80 and a
            // wholesale total of 100 give 20.
            lblMainInfo.Text = "订单共" + dgMain.Rows.Count + "条  累计【数量：" + t1.ToString() + " 进货：" + t3.ToString("C") + " 批发：" + t2.ToString("C") + " 利润：" + (t2 - t3).ToString("C") + "】";	
		}
		

		/// <summary>
		/// Saves dgMain column widths under the key that getMainOrders reads them back with.
		/// </summary>
		private void formZSOrdersModify_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			DataEdit de=new DataEdit();
			de.SaveColWidth(dgMain,"dgMainOrdersZS");

            // dgDetail has columns only after dgMain_CellEnter has bound it, which needs at least
            // one order. Its widths are saved only in that case.
            if (dgMain.Rows.Count > 0)
            {
                de = new DataEdit();
                de.SaveColWidth(dgDetail, "tempYDOrderDetail");
            }

		}

		/// <summary>
		/// Runs on every cell entry, including moves between columns of the same row. Each run
		/// queries the selected order's detail again and replaces ds and dgDetail's data source.
		/// </summary>
		private void dgMain_CellEnter(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if(dgMain.Rows.Count>0)
			{
				// Cell 0 is YDOrdersID, the first column in getMainOrders' select.
				string ordersid=dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString();
                // The select order sets the ItemArray indexes read below: 0 order ID, 1 product
                // ID, 2 name, 3 unit, 4 amount, 5 price, 6 total, 7 wholesale price, 8 wholesale
                // total.
                string GetOrdersDetail = "select YDOrdersID, YDDetail.ProductID,ProductName,ProductUnit,ProductAmount,YDDetail.ProductPrice,ProductTotal,YDDetail.ProductPricePF,ProductTotalPF from YDDetail,ProductShuCai where (YDDetail.ProductID=ProductShuCai.ProductID) and  YDOrdersID='" + SqlText(ordersid) + "'";
				DataTable dt=new DataTable();
				dt=SQLConnString.GetTable(GetOrdersDetail);
				ds=new DataSet();
				DataTable dtb=new DataTable();
				DataColumn dc0=new DataColumn("订单编号",typeof(string));
				DataColumn dc1=new DataColumn("编号",typeof(int));
				DataColumn dc2=new DataColumn("产品名称",typeof(string));
				DataColumn dc3=new DataColumn("单位",typeof(string));
				DataColumn dc4=new DataColumn("预订数量",typeof(decimal));
                DataColumn dc5 = new DataColumn("实订数量", typeof(decimal));
                DataColumn dc6 = new DataColumn("进货价", typeof(decimal));
                DataColumn dc7 = new DataColumn("进货金额", typeof(decimal));
                DataColumn dc8 = new DataColumn("批发价", typeof(decimal));
                DataColumn dc9 = new DataColumn("批发金额", typeof(decimal));
				dtb.Columns.Add(dc0);
				dtb.Columns.Add(dc1);
				dtb.Columns.Add(dc2);
				dtb.Columns.Add(dc3);
				dtb.Columns.Add(dc4);
                dtb.Columns.Add(dc5);
                dtb.Columns.Add(dc6);
                dtb.Columns.Add(dc7);
                dtb.Columns.Add(dc8);
                dtb.Columns.Add(dc9);
				ds.Tables.Add(dtb);
				// The grid is bound before the rows are added, so each added row shows up in
				// dgDetail directly.
				this.dgDetail.DataSource=dtb;
				for(int i=0;i<dt.Rows.Count;i++)
				{
					DataRow dr=dtb.NewRow();
					dr[dc0]=dt.Rows[i].ItemArray[0].ToString();
					dr[dc1]=Convert.ToInt32(dt.Rows[i].ItemArray[1].ToString());
					dr[dc2]=dt.Rows[i].ItemArray[2].ToString();
					dr[dc3]=dt.Rows[i].ItemArray[3].ToString();
                    // The booked quantity comes from the YD-form order and is 0 if that order
                    // lacks this product. The ordered quantity on the next line is this order's
                    // own ProductAmount.
                    dr[dc4] = getydsl(dr[dc0].ToString(), Convert.ToInt32(dt.Rows[i].ItemArray[1].ToString()));
                    dr[dc5] = Convert.ToDecimal(dt.Rows[i].ItemArray[4].ToString());
                    dr[dc6] = Convert.ToDecimal(dt.Rows[i].ItemArray[5].ToString());
                    dr[dc7] = Convert.ToDecimal(dt.Rows[i].ItemArray[6].ToString());
                    dr[dc8] = Convert.ToDecimal(dt.Rows[i].ItemArray[7].ToString());
                    dr[dc9] = Convert.ToDecimal(dt.Rows[i].ItemArray[8].ToString());
					dtb.Rows.Add(dr);
				}
				dtb.AcceptChanges();
				this.dgDetail.Columns[0].HeaderText="订单编号";
				this.dgDetail.Columns[1].HeaderText="编号";
				this.dgDetail.Columns[2].HeaderText="产品名称";
				this.dgDetail.Columns[3].HeaderText="单位";
				this.dgDetail.Columns[4].HeaderText="预订数量";
                // Column 5, the ordered quantity, stays editable, and dgDetail_CellEndEdit
                // recomputes the totals when it changes. The totals columns 7 and 9 are always
                // read-only.
                this.dgDetail.Columns[4].ReadOnly = true;
				this.dgDetail.Columns[5].HeaderText="实订数量";
				this.dgDetail.Columns[6].HeaderText="进货价";this.dgDetail.Columns[6].DefaultCellStyle.Format="C";
				this.dgDetail.Columns[7].HeaderText="进货金额";this.dgDetail.Columns[7].DefaultCellStyle.Format="C";
                this.dgDetail.Columns[8].HeaderText = "批发价"; this.dgDetail.Columns[8].DefaultCellStyle.Format = "C";
                this.dgDetail.Columns[9].HeaderText = "批发金额"; this.dgDetail.Columns[9].DefaultCellStyle.Format = "C";

				this.dgDetail.Columns[0].ReadOnly=true;
				this.dgDetail.Columns[0].Visible=false;
				this.dgDetail.Columns[1].ReadOnly=true;
                this.dgDetail.Columns[3].ReadOnly = true;
                this.dgDetail.Columns[2].ReadOnly = true;
				this.dgDetail.Columns[7].ReadOnly=true;
                this.dgDetail.Columns[9].ReadOnly = true;

                // The price columns 6 and 8 are editable only when the company setting
                // AllowModifyPriceBool is true. dgDetail_CellEndEdit checks the same setting
                // before it recomputes totals after a price edit.
                if (Convert.ToBoolean(gsInfo.getCompanySetup("AllowModifyPriceBool")))
                {
                    this.dgDetail.Columns[6].ReadOnly = false;
                    this.dgDetail.Columns[8].ReadOnly = false;
                }
                else
                {
                    this.dgDetail.Columns[6].ReadOnly = true;
                    this.dgDetail.Columns[8].ReadOnly = true;
                }

				DataEdit de=new DataEdit();
				de.ReadColWidth(dgDetail,"tempYDOrderDetail");

                if (dgDetail.Rows.Count > 0)
                {
                    groupBox1.Text = "【" + dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString() + "】订单明细,共有" + dgDetail.Rows.Count + "条明细记录！";
                }
                else
                {
                    groupBox1.Text = "订单明细";
                }
                // The payment combo box is placed over a specific dgMain row, so it is hidden
                // whenever the selection moves.
                comPlayWay.Visible = false;
			}
		}

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil. A null value throws.
        /// </summary>
        private static string SqlText(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the booked ProductAmount of one product in the YD form of ordersid, or 0 when
        /// that order has no row for it. The ID is mapped the same way as in getydsl(int), so it
        /// needs at least 16 characters.
        /// </summary>
        private decimal getydsl(string ordersid, int productid)
        {
            string prefix = ordersid.Substring(0, ordersid.Length - 16);

            string suffix = ordersid.Substring(prefix.Length + 2);

            string ydordersid = prefix + "YD" + suffix;

            DataTable dtdy = new DataTable();

            string dystr = "select ProductAmount from YDDetail where YDOrdersID='" + SqlText(ydordersid) + "' and ProductID=" + productid;

            dtdy = SQLConnString.GetTable(dystr);

            if (dtdy.Rows.Count > 0)
            {
                return Convert.ToDecimal(dtdy.Rows[0].ItemArray[0].ToString());
            }
            else
            {
                return 0;
            }
        }


		private void tsClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		//录入订单
		private void tsAddProduct_Click(object sender, System.EventArgs e)
		{
			// Opens SelectProduct with the names of the products already in dgDetail. Whatever it
			// returns is inserted into the current order.
			SelectProduct sp=new SelectProduct();
			ArrayList alist=new ArrayList();
            if (dgDetail.Rows.Count > 0)
            {
                for (int i = 0; i < dgDetail.Rows.Count; i++)
                {
                    alist.Add(dgDetail.Rows[i].Cells[2].Value.ToString());
                }
            }

			sp.NewAddList=alist;
			sp.ShowDialog();
            if (sp.ProductInfo != null)
            {
                // Remembers where the new rows will start. When the detail grid was empty this
                // stays 0 and the current cell is left where it is.
                int newrowsindex = 0;
                if (dgDetail.Rows.Count > 0)
                {
                    newrowsindex = dgDetail.Rows.Count;            
                }
                BindDataToGdview(sp.ProductInfo);
                if (newrowsindex > 0)
                {
                    dgDetail.CurrentCell = dgDetail.Rows[newrowsindex].Cells[1];
                }                
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            sp.Dispose();
		}

		/// <summary>
		/// Adds each picked product to YDDetail for the current order and to ds.Tables[0]. It then
		/// recomputes the order totals and writes them to YDOrders. With an empty list it only
		/// resets groupBox1's caption.
		/// </summary>
		private void BindDataToGdview(System.Collections.ArrayList mylist)
		{
			if(mylist.Count>0)
			{
				int productid=0;
                string productname = "";
                string productunit = "";
                decimal productamount = 0;
                decimal productprice = 0;
                decimal productpricepf = 0;

				for(int i=0;i<mylist.Count;i++)
				{
					// Each entry reads id|name|unit|amount|price|wholesale price. For example,
					// 12|X|kg|3|2.5|4 is stored with ProductTotal 7.5 and ProductTotalPF 12.
					string[] newStr=mylist[i].ToString().Split('|');
					productid=Convert.ToInt32(newStr[0]);
					productname=newStr[1];
					productunit=newStr[2];
					productamount=Convert.ToDecimal(newStr[3]);
					productprice=Convert.ToDecimal(newStr[4]);
                    productpricepf = Convert.ToDecimal(newStr[5]);

					DataEdit de=new DataEdit();
					// Each product gets its own insert call. A failure on a later product does not
					// undo the earlier ones.
					de.StrSQL="Insert into YDDetail (YDOrdersID,ProductID,ProductAmount,ProductPrice,ProductTotal,ProductPricePF,ProductTotalPF) values ('"+ SqlText(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString())+"',"+productid+","+productamount+","+productprice+ "," + productamount * productprice + ","+ productpricepf + "," + productamount * productpricepf + ")";
					de.AddOrModifyOrDelete(true);

					DataRow dr=ds.Tables[0].NewRow();
					dr[0]=dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString();
					dr[1]=productid;
					dr[2]=productname;
					dr[3]=productunit;
					// A newly added product has no booked quantity, so column 4 starts at 0.
					dr[4]=0;
                    dr[5] = productamount;
					dr[6]=productprice;
                    dr[7] = productamount * productprice;
                    dr[8] = productpricepf;
                    dr[9] = productamount*productpricepf;
					ds.Tables[0].Rows.Add(dr);
				}
				// GetAmountAndQutity must run before the update below, because that update reads
				// the refreshed cells 2 to 4 of the current dgMain row.
				GetAmountAndQutity();
                CountTotal();
                groupBox1.Text = "【" + dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString() + "】订单明细,共有" + dgDetail.Rows.Count + "条明细记录！";
                DataEdit deOrder = new DataEdit();
                int temprowsindex = dgMain.CurrentCell.RowIndex;
                deOrder.StrSQL = "Update YDOrders set TotalQutity=" + Convert.ToDecimal(dgMain.Rows[temprowsindex].Cells[2].Value.ToString()) + ",TotalAmount=" + Convert.ToDecimal(dgMain.Rows[temprowsindex].Cells[3].Value.ToString()) + ",TotalAmountPF=" + Convert.ToDecimal(dgMain.Rows[temprowsindex].Cells[4].Value.ToString()) + " where YDOrdersID='" + SqlText(dgMain.Rows[temprowsindex].Cells[0].Value.ToString()) + "'";
                deOrder.AddOrModifyOrDelete(true);
			}
            else
            {
                groupBox1.Text = "订单明细";
            }
		}

		/// <summary>
		/// Keeps each row's totals in step with its quantity and prices. Column 7 becomes quantity
		/// × purchase price and column 9 becomes quantity × wholesale price. For example, a
		/// quantity of 4 at 2.5 and 3 gives 10 and 12. The changes stay in the grids until
		/// tsSave_Click writes them.
		/// </summary>
		private void dgDetail_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if(e.ColumnIndex==5)
			{
                dgDetail.Rows[e.RowIndex].Cells[7].Value = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[5].Value.ToString()) * Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[6].Value.ToString());
                dgDetail.Rows[e.RowIndex].Cells[9].Value = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[5].Value.ToString()) * Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[8].Value.ToString());
				GetAmountAndQutity();
                CountTotal();
			}

            // Price edits are recomputed only when the setting allows them, which matches the
            // ReadOnly state dgMain_CellEnter gave columns 6 and 8.
            if (Convert.ToBoolean(gsInfo.getCompanySetup("AllowModifyPriceBool")))
            {
                if (e.ColumnIndex == 6 || e.ColumnIndex == 8)
                {
                    dgDetail.Rows[e.RowIndex].Cells[7].Value = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[5].Value.ToString()) * Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[6].Value.ToString());
                    dgDetail.Rows[e.RowIndex].Cells[9].Value = Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[5].Value.ToString()) * Convert.ToDecimal(dgDetail.Rows[e.RowIndex].Cells[8].Value.ToString());
                    GetAmountAndQutity();
                    CountTotal();
                }
            }
		}

		/// <summary>
		/// Writes the sums of ordered amount, purchase total and wholesale total into columns 2 to
		/// 4 of the current dgMain row. An empty detail grid makes them 0.
		/// </summary>
		private void GetAmountAndQutity()
		{
			decimal t1=0,t2=0,t3=0;
			if(dgMain.Rows.Count>0)
			{
				for(int i=0;i<dgDetail.Rows.Count;i++)
				{
					t1=t1+Convert.ToDecimal(dgDetail.Rows[i].Cells[5].Value.ToString());
					t2=t2+Convert.ToDecimal(dgDetail.Rows[i].Cells[7].Value.ToString());
                    t3 = t3 + Convert.ToDecimal(dgDetail.Rows[i].Cells[9].Value.ToString());
				}
				// Cells 2, 3 and 4 are TotalQutity, TotalAmount and TotalAmountPF. Detail column 7
				// (purchase) goes to cell 3 and column 9 (wholesale) to cell 4.
				this.dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[2].Value=t1;

                this.dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[3].Value = t2;
                this.dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[4].Value = t3;
			}
		}

		/// <summary>
		/// Confirms either the selected order or every listed order, depending on tsOption, then
		/// refreshes the grids.
		/// </summary>
		private void tsChangeCS_Click(object sender, System.EventArgs e)
		{
			if(tsOption.SelectedIndex==0)
			{
                // When the single confirmation fails, chulizsorder has already shown the error and
                // nothing is refreshed.
                if (!this.chulizsorder())
                {
                    return;
                }

                // LoadProduct recomputes the comparison grid over the orders that remain. The call
                // with null arguments then highlights the product of the current detail row again.
                if (dgMain.Rows.Count > 0)
                {
                    LoadProduct();
                    dgDetail_CellEnter(null, null);
                }
                // When no orders are left, every grid, caption and tool is put back to its empty
                // state.
                if (dgMain.Rows.Count == 0)
                {
                    dgDetail.DataSource = null;
                    groupBox1.Text = "订单明细";
                    this.lblMainInfo.Text = "没有未处理的预订订单！";
                    tsAddProduct.Enabled = false;
                    tsSave.Enabled = false;
                    tsChangeCS.Enabled = false;
                    tsPrint.Enabled = false;
                    contextMenuStrip1.Enabled = false;
                    c1Fg.DataSource = null;
                    groupBox2.Text = "产品预订实订数量信息";                    
                }
                MessageBox.Show("处理完毕，谢谢使用本软件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				// Each pass processes row 0 until the grid is empty. A chulizsorder call that
				// fails keeps its row, and the loop stops there.
				while(dgMain.Rows.Count>0)
				{
                    // chulizsorder works on dgMain's current cell, so row 0 is made current before
                    // each call. Moving the current cell lets dgMain_CellEnter load that order's
                    // rows into dgDetail.
                    dgMain.CurrentCell = dgMain.Rows[0].Cells[0];
                    if (!this.chulizsorder())
                    {
                        return;
                    }
				}
				
                if (dgMain.Rows.Count == 0)
                {
                    dgDetail.DataSource = null;
                    groupBox1.Text = "订单明细";
                    this.lblMainInfo.Text = "没有未处理的预订订单！";
                    tsAddProduct.Enabled = false;
                    tsSave.Enabled = false;
                    tsChangeCS.Enabled = false;
                    tsPrint.Enabled = false;
                    contextMenuStrip1.Enabled = false;
                    c1Fg.DataSource = null;
                    groupBox2.Text = "产品预订实订数量信息";                    
                }
                MessageBox.Show("处理完毕，谢谢使用本软件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Confirms the order under dgMain's current cell and removes it from the grid. Cash orders
		/// are settled inside one transaction. The order is marked processed, its receivable row is
		/// dropped, and a copy of the header and every detail row is inserted under a derived ID.
		/// Any other payment method only gets ChuLiState=1. Returns false when it failed.
		/// </summary>
		private bool chulizsorder()
		{
            bool done = false;
			// The cash branch runs all its commands on this one connection and transaction. The
			// other branch writes through DataEdit and does not use them.
			SqlConnection conn=new SqlConnection();
			conn.ConnectionString=SQLConnString.MyConnString();
			conn.Open();
            SqlCommand cmd = new SqlCommand();
			cmd.Connection=conn;
			SqlTransaction tran=conn.BeginTransaction();
			cmd.Transaction=tran;
			try
			{
                string ydordersid = dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString();

                // Cell 8 holds the payment name. Only the name 现金 takes the full settlement path.
                if (dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[8].Value.ToString() == "现金")
                {
                    cmd.CommandText = "Update YDOrders set ChuLiState=1,YDOrersSay=@say  where YDOrdersID=@id";
                    cmd.Parameters.AddWithValue("@say", "于" + System.DateTime.Now.ToString() + "付清此款！");
                    cmd.Parameters.AddWithValue("@id", ydordersid);
                    cmd.ExecuteNonQuery();

                    // The @id parameter added above is still set for this delete.
                    cmd.CommandText = "delete from yinshouOrders where YDOrdersID=@id";
                    cmd.ExecuteNonQuery();

                    // The new ID is the prefix, then "CJ", then the last 14 characters. For an
                    // 18-character ID, the first 2 characters are kept and the next 2 become "CJ".
                    // As in getydsl, the ID must be at least 16 characters long.
                    string prefix = ydordersid.Substring(0, ydordersid.Length - 16);

                    ydordersid = ydordersid.Substring(ydordersid.Length - 14);

                    ydordersid = prefix + "CJ" + ydordersid;

                    int customerid = Convert.ToInt32(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[7].Value.ToString());
                    string playdate = System.DateTime.Now.ToString();
                    // playwayid, stateid and chuliid are fixed values written into the new order
                    // row.
                    int playwayid = 6;
                    int comuserid = Convert.ToInt32(gsInfo.UserID);
                    int stateid = 3;
                    // The totals come from dgMain's row. They therefore include detail edits
                    // already rolled up by GetAmountAndQutity, even if tsSave was not clicked.
                    decimal totalq = Convert.ToDecimal(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[2].Value.ToString());
                    decimal totala = Convert.ToDecimal(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[3].Value.ToString());
                    decimal totalapf = Convert.ToDecimal(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[4].Value.ToString());
                    string yddate = dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[6].Value.ToString();
                    int chuliid = 1;

                    // Clearing drops @say and the old @id, so the insert carries only its own
                    // parameter names.
                    cmd.Parameters.Clear();
                    cmd.CommandText = "Insert into YDOrders(YDOrdersID,CustomerID,YDDate,PlayWayID,PlayDate,ComUserID,StateID,TotalQutity,TotalAmount,TotalAmountPF,ChuLiState) values (@id,@customerid,@yddate,@playwayid,@playdate,@comuserid,@stateid,@totalq,@totala,@totalapf,@chuli)";
                    cmd.Parameters.AddWithValue("@id", ydordersid);
                    cmd.Parameters.AddWithValue("@customerid", customerid);
                    cmd.Parameters.AddWithValue("@yddate", yddate);
                    cmd.Parameters.AddWithValue("@playwayid", playwayid);
                    cmd.Parameters.AddWithValue("@playdate", playdate);
                    cmd.Parameters.AddWithValue("@comuserid", comuserid);
                    cmd.Parameters.AddWithValue("@stateid", stateid);
                    cmd.Parameters.AddWithValue("@totalq", totalq);
                    cmd.Parameters.AddWithValue("@totala", totala);
                    cmd.Parameters.AddWithValue("@totalapf", totalapf);
                    cmd.Parameters.AddWithValue("@chuli", chuliid);
                    cmd.ExecuteNonQuery();

                    // The copy takes dgDetail's rows, so it depends on dgDetail showing this
                    // order's detail. A failing insert here rolls back the whole settlement.
                    if (dgDetail.Rows.Count > 0)
                    {
                        for (int i = 0; i < dgDetail.Rows.Count; i++)
                        {
                            int pid = Convert.ToInt32(dgDetail.Rows[i].Cells[1].Value.ToString());
                            decimal amount = Convert.ToDecimal(dgDetail.Rows[i].Cells[5].Value.ToString());
                            decimal price = Convert.ToDecimal(dgDetail.Rows[i].Cells[6].Value.ToString());
                            decimal total = Convert.ToDecimal(dgDetail.Rows[i].Cells[7].Value.ToString());
                            decimal pricepf = Convert.ToDecimal(dgDetail.Rows[i].Cells[8].Value.ToString());
                            decimal totalpf = Convert.ToDecimal(dgDetail.Rows[i].Cells[9].Value.ToString());

                            cmd.Parameters.Clear();
                            cmd.CommandText = "Insert into YDDetail(YDOrdersID,ProductID,ProductAmount,ProductPrice,ProductTotal,ProductPricePF,ProductTotalPF) values(@id,@pid,@amount,@price,@total,@pricepf,@totalpf)";
                            cmd.Parameters.AddWithValue("@id", ydordersid);
                            cmd.Parameters.AddWithValue("@pid", pid);
                            cmd.Parameters.AddWithValue("@amount", amount);
                            cmd.Parameters.AddWithValue("@price", price);
                            cmd.Parameters.AddWithValue("@total", total);
                            cmd.Parameters.AddWithValue("@pricepf", pricepf);
                            cmd.Parameters.AddWithValue("@totalpf", totalpf);
                            cmd.ExecuteNonQuery();
                        }
                    }
			    
                    // The grid row is removed only after Commit. On failure the order stays
                    // listed, and the caller's "all" loop stops.
                    tran.Commit();
				
                    DataEdit.RemoveCurrentRow(dgMain);

                    this.CountTotal();
                }
                else
                {
                    // A non-cash order is only marked processed and removed from the grid. No copy
                    // and no receivable change is made.
                    DataEdit de = new DataEdit();
                    de.StrSQL = "Update YDOrders set ChuLiState=1 where YDOrdersID='" + SqlText(ydordersid) + "'";
                    de.AddOrModifyOrDelete(true);

                    DataEdit.RemoveCurrentRow(dgMain);

                    this.CountTotal();
                }
                // This point is reached only when no step above threw. Otherwise the catch runs
                // and false is returned.
                done = true;
			}
			catch(Exception ex)
			{
				// The exception type and message are shown before the rollback. A failing rollback
				// shows its own type and message as well.
				MessageBox.Show(ex.GetType().ToString());
				MessageBox.Show(ex.Message.ToString());
				try
				{
					tran.Rollback();
				}
				catch(Exception exx)
				{
					MessageBox.Show(exx.GetType().ToString());
					MessageBox.Show(exx.Message.ToString());
				}

			}
			finally
			{
				// The connection is closed on every path, including after a successful commit or a
				// rollback.
				conn.Close();
				cmd.Dispose();
			}
            return done;
		}

        //保存
		private void tsSave_Click(object sender, System.EventArgs e)
		{
            // Writes the current order's detail rows and totals from the grids to the database,
            // then reloads the comparison grid and the detail highlight.
            if (dgMain.Rows.Count > 0)
            {
                DataEdit de = null;
                // EndEdit commits an open cell edit, and its CellEndEdit handler recomputes the
                // row and order totals before they are read below.
                dgDetail.EndEdit();
                for (int i = 0; i < dgDetail.Rows.Count; i++)
                {
                    de = new DataEdit();
                    // Each detail row is matched by order ID and ProductID, so an order is
                    // expected to hold each product at most once.
                    string strsql = "Update YDDetail set ProductAmount=" + Convert.ToDecimal(dgDetail.Rows[i].Cells[5].Value.ToString()) + ",ProductPrice=" + Convert.ToDecimal(dgDetail.Rows[i].Cells[6].Value.ToString()) + ",ProductTotal=" + Convert.ToDecimal(dgDetail.Rows[i].Cells[7].Value.ToString()) + ",ProductPricePF=" + Convert.ToDecimal(dgDetail.Rows[i].Cells[8].Value.ToString()) + ",ProductTotalPF=" + Convert.ToDecimal(dgDetail.Rows[i].Cells[9].Value.ToString()) + " where YDOrdersID='" + SqlText(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString()) + "' and ProductID=" + Convert.ToInt32(dgDetail.Rows[i].Cells[1].Value.ToString());
                    de.StrSQL = strsql;
                    de.AddOrModifyOrDelete(true);
                }

                de = new DataEdit();
                int temprowsindex1 = dgMain.CurrentCell.RowIndex;
                // The order totals are taken from dgMain's current row, which GetAmountAndQutity
                // keeps up to date.
                de.StrSQL = "Update YDOrders set TotalQutity=" + Convert.ToDecimal(dgMain.Rows[temprowsindex1].Cells[2].Value.ToString()) + ",TotalAmount=" + Convert.ToDecimal(dgMain.Rows[temprowsindex1].Cells[3].Value.ToString()) + ",TotalAmountPF=" + Convert.ToDecimal(dgMain.Rows[temprowsindex1].Cells[4].Value.ToString()) + " where YDOrdersID='" + SqlText(dgMain.Rows[temprowsindex1].Cells[0].Value.ToString()) + "'";
                de.AddOrModifyOrDelete();

                // LoadProduct is run again because the saved quantities change the ordered totals
                // shown in c1Fg.
                LoadProduct();
                dgDetail_CellEnter(null, null);               
            }
		}
        //修改付款方式
        private void 修改付款方式ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
                // Shows comPlayWay over the payment cell of the current order, starting from the
                // current payment name.
                if (dgMain.Rows.Count > 0)
                {
                    comPlayWay.Text = dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[8].Value.ToString();

                    // Only the Y position of the current cell's rectangle is used. The 15 pixels
                    // added below are a fixed offset.
                    Rectangle r = dgMain.GetCellDisplayRectangle(dgMain.CurrentCell.ColumnIndex, dgMain.CurrentCell.RowIndex, false);
                    int temptop = dgMain.Top + dgMain.ColumnHeadersHeight + r.Y + 15;
                    int templeft = 0;
                    // The loop stops before the last column, so it adds up the widths of the
                    // visible columns to the left of PlayWayName. The hidden CustomerID column is
                    // skipped. For example, seven visible columns of width 100 give a left offset
                    // of 700 + 28.
                    for (int i = 0; i < dgMain.Columns.Count - 1; i++)
                    {
                        if (dgMain.Columns[i].Visible == true)
                        {
                            templeft += dgMain.Columns[i].Width;
                        }
                    }
                    comPlayWay.Left = dgMain.Left + templeft + 28;
                    comPlayWay.Top = temptop;
                    comPlayWay.Width = dgMain.Columns[8].Width;
                    comPlayWay.Visible = true;

                }
        }

        /// <summary>
        /// Once loading has finished, any new selection is written to YDOrders.PlayWayID for the
        /// current order.
        /// </summary>
        private void comPlayWay_SelectedValueChanged(object sender, EventArgs e)
        {
            if (loadbl)
            {
                if (comPlayWay.Items.Count > 0)
                {
                    DataEdit de = new DataEdit();
                    de.StrSQL = "Update YDOrders set PlayWayID=" + Convert.ToInt32(comPlayWay.SelectedValue.ToString()) + " where YDOrdersID='" + SqlText(dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString()) + "'";
                    comPlayWay.Visible = false;
                    de.AddOrModifyOrDelete(true);

                    // Updating the payment name cell matters because chulizsorder checks this cell
                    // to decide whether an order takes the cash path.
                    dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[8].Value = comPlayWay.Text;
                }
            }
        }

        /// <summary>
        /// Deletes the current order's detail, header and yinshouOrders rows in one transaction,
        /// after a ManageType check and a confirmation.
        /// </summary>
        private void 删除ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (gsInfo.ManageType < 9)
            {
                MessageBox.Show("不是超级管理员，不能操作此项业务！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                if (dgMain.Rows.Count > 0)
                {
                    if (MessageBox.Show("删除之后不能恢复，真的要删除客户名称为【" + dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[1].Value.ToString() + "】的所有数据吗？", "删除确认", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                    {
                        SqlConnection conn = new SqlConnection();
                        conn.ConnectionString = SQLConnString.MyConnString();
                        conn.Open();
                        SqlCommand cmd = new SqlCommand();
                        cmd.Connection = conn;
                        SqlTransaction tran = conn.BeginTransaction();
                        cmd.Transaction = tran;
                        try
                        {
                            string ordersid = dgMain.Rows[dgMain.CurrentCell.RowIndex].Cells[0].Value.ToString();
                            // One @id parameter serves all three deletes. The detail rows are
                            // deleted before the header.
                            cmd.Parameters.AddWithValue("@id", ordersid);

                            cmd.CommandText = "delete from YDDetail where YDOrdersID=@id";
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = "delete from YDOrders where YDOrdersID=@id";
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = "delete from yinshouOrders where YDOrdersID=@id";
                            cmd.ExecuteNonQuery();

                            tran.Commit();

                            // The row leaves dgMain only after the commit, so a failed delete
                            // keeps the order listed.
                            DataEdit.RemoveCurrentRow(dgMain);

                            this.CountTotal();
                        }
                        catch (Exception exc)
                        {
                            MessageBox.Show(exc.GetType().ToString());
                            MessageBox.Show(exc.Message.ToString());
                            try
                            {
                                tran.Rollback();
                            }
                            catch (Exception excc)
                            {
                                MessageBox.Show(excc.GetType().ToString());
                                MessageBox.Show(excc.Message.ToString());
                            }

                        }
                        finally
                        {
                            conn.Close();
                            cmd.Dispose();
                        }
                        // The empty-state reset runs after success or failure, but it only applies
                        // once no orders are left.
                        if (dgMain.Rows.Count == 0)
                        {
                            dgDetail.DataSource = null;
                            groupBox1.Text = "订单明细";
                            this.lblMainInfo.Text = "没有未处理的预订订单！";
                            tsAddProduct.Enabled = false;
                            tsSave.Enabled = false;
                            tsChangeCS.Enabled = false;
                            tsPrint.Enabled = false;
                            contextMenuStrip1.Enabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every listed order in one transaction. The grids are cleared only when it
        /// committed.
        /// </summary>
        private void 删除全部数据ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (gsInfo.ManageType < 9)
            {
                MessageBox.Show("不是超级管理员，不能操作此项业务！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                if (dgMain.Rows.Count > 0)
                {
                    if (MessageBox.Show("删除之后不能恢复，真的要删除客户所有数据吗？", "删除确认", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                    {
                        SqlConnection conn = new SqlConnection();
                        conn.ConnectionString = SQLConnString.MyConnString();
                        conn.Open();
                        SqlCommand cmd = new SqlCommand();
                        cmd.Connection = conn;
                        SqlTransaction tran = conn.BeginTransaction();
                        cmd.Transaction = tran;
                        try
                        {
                            for (int i = 0; i < dgMain.Rows.Count; i++)
                            {
                                string ordersid = dgMain.Rows[i].Cells[0].Value.ToString();
                                // The parameters are cleared for each order so @id holds only that
                                // order's ID.
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@id", ordersid);

                                cmd.CommandText = "delete from YDDetail where YDOrdersID=@id";
                                cmd.ExecuteNonQuery();

                                cmd.CommandText = "delete from YDOrders where YDOrdersID=@id";
                                cmd.ExecuteNonQuery();

                                cmd.CommandText = "delete from yinshouOrders where YDOrdersID=@id";
                                cmd.ExecuteNonQuery();
                            }

                            tran.Commit();
                        }
                        catch (Exception exc)
                        {
                            MessageBox.Show(exc.GetType().ToString());
                            MessageBox.Show(exc.Message.ToString());
                            try
                            {
                                tran.Rollback();
                            }
                            catch (Exception excc)
                            {
                                MessageBox.Show(excc.GetType().ToString());
                                MessageBox.Show(excc.Message.ToString());
                            }
                            // On failure the grids are left unchanged. The finally block still
                            // closes the connection before the return.
                            return;
                        }
                        finally
                        {
                            conn.Close();
                            cmd.Dispose();
                        }

                        dgMain.DataSource = null;
                        this.lblMainInfo.Text = "没有未处理的预订订单！";
                        tsAddProduct.Enabled = false;
                        tsSave.Enabled = false;
                        tsChangeCS.Enabled = false;
                        tsPrint.Enabled = false;
                        contextMenuStrip1.Enabled = false;

                        dgDetail.DataSource = null;
                        groupBox1.Text = "订单明细";
                        // CountTotal runs over the now-empty grid, so the label ends up as a
                        // zero-count summary instead of the message set above.
                        CountTotal();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected detail row from YDDetail, then saves the remaining rows and totals.
        /// </summary>
        private void 删除当前行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgDetail.Rows.Count > 0)
            {
                if (MessageBox.Show("删除之后不能恢复，真的要删除产品名称为【" + dgDetail.Rows[dgDetail.CurrentCell.RowIndex].Cells[2].Value.ToString() + "】的所有数据吗？", "删除确认", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                {
                    // Cell 0 is the hidden order ID column of dgDetail.
                    string sqlordersid = dgDetail.Rows[dgDetail.CurrentCell.RowIndex].Cells[0].Value.ToString();
                    DataEdit de = new DataEdit();
                    de.StrSQL = "delete from YDDetail where YDOrdersID='" + SqlText(sqlordersid) + "' and ProductID=" + Convert.ToInt32(dgDetail.Rows[dgDetail.CurrentCell.RowIndex].Cells[1].Value.ToString());
                    de.AddOrModifyOrDelete(true);

                    // The row is taken out of dgDetail before GetAmountAndQutity adds up the
                    // remaining rows into the order totals.
                    DataEdit.RemoveCurrentRow(dgDetail);

                    this.GetAmountAndQutity();

                    this.CountTotal();

                    // Saving writes the reduced totals to YDOrders and reloads c1Fg and the detail
                    // highlight.
                    this.tsSave_Click(null, null);

                }
            }
        }

        /// <summary>
        /// Loads the ZSStyle.mrt template from PrintData under the startup folder and opens it in
        /// the Stimulsoft designer.
        /// </summary>
        private void tsReports_Click(object sender, EventArgs e)
        {
            String report = Application.StartupPath + @"\PrintData\ZSStyle.mrt";
            
            
            Stimulsoft.Report.StiReport stiReport = new Stimulsoft.Report.StiReport();
            stiReport.Load(report);
            stiReport.Design();
        }

        //打印当前正式订单
        private void tsPrint_Click(object sender, EventArgs e)
        {
            // Prints with the same template that tsReports opens, using the selected order in
            // dgMain and its rows in dgDetail.
            PrintOrder.PrintCurrentOrder(Application.StartupPath + @"\PrintData\ZSStyle.mrt", dgMain, dgDetail);
        }

        private void 导出ExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The export depends on dgDetail having rows. What it writes is c1Fg.
            if (dgDetail.Rows.Count > 0)
            {
                saveFileDialog1.DefaultExt = "xls";
                saveFileDialog1.Title = "导出数据";
                saveFileDialog1.Filter = "电子表格(*.xls)|*.xls";
                saveFileDialog1.FileName = "预订与订购数量比较表.xls";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // IncludeFixedCells writes the header row and the fixed column together with
                    // the data.
                    c1Fg.SaveExcel(saveFileDialog1.FileName, "预订与订购数量比较表", FileFlags.IncludeFixedCells);

                }
            }
        }

        /// <summary>
        /// Highlights in c1Fg the product of the current detail row and shows the booked-quantity
        /// total in groupBox2's caption. The event arguments are never read, so callers pass null.
        /// </summary>
        private void dgDetail_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (loadbl)
            {
                ydsltotal = 0;
                // With no detail rows there is no current cell, and no product row is enlarged.
                string pid = dgDetail.CurrentCell == null ? "" : dgDetail.Rows[dgDetail.CurrentCell.RowIndex].Cells[1].Value.ToString();
                // Row 0 is c1Fg's header, so data rows start at 1.
                for (int i = 1; i < c1Fg.Rows.Count; i++)
                {
                    // Column 3 is the booked quantity. It is added up over every row, whether or
                    // not the row matches.
                    ydsltotal += Convert.ToDecimal(c1Fg[i, 3].ToString());
                    // Column 1 holds the product ID, compared as text with detail column 1. The
                    // matching row is selected, scrolled into view and set to height 33, and every
                    // other row is reset to 23.
                    if (c1Fg[i, 1].ToString() == pid)
                    {
                        c1Fg.Rows[i].Selected = true;
                        c1Fg.ShowCell(i, 1);
                        c1Fg.Rows[i].Height = 33;
                    }
                    else
                    {
                        c1Fg.Rows[i].Selected = false;
                        c1Fg.Rows[i].Height = 23;
                    }
                }
                groupBox2.Text = "产品预订实订数量【预订合计:" + ydsltotal.ToString() + "】";
            }           

        }

      
	}
}
