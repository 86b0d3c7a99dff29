/*
 * Main window. On load it puts the signed-in user's name in the title and stores that user's
 * permission level in gsInfo.ManageType. Each menu item then opens a new modeless instance of a
 * business form. getManageType reads ComUsers.ComOperation for the user's ID. A missing user, a
 * NULL value or any error gives 0, and an error also shows the exception text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace seltanix
{
    public partial class formMain : Form
    {
        public formMain()
        {
            InitializeComponent();
        }

        private void formMain_Load(object sender, EventArgs e)
        {
            this.Text = "蔬菜批发管理系统 - 当前用户：" + gsInfo.UserName;
            gsInfo.ManageType = getManageType(gsInfo.UserID);
        }

        //登录用户的操作权限（ComUsers.ComOperation，9为管理员）
        private int getManageType(string UserID)
        {
            SqlConnection sqlconn = new SqlConnection(SQLConnString.MyConnString());
            SqlCommand cmdSQL = new SqlCommand("select ComOperation from ComUsers where ComUserID=@UserID", sqlconn);
            // A null ID is sent as an empty string because AddWithValue with null leaves the
            // parameter without a value, which would make the query fail.
            cmdSQL.Parameters.AddWithValue("@UserID", UserID ?? "");
            try
            {
                sqlconn.Open();
                object op = cmdSQL.ExecuteScalar();
                return (op == null || op == DBNull.Value) ? 0 : Convert.ToInt32(op);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
                return 0;
            }
            finally
            {
                sqlconn.Close();
                cmdSQL.Dispose();
            }
        }

        private void 预订变更ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new formOrdersModifyFind().Show();
        }

        private void 客户订单ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new formZSOrdersModify().Show();
        }

        private void 产品订单ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new formZSOrdersProduct().Show();
        }

        private void 应收管理ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new formyinshou().Show();
        }

        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
    }
}
