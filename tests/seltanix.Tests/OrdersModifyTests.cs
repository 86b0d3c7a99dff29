/*
 * Exercises the booking-change screen formOrdersModifyFind against a seeded database. It covers
 * converting booking orders into formal orders, editing quantities and prices, adding and deleting
 * lines, deleting orders and printing. OpenWithOrders seeds the customer and two products and
 * inserts each given order before the form opens, so the orders are already in its grids. Each
 * test then checks both the grids on the form and the rows stored in YDOrders, YDDetail and
 * yinshouOrders.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace seltanix.Tests
{
    /// <summary>
    /// 预订变更（formOrdersModifyFind）
    /// </summary>
    public class OrdersModifyTests
    {
        /// <summary>
        /// Every order gets state 1, payment way 4, and the lines product 1 × 3 and product 2 × 2.
        /// AddOrder totals these as quantity 5, amount 9 and wholesale amount 13.
        /// </summary>
        static formOrdersModifyFind OpenWithOrders(params string[] ids)
        {
            TestServer.StartWithDatabase();
            TestServer.AddCustomerAndProducts();
            foreach (string id in ids)
            {
                TestServer.AddOrder(id, 1, 4, 1, 3m, 2, 2m);
            }
            return Ui.Open<formOrdersModifyFind>();
        }

        [Fact]
        public void ConvertMakesFormalOrderWithLinesReceivableAndDueDate()
        {
            Ui.Run(() =>
            {
                formOrdersModifyFind f = OpenWithOrders("YD20261201080000");
                // The detail grid shows the two lines of the first listed order.
                Assert.Equal(2, Ui.Get<DataGridView>(f, "dgDetail").Rows.Count);

                // The last message raised during conversion must be the success text.
                Assert.Equal("转换成功，谢谢使用本软件！", Ui.Answering(() => Ui.Call(f, "tsChangeCS_Click")).Last());

                // The booking is marked processed (ChuLiState 1), and a formal order appears under
                // the same ID with YD replaced by ZS.
                Assert.Equal(1, Convert.ToInt32(TestServer.Scalar("select ChuLiState from YDOrders where YDOrdersID='YD20261201080000'")));
                DataRow zs = TestServer.Table("select * from YDOrders where YDOrdersID='ZS20261201080000'").Rows[0];
                // The formal order has StateID 2, starts unprocessed, and copies the booking's
                // totals: quantity 5, amount 9, wholesale 13.
                Assert.Equal(2, Convert.ToInt32(zs["StateID"]));
                Assert.Equal(0, Convert.ToInt32(zs["ChuLiState"]));
                Assert.Equal(5m, (decimal)zs["TotalQutity"]);
                Assert.Equal(9m, (decimal)zs["TotalAmount"]);
                Assert.Equal(13m, (decimal)zs["TotalAmountPF"]);
                // Its payment date is today plus 15 days, the same figure as the seeded
                // QKDayNumber that SharedTests reads.
                Assert.Equal(DateTime.Today.AddDays(15), ((DateTime)zs["PlayDate"]).Date);
                // Both detail lines are copied, and one receivable row is created under the new
                // ID.
                Assert.Equal(2, Convert.ToInt32(TestServer.Scalar("select count(*) from YDDetail where YDOrdersID='ZS20261201080000'")));
                Assert.Equal(1, Convert.ToInt32(TestServer.Scalar("select count(*) from yinshouOrders where YDOrdersID='ZS20261201080000'")));
                // The converted booking drops out of the list. With nothing left to convert, the
                // convert button is disabled.
                Assert.Equal(0, Ui.Get<DataGridView>(f, "dgMain").Rows.Count);
                Assert.False(Ui.Get<ToolStripButton>(f, "tsChangeCS").Enabled);
            });
        }

        [Fact]
        public void ConvertAllConvertsEveryListedOrder()
        {
            Ui.Run(() =>
            {
                formOrdersModifyFind f = OpenWithOrders("YD20261201080000", "YD20261201090000");
                // Option index 1 makes the convert button handle every listed order instead of
                // only the current one.
                Ui.Get<ToolStripComboBox>(f, "tsOption").SelectedIndex = 1;
                Ui.Answering(() => Ui.Call(f, "tsChangeCS_Click"));
                // Both bookings become formal orders, no unprocessed state-1 order remains, and
                // each gets one receivable row.
                Assert.Equal(2, Convert.ToInt32(TestServer.Scalar("select count(*) from YDOrders where StateID=2")));
                Assert.Equal(0, Convert.ToInt32(TestServer.Scalar("select count(*) from YDOrders where StateID=1 and ChuLiState=0")));
                Assert.Equal(2, Convert.ToInt32(TestServer.Scalar("select count(*) from yinshouOrders")));
            });
        }

        [Fact]
        public void QuantityEditRecomputesTotalsAndPricesFollowCompanySetting()
        {
            Ui.Run(() =>
            {
                formOrdersModifyFind f = OpenWithOrders("YD20261201080000");
                DataGridView dgDetail = Ui.Get<DataGridView>(f, "dgDetail");
                DataGridView dgMain = Ui.Get<DataGridView>(f, "dgMain");
                // While price changes are not allowed, the unit-price (5) and wholesale-price (7)
                // columns are read-only and the quantity column (4) is editable.
                Assert.True(dgDetail.Columns[5].ReadOnly);
                Assert.True(dgDetail.Columns[7].ReadOnly);
                Assert.False(dgDetail.Columns[4].ReadOnly);

                // Setting a cell value does not raise CellEndEdit, so the handler is called by
                // hand for column 4, row 0.
                dgDetail.Rows[0].Cells[4].Value = 10m;
                Ui.Call(f, "dgDetail_CellEndEdit", dgDetail, new DataGridViewCellEventArgs(4, 0));
                Assert.Equal(20m, Convert.ToDecimal(dgDetail.Rows[0].Cells[6].Value));
                Assert.Equal(30m, Convert.ToDecimal(dgDetail.Rows[0].Cells[8].Value));
                Assert.Equal(12m, Convert.ToDecimal(dgMain.Rows[0].Cells[2].Value));
                Assert.Contains("利润：", Ui.Get<Label>(f, "lblMainInfo").Text);

                // Saving stores the edited line and the recomputed header, with amount 20 + 3 =
                // 23.
                Assert.Equal("数据保存成功！", Assert.Single(Ui.Answering(() => Ui.Call(f, "tsSave_Click"))));
                Assert.Equal(10m, TestServer.Scalar("select ProductAmount from YDDetail where YDOrdersID='YD20261201080000' and ProductID=1"));
                Assert.Equal(12m, TestServer.Scalar("select TotalQutity from YDOrders where YDOrdersID='YD20261201080000'"));
                Assert.Equal(23m, TestServer.Scalar("select TotalAmount from YDOrders where YDOrdersID='YD20261201080000'"));

                //允许修改价格时价格列可编辑
                TestServer.Exec("Update CompanySetup set AllowModifyPriceBool=1");
                // The setting change in the database takes effect here only after dgMain_CellEnter
                // runs for the main row.
                Ui.Call(f, "dgMain_CellEnter", dgMain, new DataGridViewCellEventArgs(0, 0));
                Assert.False(dgDetail.Columns[5].ReadOnly);
                Assert.False(dgDetail.Columns[7].ReadOnly);
                // With prices unlocked, a unit price of 4 recomputes the line to 10 × 4 = 40.
                dgDetail.Rows[0].Cells[5].Value = 4m;
                Ui.Call(f, "dgDetail_CellEndEdit", dgDetail, new DataGridViewCellEventArgs(5, 0));
                Assert.Equal(40m, Convert.ToDecimal(dgDetail.Rows[0].Cells[6].Value));
            });
        }

        [Fact]
        public void AddProductsAndDeleteLineKeepOrderTotals()
        {
            Ui.Run(() =>
            {
                TestServer.StartWithDatabase();
                TestServer.AddCustomerAndProducts();
                // This order holds only product 1 × 3, so product 2 in the picker's second row is
                // not a repeat.
                TestServer.AddOrder("YD20261201080000", 1, 4, 1, 3m);
                formOrdersModifyFind f = Ui.Open<formOrdersModifyFind>();
                DataGridView dgDetail = Ui.Get<DataGridView>(f, "dgDetail");

                Ui.Answering(() => Ui.Call(f, "tsAddProduct_Click"), d =>
                {
                    DataGridView products = Ui.Get<DataGridView>(d, "dgProduct");
                    // Quantity 4 for product 2 is stored at once, giving two detail rows and an
                    // order quantity of 3 + 4 = 7.
                    products.Rows[1].Cells["Quantity"].Value = "4";
                    Ui.Call(d, "btnOK_Click");
                });
                Assert.Equal(2, dgDetail.Rows.Count);
                Assert.Equal(2, Convert.ToInt32(TestServer.Scalar("select count(*) from YDDetail where YDOrdersID='YD20261201080000'")));
                Assert.Equal(7m, TestServer.Scalar("select TotalQutity from YDOrders where YDOrdersID='YD20261201080000'"));

                // The current row decides which line the delete menu removes.
                dgDetail.CurrentCell = dgDetail.Rows[0].Cells[1];
                Ui.Answering(() => Ui.Call(f, "删除当前行ToolStripMenuItem_Click"));
                Assert.Equal(1, dgDetail.Rows.Count);
                Assert.Equal(1, Convert.ToInt32(TestServer.Scalar("select count(*) from YDDetail where YDOrdersID='YD20261201080000'")));
                // Removing product 1 leaves 4 units of product 2, so wholesale is 4 × 2 = 8.
                Assert.Equal(4m, TestServer.Scalar("select TotalQutity from YDOrders where YDOrdersID='YD20261201080000'"));
                Assert.Equal(8m, TestServer.Scalar("select TotalAmountPF from YDOrders where YDOrdersID='YD20261201080000'"));

                //删除最后一行：合计归零
                Ui.Answering(() => Ui.Call(f, "删除当前行ToolStripMenuItem_Click"));
                // With no lines left, the grid total and both stored totals read as decimal 0.
                Assert.Equal(0, dgDetail.Rows.Count);
                Assert.Equal(0m, Convert.ToDecimal(Ui.Get<DataGridView>(f, "dgMain").Rows[0].Cells[2].Value));
                Assert.Equal(0m, TestServer.Scalar("select TotalQutity from YDOrders where YDOrdersID='YD20261201080000'"));
                Assert.Equal(0m, TestServer.Scalar("select TotalAmountPF from YDOrders where YDOrdersID='YD20261201080000'"));
            });
        }

        [Fact]
        public void ConvertAllStopsAtAFailedConversion()
        {
            Ui.Run(() =>
            {
                //正式订单号已有应收记录：转换出错并回滚
                formOrdersModifyFind f = OpenWithOrders("YD20261201080000");
                // A receivable row already under the formal ID makes the conversion fail part way.
                TestServer.Exec("Insert into yinshouOrders(YDOrdersID) values('ZS20261201080000')");

                Ui.Get<ToolStripComboBox>(f, "tsOption").SelectedIndex = 1;
                // No success message may appear.
                Assert.DoesNotContain("转换成功，谢谢使用本软件！", Ui.Answering(() => Ui.Call(f, "tsChangeCS_Click")));

                // The rollback leaves the booking listed and unprocessed, with no formal order
                // behind it.
                Assert.Equal(1, Ui.Get<DataGridView>(f, "dgMain").Rows.Count);
                Assert.Equal(0, Convert.ToInt32(TestServer.Scalar("select ChuLiState from YDOrders where YDOrdersID='YD20261201080000'")));
                Assert.Equal(0, Convert.ToInt32(TestServer.Scalar("select count(*) from YDOrders where StateID=2")));
            });
        }

        [Fact]
        public void DeleteOrderAndPrint()
        {
            Ui.Run(() =>
            {
                formOrdersModifyFind f = OpenWithOrders("YD20261201080000", "YD20261201090000");
                //刚修改的数量合计也要打印出来
                DataGridView dgDetail = Ui.Get<DataGridView>(f, "dgDetail");
                dgDetail.Rows[0].Cells[4].Value = 10m;
                Ui.Call(f, "dgDetail_CellEndEdit", dgDetail, new DataGridViewCellEventArgs(4, 0));
                Ui.Call(f, "tsPrint_Click");
                // The preview window is found by the report name in its title. It must show only
                // the current order, not the second one.
                Form preview = Ui.OpenForms().Single(p => p.Text.Contains("预订登记表"));
                Assert.Contains("12.00", Ui.CellTexts(preview));
                Assert.Contains("YD20261201080000", Ui.CellTexts(preview));
                Assert.Contains("白菜", Ui.CellTexts(preview));
                Assert.DoesNotContain("YD20261201090000", Ui.CellTexts(preview));
                string designer = null;
                // The report designer opens as a dialog, and its title is recorded before it is
                // closed.
                Ui.Answering(() => Ui.Call(f, "tsReports_Click"), d => { designer = d.Text; d.Close(); });
                Assert.Contains("预订登记表", designer);

                //回答“否”不删除
                Ui.Answering(() => Ui.Call(f, "删除ToolStripMenuItem_Click"), null, DialogResult.No);
                Assert.Equal(2, Convert.ToInt32(TestServer.Scalar("select count(*) from YDOrders")));
                // The second delete, not answered No, removes the current order and its two lines,
                // leaving the other order's two.
                Ui.Answering(() => Ui.Call(f, "删除ToolStripMenuItem_Click"));
                Assert.Equal(1, Convert.ToInt32(TestServer.Scalar("select count(*) from YDOrders")));
                Assert.Equal(2, Convert.ToInt32(TestServer.Scalar("select count(*) from YDDetail")));
                // Deleting all data empties both tables.
                Ui.Answering(() => Ui.Call(f, "删除全部数据ToolStripMenuItem_Click"));
                Assert.Equal(0, Convert.ToInt32(TestServer.Scalar("select count(*) from YDOrders")));
                Assert.Equal(0, Convert.ToInt32(TestServer.Scalar("select count(*) from YDDetail")));
            });
        }
    }
}
