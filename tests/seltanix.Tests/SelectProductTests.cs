/*
 * Checks the product picker dialog. It must return chosen products in ProductInfo as
 * pipe-separated strings and refuse quantities that are not positive numbers, as well as products
 * already in the order. Choose shows the picker modally, fills the quantities of its first two
 * product rows and presses OK. If validation keeps the picker open, Choose closes it so the modal
 * call returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace seltanix.Tests
{
    public class SelectProductTests
    {
        static List<string> Choose(SelectProduct sp, string quantity1, string quantity2)
        {
            return Ui.Answering(() => sp.ShowDialog(), d =>
            {
                // The handler acts only when the shown dialog is the picker itself.
                if (d == sp)
                {
                    DataGridView products = Ui.Get<DataGridView>(sp, "dgProduct");
                    products.Rows[0].Cells["Quantity"].Value = quantity1;
                    products.Rows[1].Cells["Quantity"].Value = quantity2;
                    Ui.Call(sp, "btnOK_Click");
                    // A refused entry leaves the picker open, so it is closed here to end
                    // ShowDialog.
                    if (sp.Visible)
                    {
                        sp.Close();
                    }
                }
            });
        }

        [Fact]
        public void ReturnsChosenProductsAndRefusesBadQuantityOrRepeat()
        {
            Ui.Run(() =>
            {
                TestServer.StartWithDatabase();
                TestServer.AddCustomerAndProducts();

                SelectProduct sp = new SelectProduct();
                // Product 1 gets 3 and product 2 gets 1.5, and no message is expected.
                Assert.Empty(Choose(sp, "3", "1.5"));
                ArrayList info = sp.ProductInfo;
                Assert.Equal(2, info.Count);
                string[] first = ((string)info[0]).Split('|');
                // The fields are ID, name, unit, quantity, price and wholesale price. Prices are
                // compared as decimals, so their text format does not matter.
                Assert.Equal(new[] { "1", "白菜", "斤", "3" }, new[] { first[0], first[1], first[2], first[3] });
                Assert.Equal(2m, Convert.ToDecimal(first[4]));
                Assert.Equal(3m, Convert.ToDecimal(first[5]));
                Assert.StartsWith("2|土豆|斤|1.5|", (string)info[1]);

                foreach (string bad in new[] { "0", "-1", "abc" })
                {
                    sp = new SelectProduct();
                    // Each bad quantity on the first row gives exactly one message and leaves
                    // ProductInfo null. The blank second row is not reported.
                    Assert.Equal("产品【白菜】的数量必须是大于0的数字！", Assert.Single(Choose(sp, bad, "")));
                    Assert.Null(sp.ProductInfo);
                }

                sp = new SelectProduct();
                // NewAddList holds product names already in the order. The blank first row is
                // skipped, and product 2 is refused as a repeat.
                sp.NewAddList = new ArrayList { "土豆" };
                Assert.Equal("产品【土豆】已在订单中，不能重复添加！", Assert.Single(Choose(sp, "", "2")));
                Assert.Null(sp.ProductInfo);
            });
        }
    }
}
