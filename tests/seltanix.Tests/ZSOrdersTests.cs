/*
 * Tests for the customer-order screen formZSOrdersModify and the product-order screen
 * formZSOrdersProduct, run against a seeded test database. Most tests start from AddFormalOrder,
 * call private handlers through Ui and answer the message boxes they raise. They then check the
 * grids and the rows in YDOrders, YDDetail and yinshouOrders. Cash confirmation, other payments,
 * deletion by permission level, a failing confirmation, deleting detail lines, and editing and
 * exporting per-product quantities each get one test.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using NPOI.HSSF.UserModel;
using Xunit;

namespace seltanix.Tests
{
    /// <summary>
    /// 客户订单（formZSOrdersModify）与产品订单（formZSOrdersProduct）
    /// </summary>
    public class ZSOrdersTests
    {
        //正式订单 ZS20261201080000：白菜3斤、土豆2斤，预订单 YD20261201080000：白菜5斤
        static void AddFormalOrder(int playWayId)
        {
            TestServer.StartWithDatabase();
            TestServer.AddCustomerAndProducts();
            TestServer.AddOrder("YD20261201080000", 1, 4, 1, 5m);
            // Runs before the formal order is added, so only the reservation is marked processed.
            // The formal order keeps its initial ChuLiState, which ConfirmAllStopsAtAFailedOrder
            // expects to read as 0.
            TestServer.Exec("Update YDOrders set ChuLiState=1");
            TestServer.AddOrder("ZS20261201080000", 2, playWayId, 1, 3m, 2, 2m);
            // The formal order also starts as an outstanding receivable.
            TestServer.Exec("Insert into yinshouOrders(YDOrdersID) values('ZS20261201080000')");
        }

        [Fact]
        public void ConfirmCashOrderMakesSettledCopyAndRemovesReceivable()
        {
            Ui.Run(() =>
            {
                // Payment way 1 is the case whose confirmation the assertions below expect to
                // create a settled CJ copy.
                AddFormalOrder(1);
                formZSOrdersModify f = Ui.Open<formZSOrdersModify>();
                DataGridView dgDetail = Ui.Get<DataGridView>(f, "dgDetail");
                // Column 4 shows the reserved 5 from the YD order beside the ordered 3 in column 5
                // for the same product.
                Assert.Equal(5m, Convert.ToDecimal(dgDetail.Rows[0].Cells[4].Value));
                Assert.Equal(3m, Convert.ToDecimal(dgDetail.Rows[0].Cells[5].Value));
                C1FlexGrid grid = Ui.Get<C1FlexGrid>(f, "c1Fg");
                // Row 0 is the heading row and rows 1 and 2 hold products, which is why later
                // checks index row 1.
                Assert.Equal(3, grid.Rows.Count);
                // Entering the first detail row puts the reserved total into groupBox2's caption
                // and selects the matching product row in c1Fg.
                Ui.Call(f, "dgDetail_CellEnter", dgDetail, new DataGridViewCellEventArgs(1, 0));
                Assert.Equal("产品预订实订数量【预订合计:5.00】", Ui.Get<GroupBox>(f, "groupBox2").Text);
                Assert.True(grid.Rows[1].Selected);

                Assert.Equal("处理完毕，谢谢使用本软件！", Ui.Answering(() => Ui.Call(f, "tsChangeCS_Click")).Last());

                DataRow zs = TestServer.Table("select * from YDOrders where YDOrdersID='ZS20261201080000'").Rows[0];
                Assert.Equal(1, Convert.ToInt32(zs["ChuLiState"]));
                Assert.Matches("^于.*付清此款！$", (string)zs["YDOrersSay"]);
                DataRow cj = TestServer.Table("select * from YDOrders where YDOrdersID='CJ20261201080000'").Rows[0];
                Assert.Equal(3, Convert.ToInt32(cj["StateID"]));
                Assert.Equal(6, Convert.ToInt32(cj["PlayWayID"]));
                Assert.Equal(13m, (decimal)cj["TotalAmountPF"]);
                // The copy keeps both detail lines of the formal order.
                Assert.Equal(2, Convert.ToInt32(TestServer.Scalar("select count(*) from YDDetail where YDOrdersID='CJ20261201080000'")));
                // Confirming a cash order also clears its receivable.
                Assert.Equal(0, Convert.ToInt32(TestServer.Scalar("select count(*) from yinshouOrders")));
            });
        }

        [Fact]
        public void ConfirmOtherPaymentOnlyMarksProcessed()
        {
            Ui.Run(() =>
            {
                AddFormalOrder(4);
                formZSOrdersModify f = Ui.Open<formZSOrdersModify>();
                // Selects the second tsOption entry before confirming, as
                // ConfirmAllStopsAtAFailedOrder does too.
                Ui.Get<ToolStripComboBox>(f, "tsOption").SelectedIndex = 1;
                Ui.Answering(() => Ui.Call(f, "tsChangeCS_Click"));
                Assert.Equal(1, Convert.ToInt32(TestServer.Scalar("select ChuLiState from YDOrders where YDOrdersID='ZS20261201080000'")));
                // No order with StateID 3 exists, so no settled copy was made, and the receivable
                // row stays.
                Assert.Equal(0, Convert.ToInt32(TestServer.Scalar("select count(*) from YDOrders where StateID=3")));
                Assert.Equal(1, Convert.ToInt32(TestServer.Scalar("select count(*) from yinshouOrders")));
                // The processed order no longer appears in the main grid.
                Assert.Equal(0, Ui.Get<DataGridView>(f, "dgMain").Rows.Count);
            });
        }

        [Fact]
        public void DeleteIsRefusedBelowAdministrator()
        {
            Ui.Run(() =>
            {
                AddFormalOrder(1);
                formZSOrdersModify f = Ui.Open<formZSOrdersModify>();
                // Permission is read from the static gsInfo.ManageType at click time, so it can
                // change after the form has opened.
                gsInfo.ManageType = 1;
                // Below the required level, each delete handler shows exactly one message box and
                // deletes nothing.
                Assert.Single(Ui.Answering(() => Ui.Call(f, "删除ToolStripMenuItem_Click")));
                Assert.Single(Ui.Answering(() => Ui.Call(f, "删除全部数据ToolStripMenuItem_Click")));
                Assert.Equal(1, Convert.ToInt32(TestServer.Scalar("select count(*) from YDOrders where YDOrdersID='ZS20261201080000'")));

                // At level 9 the single-order delete goes through and also removes the order's
                // detail lines and its receivable row.
                gsInfo.ManageType = 9;
                Ui.Answering(() => Ui.Call(f, "删除ToolStripMenuItem_Click"));
                Assert.Equal(0, Convert.ToInt32(TestServer.Scalar("select count(*) from YDOrders where YDOrdersID='ZS20261201080000'")));
                Assert.Equal(0, Convert.ToInt32(TestServer.Scalar("select count(*) from YDDetail where YDOrdersID='ZS20261201080000'")));
                Assert.Equal(0, Convert.ToInt32(TestServer.Scalar("select count(*) from yinshouOrders")));
            });
        }

        [Fact]
        public void ConfirmAllStopsAtAFailedOrder()
        {
            Ui.Run(() =>
            {
                //成交订单号已被占用：确认出错并回滚
                AddFormalOrder(1);
                TestServer.AddOrder("CJ20261201080000", 3, 6, 1, 1m);
                formZSOrdersModify f = Ui.Open<formZSOrdersModify>();
                Ui.Get<ToolStripComboBox>(f, "tsOption").SelectedIndex = 1;
                Assert.DoesNotContain("处理完毕，谢谢使用本软件！", Ui.Answering(() => Ui.Call(f, "tsChangeCS_Click")));
                // The failed order stays listed and unprocessed.
                Assert.Equal(1, Ui.Get<DataGridView>(f, "dgMain").Rows.Count);
                Assert.Equal(0, Convert.ToInt32(TestServer.Scalar("select ChuLiState from YDOrders where YDOrdersID='ZS20261201080000'")));
            });
        }

        [Fact]
        public void DeletingEveryLineZeroesOrderTotals()
        {
            Ui.Run(() =>
            {
                AddFormalOrder(4);
                formZSOrdersModify f = Ui.Open<formZSOrdersModify>();
                DataGridView dgDetail = Ui.Get<DataGridView>(f, "dgDetail");
                // Each call removes one detail line once its confirmation is answered Yes, so two
                // calls empty the order's two lines.
                Ui.Answering(() => Ui.Call(f, "删除当前行ToolStripMenuItem_Click"));
                Ui.Answering(() => Ui.Call(f, "删除当前行ToolStripMenuItem_Click"));
                Assert.Equal(0, dgDetail.Rows.Count);
                // Both the main grid's total column and the stored totals are recalculated rather
                // than left at their old values.
                Assert.Equal(0m, Convert.ToDecimal(Ui.Get<DataGridView>(f, "dgMain").Rows[0].Cells[2].Value));
                // Assert.Equal with 0m compares boxed values, so Scalar must return a decimal 0,
                // not DBNull.
                Assert.Equal(0m, TestServer.Scalar("select TotalQutity from YDOrders where YDOrdersID='ZS20261201080000'"));
                Assert.Equal(0m, TestServer.Scalar("select TotalAmountPF from YDOrders where YDOrdersID='ZS20261201080000'"));
            });
        }

        /// <summary>
        /// Runs handler and, when its save dialog appears, types file into the dialog's private
        /// file-name box and clicks its save button, both reached by reflection. The dialog comes
        /// from the form's saveFileDialog1 field, so the modal window passed to the callback is not
        /// used.
        /// </summary>
        static void SaveAs(Form f, string handler, string file)
        {
            SaveFileDialog dialog = (SaveFileDialog)Ui.Field(f, "saveFileDialog1");
            Ui.Answering(() => Ui.Call(f, handler), d =>
            {
                Ui.Get<ComboBox>(dialog, "fileNameComboBox").Text = file;
                Ui.Get<Button>(dialog, "openSaveButton").PerformClick();
            });
        }

        [Fact]
        public void ProductOrdersListLinesSaveEditsAndExport()
        {
            Ui.Run(() =>
            {
                AddFormalOrder(4);
                formZSOrdersProduct f = Ui.Open<formZSOrdersProduct>();
                C1FlexGrid grid = Ui.Get<C1FlexGrid>(f, "c1Fg");
                // Row 1 is the first product, with its name, reserved amount and ordered amount in
                // columns 2, 3 and 4.
                Assert.Equal("白菜", grid[1, 2]);
                Assert.Equal(5m, Convert.ToDecimal(grid[1, 3]));
                Assert.Equal(3m, Convert.ToDecimal(grid[1, 4]));

                grid.Rows[1].Selected = true;
                // Clicking the selected product row lists in dgDetail the orders that contain it,
                // here only the formal order.
                Ui.Call(f, "c1Fg_Click");
                DataGridView dgDetail = Ui.Get<DataGridView>(f, "dgDetail");
                Assert.Equal(1, dgDetail.Rows.Count);
                Assert.Equal("ZS20261201080000", dgDetail.Rows[0].Cells[0].Value);

                dgDetail.Rows[0].Cells[3].Value = 6m;
                // Setting a cell value does not raise CellEndEdit, so the handler is called
                // directly to save the change.
                Ui.Call(f, "dgDetail_CellEndEdit", dgDetail, new DataGridViewCellEventArgs(3, 0));
                Assert.Equal(6m, TestServer.Scalar("select ProductAmount from YDDetail where YDOrdersID='ZS20261201080000' and ProductID=1"));
                // ProductTotal is recalculated from the new amount; 12 here is twice the amount of
                // 6.
                Assert.Equal(12m, TestServer.Scalar("select ProductTotal from YDDetail where YDOrdersID='ZS20261201080000' and ProductID=1"));
                // The comparison grid is refreshed with the new ordered amount.
                Assert.Equal(6m, Convert.ToDecimal(grid[1, 4]));

                //导出比较表（含表头行）与明细
                string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
                SaveAs(f, "导出ExcelToolStripMenuItem_Click", xls);
                // Reads the written workbook back with NPOI: row 0 holds the headings and row 1
                // the first product.
                using (FileStream s = File.OpenRead(xls))
                {
                    var sheet = new HSSFWorkbook(s).GetSheet("预订与订购数量比较表");
                    Assert.Equal("名称", sheet.GetRow(0).GetCell(1).StringCellValue);
                    Assert.Equal("白菜", sheet.GetRow(1).GetCell(1).StringCellValue);
                }
                // Deleted only after the using block has closed the stream.
                File.Delete(xls);
                Ui.Call(f, "tsExcel_Click");
                Form excel = Ui.OpenForms().Single(p => p.Text == "Excel");
                Assert.Contains("ZS20261201080000", Ui.CellTexts(excel));
                // The stored 6m is shown as the text 6 through Convert.ToString.
                Assert.Contains("6", Ui.CellTexts(excel));
                Assert.False(dgDetail.AllowUserToAddRows);
            });
        }
    }
}
