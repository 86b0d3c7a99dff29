/*
 * Drives the login and server-configuration dialogs against the stub SQL Server from TestServer.
 * It checks the files, settings, seeded rows and session values they leave behind. Each test
 * starts its own server, so rows and connection files from earlier tests do not carry over. Counts
 * turns the row count of every application table into one string, so a whole seeded state can be
 * compared in one assert and a second run can be shown to change nothing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace seltanix.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// Counts queries each of these tables by name. A table left out of this list is not
        /// checked, and a name with no table makes the query fail.
        /// </summary>
        static readonly string[] Tables = { "CompanyInfo", "CompanySetup", "ComUsers", "Customer", "OrderState", "PlayWay", "ProductShuCai", "Supplier", "YDDetail", "YDOrders", "yinshouOrders" };

        /// <summary>
        /// Builds "Table=count" pairs in the order of Tables and joins them with commas, for
        /// example "CompanyInfo=1,CompanySetup=1,...". TestServer.Scalar opens a new connection for
        /// each table.
        /// </summary>
        static string Counts()
        {
            List<string> counts = new List<string>();
            foreach (string t in Tables)
            {
                counts.Add(t + "=" + TestServer.Scalar("select count(*) from " + t));
            }
            return string.Join(",", counts.ToArray());
        }

        [Fact]
        public void FirstRunCreatesDatabaseOnceAndFillsUserList()
        {
            Ui.Run(() =>
            {
                TestServer.StartEmpty();
                // False makes the login treat the server as unconfigured, so showing it offers the
                // connection dialog. StartEmpty had set this setting to true.
                Properties.Settings.Default.ConfigServerBool = false;
                List<Form> offered = new List<Form>();
                formLogin f = new formLogin();
                // Each dialog raised while the login form is shown is added to offered and closed
                // at once.
                Ui.Answering(() => f.Show(), d => { offered.Add(d); d.Close(); });

                // First run must raise exactly one dialog, and it must be the server settings
                // dialog.
                Assert.IsType<ConfigConn>(Assert.Single(offered));
                // StartEmpty deleted testconn.config beside the executable, yet after first run it
                // must name the test server.
                Assert.Contains(TestServer.ServerName, File.ReadAllText(Path.Combine(Application.StartupPath, "testconn.config")));
                // The state right after seeding: one company, setup and user row, five order
                // states, six payment ways and no business data.
                string seeded = "CompanyInfo=1,CompanySetup=1,ComUsers=1,Customer=0,OrderState=5,PlayWay=6,ProductShuCai=0,Supplier=0,YDDetail=0,YDOrders=0,yinshouOrders=0";
                Assert.Equal(seeded, Counts());
                // The admin password is stored as a fixed uppercase hex digest and compared as
                // exact text.
                Assert.Equal("21232F297A57A5A743894A0E4A801FC3", TestServer.Scalar("select ComPwd from ComUsers where ComUserName='admin'"));
                // 9 is the seeded admin's ComOperation, which MainTests sees copied into
                // gsInfo.ManageType.
                Assert.Equal(9, Convert.ToInt32(TestServer.Scalar("select ComOperation from ComUsers")));
                Assert.Equal("现金", TestServer.Scalar("select PlayWayName from PlayWay where PlayWayID=1"));
                // The user list is filled and preselects the seeded admin.
                Assert.Equal("admin", Ui.Get<ComboBox>(f, "comUserName").Text);

                //第二次启动不再建库
                Properties.Settings.Default.ConfigServerBool = true;
                // No dialog may appear this time, and counts equal to the seeded string show that
                // nothing was inserted again.
                List<string> messages = Ui.Answering(() => new formLogin().Show());
                Assert.Empty(messages);
                Assert.Equal(seeded, Counts());
            });
        }

        [Fact]
        public void ConfigConnWritesAnsweringServerAndRefusesSilentOne()
        {
            Ui.Run(() =>
            {
                // The server is already seeded, and its address was saved into the connection
                // settings when TestServer was first used.
                TestServer.StartWithDatabase();
                string testconn = Path.Combine(Application.StartupPath, "testconn.config");
                string appConfig = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                File.WriteAllText(testconn, SQLConnString.MyConnString());
                SQLConnString.ChangeFileConnString(testconn, "127.0.0.1,1");
                SQLConnString.ChangeFileConnString(appConfig, "127.0.0.1,1");
                Properties.Settings.Default.ConfigServerBool = false;

                ConfigConn cc = Ui.Open<ConfigConn>();
                ComboBox server = Ui.Get<ComboBox>(cc, "comServerName");
                // The combo shows the server now named in the config files and also lists the live
                // test server as a choice.
                Assert.Equal("127.0.0.1,1", server.Text);
                Assert.Contains(TestServer.ServerName, server.Items.Cast<object>());

                //不应答的服务器：提示，不写入
                List<string> messages = Ui.Answering(() => Ui.Call(cc, "btnOK_Click"));
                // The refusal message names the unreachable server, and the connection file and
                // the setting stay as they were.
                Assert.Equal("无法连接服务器【127.0.0.1,1】，请重新选择！", Assert.Single(messages));
                Assert.Equal("127.0.0.1,1", SQLConnString.GetServerIP(testconn));
                Assert.False(Properties.Settings.Default.ConfigServerBool);

                // Choosing the live server makes OK write its address into both config files and
                // into the connection string in use.
                server.Text = TestServer.ServerName;
                Ui.Call(cc, "btnOK_Click");
                Assert.Equal(TestServer.ServerName, SQLConnString.GetServerIP(testconn));
                Assert.Equal(TestServer.ServerName, SQLConnString.GetServerIP(appConfig));
                Assert.StartsWith("Data Source=" + TestServer.ServerName + ";", SQLConnString.MyConnString());
                // Reload rereads the stored settings, proving ConfigServerBool was saved and not
                // only set in memory.
                Properties.Settings.Default.Reload();
                Assert.True(Properties.Settings.Default.ConfigServerBool);
                // After success the dialog is either disposed or hidden.
                Assert.True(cc.IsDisposed || !cc.Visible);
            });
        }

        [Fact]
        public void LoginChecksPasswordAndKnowsBuiltInUser()
        {
            Ui.Run(() =>
            {
                TestServer.StartWithDatabase();
                // The session is cleared first so the failed attempt can be shown to leave it
                // empty.
                gsInfo.UserID = "";
                gsInfo.UserName = "";
                formLogin f = Ui.Open<formLogin>();
                TextBox password = Ui.Get<TextBox>(f, "txtPassWord");

                password.Text = "wrong";
                // A wrong password gives one error message, sets no user ID and keeps the form
                // open.
                Assert.Equal("用户名或密码错误！", Assert.Single(Ui.Answering(() => Ui.Call(f, "button1_Click"))));
                Assert.Equal("", gsInfo.UserID);
                Assert.True(f.Visible);

                password.Text = "admin";
                Ui.Call(f, "button1_Click");
                // The seeded admin has ID 1. A successful login copies the ID and name into gsInfo
                // and hides the form.
                Assert.Equal("1", gsInfo.UserID);
                Assert.Equal("admin", gsInfo.UserName);
                Assert.False(f.Visible);

                formLogin f2 = Ui.Open<formLogin>();
                // This name has no ComUsers row, since the seed holds only admin. It still logs in
                // and gets user ID 1.
                Ui.Get<ComboBox>(f2, "comUserName").Text = "albelix";
                Ui.Get<TextBox>(f2, "txtPassWord").Text = "albelix";
                Ui.Call(f2, "button1_Click");
                Assert.Equal("1", gsInfo.UserID);
                Assert.Equal("albelix", gsInfo.UserName);
            });
        }
    }
}
