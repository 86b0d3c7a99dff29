/*
 * Product picker that loads every row of ProductShuCai into a grid with an added Quantity column,
 * the only editable one. On OK, each row with a quantity becomes a pipe-joined string in
 * ProductInfo. Blank quantities are skipped. The first row whose quantity is non-numeric or not
 * above 0, or whose name is in NewAddList, shows a message and keeps the dialog open with nothing
 * returned. ProductInfo stays null after Cancel, when the window is closed, or when no quantity
 * was entered.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace seltanix
{
    public partial class SelectProduct : Form
    {
        public SelectProduct()
        {
            InitializeComponent();
        }

        private ArrayList _newAddList = new ArrayList();
        /// <summary>
        /// 订单中已有的产品名称，不能再次添加
        /// </summary>
        public ArrayList NewAddList
        {
            get { return _newAddList; }
            set { _newAddList = value; }
        }
        private ArrayList _productInfo = null;
        /// <summary>
        /// 选中的产品：编号|名称|单位|数量|进货价|批发价，未选择时为null
        /// </summary>
        public ArrayList ProductInfo
        {
            get { return _productInfo; }
        }

        private void SelectProduct_Load(object sender, EventArgs e)
        {
            DataTable myDt = SQLConnString.GetTable("select ProductID,ProductName,ProductUnit,ProductPrice,ProductPricePF from ProductShuCai");
            myDt.Columns.Add("Quantity", typeof(string));
            dgProduct.DataSource = myDt;
            dgProduct.Columns["ProductID"].HeaderText = "编号";
            dgProduct.Columns["ProductName"].HeaderText = "产品名称";
            dgProduct.Columns["ProductUnit"].HeaderText = "单位";
            dgProduct.Columns["ProductPrice"].HeaderText = "进货价";
            dgProduct.Columns["ProductPricePF"].HeaderText = "批发价";
            dgProduct.Columns["Quantity"].HeaderText = "数量";
            // Count - 1 stops before the last column, which is Quantity because it was added last,
            // so only Quantity stays editable.
            for (int i = 0; i < dgProduct.Columns.Count - 1; i++)
            {
                dgProduct.Columns[i].ReadOnly = true;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // EndEdit commits a quantity the user is still typing, so the loop below sees it.
            dgProduct.EndEdit();
            ArrayList list = new ArrayList();
            foreach (DataGridViewRow row in dgProduct.Rows)
            {
                string quantity = Convert.ToString(row.Cells["Quantity"].Value).Trim();
                if (quantity == "")
                {
                    continue;
                }
                string name = row.Cells["ProductName"].Value.ToString();
                decimal num;
                if (!decimal.TryParse(quantity, out num) || num <= 0)
                {
                    MessageBox.Show("产品【" + name + "】的数量必须是大于0的数字！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (NewAddList.Contains(name))
                {
                    MessageBox.Show("产品【" + name + "】已在订单中，不能重复添加！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The quantity written is the parsed decimal, so " 2.50 " becomes "2.50"; it sits
                // before the two prices, unlike the grid's column order.
                list.Add(row.Cells["ProductID"].Value + "|" + name + "|" + row.Cells["ProductUnit"].Value + "|" + num + "|"
                         + row.Cells["ProductPrice"].Value + "|" + row.Cells["ProductPricePF"].Value);
            }
            if (list.Count > 0)
            {
                // An OK with no quantities leaves ProductInfo null, the same as Cancel.
                _productInfo = list;
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _productInfo = null;
            this.Close();
        }
    }
}
