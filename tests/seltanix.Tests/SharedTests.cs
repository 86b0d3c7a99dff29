/*
 * Checks that the company, setup and user helpers read back what they write, and that they return
 * empty strings for missing rows or fields. It also checks that generated IDs have the form
 * prefix, date and six digits, that a failing statement is reported as a single message, and that
 * grid column widths survive a save and reload by key.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace seltanix.Tests
{
    /// <summary>
    /// gsInfo、SQLConnString、DataEdit 的共用方法
    /// </summary>
    public class SharedTests
    {
        [Fact]
        public void GsInfoCallsChangeAndReadTheirRows()
        {
            Ui.Run(() =>
            {
                TestServer.StartWithDatabase();
                gsInfo.UpdateCompanyInfo("绿叶蔬菜", "李四", "", "123", "", "", 1);
                // getgsInfo returns the column as text, or an empty string when the where clause
                // matches no row.
                Assert.Equal("绿叶蔬菜", gsInfo.getgsInfo("CompanyName", "CompanyInfo", " where CompanyID=1"));
                Assert.Equal("", gsInfo.getgsInfo("CompanyName", "CompanyInfo", " where CompanyID=2"));
                // 15 and false are the seeded setup values. An unknown field name gives an empty
                // string rather than an error.
                Assert.Equal("15", gsInfo.getCompanySetup("QKDayNumber"));
                Assert.False(Convert.ToBoolean(gsInfo.getCompanySetup("AllowModifyPriceBool")));
                Assert.Equal("", gsInfo.getCompanySetup("NoSuchField"));

                // These helpers return the count of affected rows, hence 1.
                Assert.Equal(1, gsInfo.AddUserInfo("王五", SQLConnString.GetMD5Meth("1"), 1, 1));
                int id = Convert.ToInt32(TestServer.Scalar("select ComUserID from ComUsers where ComUserName='王五'"));
                // The second argument becomes ComOperation, which reads back as 2.
                Assert.Equal(1, gsInfo.UpdateUserInfo("王六", 2, 1, id));
                gsInfo.DefaultCompanyID = 1;
                gsInfo.ChangePassWord(SQLConnString.GetMD5Meth("2"), id.ToString());
                Assert.Equal("王六", gsInfo.getgsInfo("ComUserName", "ComUsers", " where ComUserID=" + id));
                Assert.Equal("2", gsInfo.getgsInfo("ComOperation", "ComUsers", " where ComUserID=" + id));
                Assert.Equal(SQLConnString.GetMD5Meth("2"), gsInfo.getgsInfo("ComPwd", "ComUsers", " where ComUserID=" + id));
                Assert.Equal(1, gsInfo.DeleteUserInfo(id));
                // Only the seeded admin is left, and DeleteData then removes it with a raw where
                // clause.
                Assert.Equal(1, SQLConnString.GetTable("select * from ComUsers").Rows.Count);
                gsInfo.DeleteData("ComUsers", " where ComUserID=1");
                Assert.Equal(0, SQLConnString.GetTable("select * from ComUsers").Rows.Count);

                // An ID is the prefix, today's date as yyyyMMdd, and six digits.
                Assert.Matches("^YD" + DateTime.Now.ToString("yyyyMMdd") + "\\d{6}$", gsInfo.GetAllID("YD"));
                // A statement against a missing table is reported as exactly one message rather
                // than an exception.
                Assert.Single(Ui.Answering(() => { DataEdit de = new DataEdit(); de.StrSQL = "select * from NoSuchTable"; de.AddOrModifyOrDelete(true); }));
            });
        }

        [Fact]
        public void ColumnWidthsSavedUnderKeyComeBack()
        {
            Ui.Run(() =>
            {
                // StartEmpty deletes ColWidth.txt, so only widths saved in this test can be read
                // back.
                TestServer.StartEmpty();
                DataGridView g = new DataGridView();
                g.Columns.Add("a", "a");
                g.Columns.Add("b", "b");
                g.Columns[0].Width = 120;
                g.Columns[1].Width = 45;
                DataEdit de = new DataEdit();
                de.SaveColWidth(g, "grid1");
                // Saving a grid with no columns under its own key is allowed.
                de.SaveColWidth(new DataGridView(), "empty");

                DataGridView h = new DataGridView();
                h.Columns.Add("a", "a");
                h.Columns.Add("b", "b");
                h.Columns.Add("c", "c");
                de.ReadColWidth(h, "grid1");
                // Widths come back by position. The third column, absent from the saved grid,
                // keeps the DataGridView default of 100.
                Assert.Equal(new[] { 120, 45, 100 }, new[] { h.Columns[0].Width, h.Columns[1].Width, h.Columns[2].Width });
                // An unknown key, and the key saved from the empty grid, both leave the widths as
                // they were.
                de.ReadColWidth(h, "other");
                de.ReadColWidth(h, "empty");
                Assert.Equal(120, h.Columns[0].Width);
            });
        }
    }
}
