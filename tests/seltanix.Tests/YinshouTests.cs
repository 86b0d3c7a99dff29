/*
 * Drives the receivables screen formyinshou against a seeded test database. One test settles one
 * of two debts; the other runs a settlement that must fail and leave everything unchanged. Each
 * test seeds data through TestServer, opens the form, triggers toolbar handlers through Ui.Call,
 * then checks both the grids and the database.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace seltanix.Tests
{
    /// <summary>
    /// 应收管理（formyinshou）
    /// </summary>
    public class YinshouTests
    {
        [Fact]
        public void SettlePaymentRemovesReceivableAndMakesSettledCopy()
        {
            Ui.Run(() =>
            {
                TestServer.StartWithDatabase();
                TestServer.AddCustomerAndProducts();
                TestServer.AddOrder("ZS20261201080000", 2, 4, 1, 3m, 2, 2m);
                TestServer.AddOrder("ZS20261201090000", 2, 4, 2, 1m);
                // Lists every order just added as an outstanding receivable.
                TestServer.Exec("Insert into yinshouOrders(YDOrdersID) select YDOrdersID from YDOrders");
                formyinshou f = Ui.Open<formyinshou>();
                DataGridView dgMain = Ui.Get<DataGridView>(f, "dgMain");
                Assert.Equal(2, dgMain.Rows.Count);
                Assert.Equal(2, Ui.Get<DataGridView>(f, "dgDetail").Rows.Count);
                Assert.StartsWith("欠款共2条", Ui.Get<Label>(f, "lblMainInfo").Text);

                // Print opens a preview form; Single fails unless exactly one open form has that
                // title fragment.
                Ui.Call(f, "tsPrint_Click");
                Form preview = Ui.OpenForms().Single(p => p.Text.Contains("正式订购表"));
                Assert.Contains("ZS20261201080000", Ui.CellTexts(preview));

                // Settlement answers Yes to every prompt, and the final message box must be the
                // completion message.
                Assert.Equal("收款完毕，谢谢使用本软件！", Ui.Answering(() => Ui.Call(f, "tsChangeCS_Click")).Last());
                // Only the second order may remain receivable after the first is settled.
                Assert.Equal("ZS20261201090000", TestServer.Scalar("select YDOrdersID from yinshouOrders"));
                Assert.Matches("^于.*付清此款！$", (string)TestServer.Scalar("select YDOrersSay from YDOrders where YDOrdersID='ZS20261201080000'"));
                // The settled copy reuses the receivable's id with the ZS prefix replaced by CJ,
                // so ZS20261201080000 becomes CJ20261201080000.
                DataRow cj = TestServer.Table("select * from YDOrders where YDOrdersID='CJ20261201080000'").Rows[0];
                Assert.Equal(3, Convert.ToInt32(cj["StateID"]));
                Assert.Equal(6, Convert.ToInt32(cj["PlayWayID"]));
                Assert.Equal(2, Convert.ToInt32(TestServer.Scalar("select count(*) from YDDetail where YDOrdersID='CJ20261201080000'")));
                Assert.Equal(1, dgMain.Rows.Count);
            });
        }

        [Fact]
        public void LargeProductIdShowsAndFailedSettlementSaysNoSuccess()
        {
            Ui.Run(() =>
            {
                TestServer.StartWithDatabase();
                TestServer.AddCustomerAndProducts();
                TestServer.Exec("Insert into ProductShuCai(ProductID,ProductName,ProductUnit,ProductPrice,ProductPricePF) values(40000,'芹菜','斤',1,2)");
                TestServer.AddOrder("ZS20261201080000", 2, 4, 40000, 3m);
                // Occupies the id that the settled copy of ZS20261201080000 would take.
                TestServer.AddOrder("CJ20261201080000", 3, 6, 1, 1m);
                TestServer.Exec("Insert into yinshouOrders(YDOrdersID) values('ZS20261201080000')");
                formyinshou f = Ui.Open<formyinshou>();
                // Assert.Equal compares boxed values here, so the cell must hold an Int32 40000,
                // not merely something that prints as 40000.
                Assert.Equal(40000, Ui.Get<DataGridView>(f, "dgDetail").Rows[0].Cells[1].Value);

                //成交订单号已被占用：收款出错并回滚
                Assert.DoesNotContain("收款完毕，谢谢使用本软件！", Ui.Answering(() => Ui.Call(f, "tsChangeCS_Click")));
                // Both the grid and the receivable table still list the order.
                Assert.Equal(1, Ui.Get<DataGridView>(f, "dgMain").Rows.Count);
                Assert.Equal("ZS20261201080000", TestServer.Scalar("select YDOrdersID from yinshouOrders"));
            });
        }
    }
}
