/*
 * Opens the main window first as the seeded admin and then as a plain operator. It checks that
 * formMain takes gsInfo.ManageType from the logged-in user's row instead of keeping the preset
 * value. It also checks that each of four menu items opens its screen.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace seltanix.Tests
{
    public class MainTests
    {
        [Fact]
        public void MainWindowOpensFourScreensAndTakesManageTypeFromUser()
        {
            Ui.Run(() =>
            {
                TestServer.StartWithDatabase();
                gsInfo.UserID = "1";
                gsInfo.ManageType = 0;
                formMain m = Ui.Open<formMain>();
                // ManageType was preset to 0, so reading 9 shows it came from the admin's
                // ComOperation.
                Assert.Equal(9, gsInfo.ManageType);

                Ui.Answering(() =>
                {
                    foreach (string item in new[] { "预订变更", "客户订单", "产品订单", "应收管理" })
                    {
                        // Each menu item is found by its text plus the ToolStripMenuItem suffix.
                        Ui.Get<ToolStripMenuItem>(m, item + "ToolStripMenuItem").PerformClick();
                    }
                });
                foreach (Type t in new[] { typeof(formOrdersModifyFind), typeof(formZSOrdersModify), typeof(formZSOrdersProduct), typeof(formyinshou) })
                {
                    Assert.Contains(Ui.OpenForms(), f => f.GetType() == t && f.Visible);
                }

                //普通操作员
                gsInfo.AddUserInfo("clerk", SQLConnString.GetMD5Meth("1"), 1, 1);
                // The session user becomes the new row's ID, so the next formMain reads ManageType
                // 1 from that row.
                gsInfo.UserID = Convert.ToString(TestServer.Scalar("select ComUserID from ComUsers where ComUserName='clerk'"));
                Ui.Open<formMain>();
                Assert.Equal(1, gsInfo.ManageType);
            });
        }
    }
}
