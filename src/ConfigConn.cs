/*
 * Lets the user pick an SQL Server, checks that it answers, and writes it into testconn.config
 * beside the executable and into the running application's config file. On load the combo box
 * lists the names from sqlDataBase.GetSQLServerName and shows the server already recorded in
 * testconn.config, if that file exists. The files are changed only when the probe against master
 * opens within 10 seconds; then connectionStrings and the settings are reloaded, ConfigServerBool
 * is saved as true and the dialog closes with OK. If the probe fails, the dialog stays open.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace seltanix
{
    public partial class ConfigConn : Form
    {
        public ConfigConn()
        {
            InitializeComponent();
        }

        private string TestConnFile
        {
            get { return Application.StartupPath + @"\testconn.config"; }
        }

        private void ConfigConn_Load(object sender, EventArgs e)
        {
            sqlDataBase datab = new sqlDataBase();
            comServerName.DataSource = datab.GetSQLServerName();
            //显示当前配置的服务器
            if (File.Exists(TestConnFile))
            {
                comServerName.Text = SQLConnString.GetServerIP(TestConnFile);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string serverNameStr = comServerName.Text.Trim();
            //先检查服务器能否连接
            if (serverNameStr == "" || !sqlDataBase.ServerAnswers("Data Source=" + serverNameStr + ";Initial Catalog=master;Integrated Security=True;Connect Timeout=10"))
            {
                MessageBox.Show("无法连接服务器【" + serverNameStr + "】，请重新选择！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!File.Exists(TestConnFile))
            {
                // A missing testconn.config is first created holding the current connection
                // string, so the change below edits a file that already exists.
                new ConfigEdit().WriteConfigFile(TestConnFile, SQLConnString.MyConnString());
            }
            SQLConnString.ChangeFileConnString(TestConnFile, serverNameStr);
            SQLConnString.ChangeFileConnString(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, serverNameStr);
            //重新读取连接字符串和设置
            ConfigurationManager.RefreshSection("connectionStrings");
            //Mono 的 RefreshSection 不重新读取文件：清除它缓存的配置，下次读取时重新加载
            object configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
            FieldInfo cachedConfig = configSystem?.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance);
            cachedConfig?.SetValue(configSystem, null);
            // Reload comes before the flag is set, so Save stores the flag together with freshly
            // read values rather than stale in-memory ones.
            Properties.Settings.Default.Reload();
            Properties.Settings.Default.ConfigServerBool = true;
            Properties.Settings.Default.Save();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
