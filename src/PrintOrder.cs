/*
 * Loads a Stimulsoft report template, registers the order grid's current row as YDOrders and the
 * detail grid's table as YDDetail, then shows the report. It does nothing when there is no current
 * row or the main grid is unbound.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace seltanix
{
    class PrintOrder
    {
        /// <summary>
        /// 用报表模板打印当前订单：登记订单主表和明细
        /// </summary>
        /// <param name="reportFile">报表模板文件</param>
        /// <param name="dgMain">订单主表网格</param>
        /// <param name="dgDetail">订单明细网格</param>
        public static void PrintCurrentOrder(string reportFile, DataGridView dgMain, DataGridView dgDetail)
        {
            if (dgMain.CurrentRow == null || dgMain.DataSource == null)
            {
                return;
            }
            Stimulsoft.Report.StiReport myReport = new Stimulsoft.Report.StiReport();
            myReport.Load(reportFile);
            //订单主表：当前行（含刚写入网格、尚未提交的合计、客户和付款方式）
            DataTable orderTable = ((DataTable)dgMain.DataSource).Clone();
            orderTable.TableName = "YDOrders";
            orderTable.Rows.Add(((DataRowView)dgMain.CurrentRow.DataBoundItem).Row.ItemArray);
            myReport.RegData("YDOrders", orderTable);
            //订单明细
            DataTable detailTable = dgDetail.DataSource as DataTable;
            if (detailTable != null)
            {
                myReport.RegData("YDDetail", detailTable);
            }
            myReport.Show();
        }
    }
}
