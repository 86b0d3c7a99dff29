/*
 * Runs the login window: on load it prepares the skin and a connection config file, may offer a
 * server choice, and creates and seeds the application database when it does not exist yet. It
 * then fills the user list from ComUsers. On confirm, the typed name and password are checked
 * first against the built-in super user from the settings, then against the ComUsers table by
 * hashed password. A successful login writes the identity into the shared gsInfo fields and closes
 * the form; cancel ends the UI thread instead.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace seltanix
{
    public partial class formLogin : Form
    {
        /// <summary>
        /// InitializeComponent wires button1_Click, button2_Click and formLogin_Load, so the
        /// database preparation in formLogin_Load runs only once the form is loaded.
        /// </summary>
        public formLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only a successful check closes the form. On failure a message is shown and the form
        /// stays open for another try.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // The super user check trims both fields and compares them with the application
            // settings. It never touches the database, and it does not set gsInfo.UserPassWord.
            if (comUserName.Text.Trim() == Properties.Settings.Default.SuperUserName && txtPassWord.Text.Trim() == Properties.Settings.Default.SuperPassWord)
            {
                //administrator 超级管理员（用户名和密码在程序配置中）
                gsInfo.UserID = "1";
                gsInfo.UserName = Properties.Settings.Default.SuperUserName;
                this.Close();
            }
            else
            {
                // The ordinary check uses the selected ComUserID, not the typed text, and hashes
                // the password untrimmed. So " abc" and "abc" give different hashes here, while
                // the super user check above would treat them alike. If the typed name matches no
                // list item, SelectedValue is null and the lookup receives an empty id.
                if (tyUserBool(Convert.ToString(comUserName.SelectedValue), SQLConnString.GetMD5Meth(txtPassWord.Text)))
                {
                    // gsInfo keeps the id from the selected row and the name as shown in the combo
                    // box; the plain password is kept alongside them.
                    gsInfo.UserID = Convert.ToString(comUserName.SelectedValue);
                    gsInfo.UserName = comUserName.Text;
                    gsInfo.UserPassWord = txtPassWord.Text;     //user密码
                    this.Close();
                }
                else
                {
                    MessageBox.Show("用户名或密码错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Prepares the environment in order: skin, then connection config file, then server choice
        /// and database creation, and last the user list. The list must come last because it reads
        /// ComUsers, which may only exist after the creation step.
        /// </summary>
        private void formLogin_Load(object sender, EventArgs e)
        {
            skinEngine1.SkinScrollBar = false;
            // The skin file is looked up in a skin folder under the program's start directory,
            // with the file name taken from the settings.
            skinEngine1.SkinFile = Application.StartupPath + @"\skin\" + Properties.Settings.Default.SkinFileName; //皮肤文件
            ConfigEdit ce = new ConfigEdit();
            // testconn.config is written only when missing, so an existing file is never
            // overwritten by the current connection string.
            if (System.IO.File.Exists(Application.StartupPath + @"\testconn.config") == false)
            {
                ce.WriteConfigFile(Application.StartupPath + @"\testconn.config", SQLConnString.MyConnString());
            }

            sqlDataBase datab = new sqlDataBase();
            // Both branches may show the server dialog, but only this branch goes on to check and
            // create the database.
            if (datab.SQL2000Server() == true)
            {
                // The server dialog is skipped once ConfigServerBool is set, and also when the
                // server search returns no names.
                if (Properties.Settings.Default.ConfigServerBool == false)
                {
                    System.Collections.ArrayList serverName = datab.GetSQLServerName();
                    if (serverName.Count > 0)
                    {
                        ConfigConn ccForm = new ConfigConn();
                        // ShowDialog is modal, so the database check below runs only after the
                        // dialog closes.
                        ccForm.ShowDialog();
                    }
                }

                sqlDataBase sb = new sqlDataBase();
                // The existence check and the create database statement run on the connection
                // given by MyConnString(true), against the fixed database name seltaNix.
                sb.ConnectionString = SQLConnString.MyConnString(true);
                sb.DataBaseName = "seltaNix";
                if (sb.ynDataBaseFileBool() == false)
                {
                    //创建数据库
                    sb.StrSQL = "create database " + sb.DataBaseName;
                    // All statements that follow run only when the database did not exist, so
                    // tables are created and seeded once, on first start.
                    sb.DataBaseAndTableControl();
                    DataEdit de = new DataEdit();
                    de.StrSQL = "CREATE TABLE [dbo].[CompanyInfo]([CompanyID] [int] IDENTITY(1,1) NOT NULL,[CompanyName] [varchar](100) NOT NULL,[CompanyAdmin] [varchar](50) NULL,[CompanyWeb] [varchar](100) NULL,[CompanyTel] [varchar](50) NULL,[CompanyFax] [varchar](50) NULL,[CompanyQQ] [varchar](50) NULL,CONSTRAINT [PK_CompanyInfo] PRIMARY KEY CLUSTERED ([CompanyID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]";
                    de.AddOrModifyOrDelete(true);//创建一个表CompanyInfo
                    de.StrSQL = "CREATE TABLE [dbo].[CompanySetup]([SetupID] [int] IDENTITY(1,1) NOT NULL,[YDTitle] [varchar](50) NULL,[ZSTitle] [varchar](50) NULL,[CJTitle] [varchar](50) NULL,[AllowModifyPriceBool] [bit] NULL,[QKDayNumber] [int] NULL,[DefaultNumber] [int] NULL,CONSTRAINT [PK_CompanySetup] PRIMARY KEY CLUSTERED ([SetupID] ASC )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]";
                    de.AddOrModifyOrDelete(true);
                    de.StrSQL = "CREATE TABLE [dbo].[ComUsers]([ComUserID] [int] IDENTITY(1,1) NOT NULL,[ComUserName] [varchar](50) NULL,[ComPwd] [varchar](100) NULL,[ComOperation] [smallint] NULL,[CompanyID] [int] NULL,CONSTRAINT [PK_ComUsers] PRIMARY KEY CLUSTERED ([ComUserID] ASC ) WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]";
                    de.AddOrModifyOrDelete(true);
                    de.StrSQL = "CREATE TABLE [dbo].[Customer]([CustomerID] [int] IDENTITY(1,1) NOT NULL,[CustomerName] [varchar](50) NULL,[CustomerTel] [varchar](50) NULL,[CustomerAddress] [varchar](100) NULL,CONSTRAINT [PK_Customer] PRIMARY KEY CLUSTERED ([CustomerID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]";
                    de.AddOrModifyOrDelete(true);
                    de.StrSQL = "CREATE TABLE [dbo].[OrderState]([StateID] [int] NOT NULL,[StateName] [varchar](20) NULL,CONSTRAINT [PK_OrderState] PRIMARY KEY CLUSTERED ([StateID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]";
                    de.AddOrModifyOrDelete(true);
                    de.StrSQL = "CREATE TABLE [dbo].[PlayWay]([PlayWayID] [int] IDENTITY(1,1) NOT NULL,[PlayWayName] [varchar](50) NULL,CONSTRAINT [PK_PlayWay] PRIMARY KEY CLUSTERED ([PlayWayID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]";
                    de.AddOrModifyOrDelete(true);
                    de.StrSQL = "CREATE TABLE [dbo].[ProductShuCai]([ProductID] [int] IDENTITY(1,1) NOT NULL,[ProductName] [varchar](50) NULL,[ProductUnit] [varchar](10) NULL,[ProductPrice] [money] NULL,[ProductPricePF] [money] NULL,CONSTRAINT [PK_ProductShuCai] PRIMARY KEY CLUSTERED ([ProductID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]";
                    de.AddOrModifyOrDelete(true);
                    de.StrSQL = "CREATE TABLE [dbo].[Supplier]([SupplierID] [int] IDENTITY(1,1) NOT NULL,[SupplierName] [varchar](50) NULL,[SupplierTel] [varchar](50) NULL,	[SupplierAddress] [varchar](100) NULL, CONSTRAINT [PK_Supplier] PRIMARY KEY CLUSTERED ([SupplierID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]";
                    de.AddOrModifyOrDelete(true);
                    de.StrSQL = "CREATE TABLE [dbo].[YDDetail]([OrderDetailID] [int] IDENTITY(1,1) NOT NULL,[YDOrdersID] [varchar](25) NULL,[ProductID] [int] NULL,[ProductAmount] [decimal](18, 2) NULL,[ProductPrice] [money] NULL,[ProductTotal] [money] NULL,[ProductPricePF] [money] NULL,[ProductTotalPF] [money] NULL,CONSTRAINT [PK_YDDetail] PRIMARY KEY CLUSTERED([OrderDetailID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]";
                    de.AddOrModifyOrDelete(true);
                    de.StrSQL = "CREATE TABLE [dbo].[YDOrders]([YDOrdersID] [varchar](25) NOT NULL,[CustomerID] [int] NULL,[YDDate] [datetime] NULL,[PlayWayID] [smallint] NULL,[PlayDate] [datetime] NULL,[ComUserID] [smallint] NULL,[StateID] [smallint] NULL,[TotalQutity] [decimal](18, 2) NULL,[TotalAmount] [money] NULL,[TotalAmountPF] [money] NULL,[YDOrersSay] [varchar](200) NULL,[ChuLiState] [smallint] NULL,CONSTRAINT [PK_YDOrders] PRIMARY KEY CLUSTERED([YDOrdersID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]";
                    de.AddOrModifyOrDelete(true);
                    de.StrSQL = "CREATE TABLE [dbo].[yinshouOrders]([YDOrdersID] [varchar](25) NOT NULL,[other1] [varchar](50) NULL,CONSTRAINT [PK_yinshouOrders] PRIMARY KEY CLUSTERED ([YDOrdersID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]";
                    de.AddOrModifyOrDelete(true);

                    // The first CompanyInfo row gets identity 1 on a fresh table. The seeded admin
                    // user carries CompanyID 1, which matches the CompanyID=1 filter used by
                    // getUserInfo and tyUserBool, so this user appears in the login list.
                    de.StrSQL = "Insert into CompanyInfo(CompanyName,CompanyAdmin) values('某某单位','张三')";
                    de.AddOrModifyOrDelete(true);//CompanyInfo
                    de.StrSQL = "Insert into CompanySetup(YDTitle,ZSTitle,CJTitle,AllowModifyPriceBool,QKDayNumber,DefaultNumber) values('预订登记表','正式订购表','成交登记表',0,15,10)";
                    de.AddOrModifyOrDelete(true);//CompanySetup
                    de.StrSQL = "Insert into ComUsers (ComUserName,ComPwd,ComOperation,CompanyID) values('admin','21232F297A57A5A743894A0E4A801FC3',9,1)";
                    de.AddOrModifyOrDelete(true);//ComUsers

                    // StateID is not an identity column, so order states are given explicit ids 1
                    // to 5.
                    de.StrSQL = "Insert into OrderState(StateID,StateName) values(1,'预订订单')";
                    de.AddOrModifyOrDelete(true);//OrderState
                    de.StrSQL = "Insert into OrderState(StateID,StateName) values(2,'正式订单')";
                    de.AddOrModifyOrDelete(true);//OrderState
                    de.StrSQL = "Insert into OrderState(StateID,StateName) values(3,'成交订单')";
                    de.AddOrModifyOrDelete(true);//OrderState
                    de.StrSQL = "Insert into OrderState(StateID,StateName) values(4,'退货订单')";
                    de.AddOrModifyOrDelete(true);//OrderState
                    de.StrSQL = "Insert into OrderState(StateID,StateName) values(5,'作废订单')";
                    de.AddOrModifyOrDelete(true);//OrderState

                    // PlayWayID is an identity column, so on the new table these six rows get ids
                    // 1 to 6 in insertion order.
                    de.StrSQL = "Insert into PlayWay(PlayWayName) values('现金')";
                    de.AddOrModifyOrDelete(true);//PlayWay
                    de.StrSQL = "Insert into PlayWay(PlayWayName) values('银行转账')";
                    de.AddOrModifyOrDelete(true);//PlayWay
                    de.StrSQL = "Insert into PlayWay(PlayWayName) values('支付宝')";
                    de.AddOrModifyOrDelete(true);//PlayWay
                    de.StrSQL = "Insert into PlayWay(PlayWayName) values('欠款')";
                    de.AddOrModifyOrDelete(true);//PlayWay
                    de.StrSQL = "Insert into PlayWay(PlayWayName) values('预付款')";
                    de.AddOrModifyOrDelete(true);//PlayWay
                    de.StrSQL = "Insert into PlayWay(PlayWayName) values('已付')";
                    de.AddOrModifyOrDelete(true);//PlayWay
                }
            }
            else
            {
                if (Properties.Settings.Default.ConfigServerBool == false)
                {
                    System.Collections.ArrayList serverName = datab.GetSQLServerName();
                    if (serverName.Count > 0)
                    {
                        ConfigConn ccForm = new ConfigConn();
                        ccForm.ShowDialog();
                    }
                }
            }
            // The combo box shows ComUserName and returns ComUserID as SelectedValue, which
            // button1_Click passes to tyUserBool.
            comUserName.DataSource = getUserInfo();
            comUserName.DisplayMember = "comUserName";
            comUserName.ValueMember = "comUserID";

        }

        /// <summary>
        /// This handler also runs on Escape, because the designer makes button2 the form's
        /// CancelButton.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // The selected id is stored before exiting; with no selection it becomes an empty
            // string.
            gsInfo.UserID = Convert.ToString(comUserName.SelectedValue);
            Application.ExitThread();
        }

        /// <summary>
        /// Returns the id and name of every ComUsers row with CompanyID 1. SqlDataAdapter.Fill
        /// opens the closed connection itself and closes it again afterwards.
        /// </summary>
        private DataTable getUserInfo()
        {
            SqlConnection sqlConn = new SqlConnection();
            sqlConn.ConnectionString = SQLConnString.MyConnString();
            SqlDataAdapter sqlAdapter = new SqlDataAdapter("select ComUserID,ComUserName from ComUsers where CompanyID=1", sqlConn);
            DataSet sqlSet = new DataSet();
            sqlAdapter.Fill(sqlSet);
            return sqlSet.Tables[0];
        }

        /// <summary>
        /// Returns true only when a ComUsers row with this id, this password hash and CompanyID 1
        /// has a non-empty user name.
        /// </summary>
        private bool tyUserBool(string UserID, string UserPassWord)
        {
            SqlConnection sqlconn = new SqlConnection();
            SqlCommand cmdSQL = new SqlCommand();
            sqlconn.ConnectionString = SQLConnString.MyConnString();
            cmdSQL.Connection = sqlconn;
            cmdSQL.CommandType = CommandType.Text;
            // The connection is opened before the try block, so a failure to open throws to the
            // caller without reaching the finally block.
            sqlconn.Open();
            string strName = "";
            try
            {
                cmdSQL.CommandText = "select ComUserName from ComUsers where ComUserID=@UserID and ComPwd=@UserPassWord and CompanyID=1";
                // Null arguments are sent as empty strings, so the query runs but matches nothing.
                cmdSQL.Parameters.AddWithValue("@UserID", UserID ?? "");
                cmdSQL.Parameters.AddWithValue("@UserPassWord", UserPassWord ?? "");
                SqlDataReader dr = cmdSQL.ExecuteReader();
                // If several rows match, the name from the last row read decides the result.
                while (dr.Read())
                {
                    try
                    {
                        strName = dr.GetString(0);
                    }
                    catch
                    {
                        // A NULL user name makes GetString throw; the catch turns that into an
                        // empty name, so such a row counts as a failed login.
                        strName = "";
                    }
                }
            }
            finally
            {
                sqlconn.Close();
                cmdSQL.Dispose();
            }
            // An empty name, from no matching row or from a NULL or empty stored name, gives
            // false.
            if (strName != "")
                return true;
            else
                return false;
        }

    }
}
