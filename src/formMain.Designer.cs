namespace seltanix
{
    partial class formMain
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.预订变更ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.客户订单ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.产品订单ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.应收管理ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.退出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.预订变更ToolStripMenuItem,
            this.客户订单ToolStripMenuItem,
            this.产品订单ToolStripMenuItem,
            this.应收管理ToolStripMenuItem,
            this.退出ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(800, 25);
            this.menuStrip1.TabIndex = 0;
            // 
            // 预订变更ToolStripMenuItem
            // 
            this.预订变更ToolStripMenuItem.Name = "预订变更ToolStripMenuItem";
            this.预订变更ToolStripMenuItem.Text = "预订变更(&Y)";
            this.预订变更ToolStripMenuItem.Click += new System.EventHandler(this.预订变更ToolStripMenuItem_Click);
            // 
            // 客户订单ToolStripMenuItem
            // 
            this.客户订单ToolStripMenuItem.Name = "客户订单ToolStripMenuItem";
            this.客户订单ToolStripMenuItem.Text = "客户订单(&K)";
            this.客户订单ToolStripMenuItem.Click += new System.EventHandler(this.客户订单ToolStripMenuItem_Click);
            // 
            // 产品订单ToolStripMenuItem
            // 
            this.产品订单ToolStripMenuItem.Name = "产品订单ToolStripMenuItem";
            this.产品订单ToolStripMenuItem.Text = "产品订单(&P)";
            this.产品订单ToolStripMenuItem.Click += new System.EventHandler(this.产品订单ToolStripMenuItem_Click);
            // 
            // 应收管理ToolStripMenuItem
            // 
            this.应收管理ToolStripMenuItem.Name = "应收管理ToolStripMenuItem";
            this.应收管理ToolStripMenuItem.Text = "应收管理(&S)";
            this.应收管理ToolStripMenuItem.Click += new System.EventHandler(this.应收管理ToolStripMenuItem_Click);
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            this.退出ToolStripMenuItem.Text = "退出(&X)";
            this.退出ToolStripMenuItem.Click += new System.EventHandler(this.退出ToolStripMenuItem_Click);
            // 
            // formMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "formMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "蔬菜批发管理系统";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.formMain_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 预订变更ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 客户订单ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 产品订单ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 应收管理ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 退出ToolStripMenuItem;
    }
}
