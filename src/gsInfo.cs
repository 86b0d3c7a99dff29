/*
 * Holds the logged-in user and company settings as static fields shared by the whole program, and
 * offers static helpers that read and write SQL Server tables. Each helper opens its own
 * connection from SQLConnString.MyConnString(), runs one statement and closes it, so callers keep
 * no connection state. The write helpers show execution errors in a message box instead of
 * throwing, though a failed Open still reaches the caller. ChangePassWord reads DefaultCompanyID,
 * so that value must be set before calling it.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace seltanix
{
    class gsInfo
    {
        /// <summary>
        /// Empty strings rather than null are the initial values, so readers can call string
        /// methods on them before anything assigns them.
        /// </summary>
        private static string _userID = "";
        public static string UserID
        {
            get { return gsInfo._userID; }
            set { gsInfo._userID = value; }
        }
        private static string _userName = "";
        public static string UserName
        {
            get { return gsInfo._userName; }
            set { gsInfo._userName = value; }
        }
        private static string _userPassWord = "";
        public static string UserPassWord
        {
            get { return gsInfo._userPassWord; }
            set { gsInfo._userPassWord = value; }
        }
        private static int _ManageType = 0;
        /// <summary>
        /// 全局管理类型(1-修改,2-整理,3-计重)
        /// </summary>
        public static int ManageType
        {
            get { return gsInfo._ManageType; }
            set { gsInfo._ManageType = value; }
        }
        /// <summary>
        /// Starts at 0; ChangePassWord limits its update to this company ID, so with 0 it only
        /// matches users whose CompanyID is 0.
        /// </summary>
        private static int _DefaultCompanyID = 0;
        public static int DefaultCompanyID
        {
            get { return gsInfo._DefaultCompanyID; }
            set { gsInfo._DefaultCompanyID = value; }
        }
        /// <summary>
        /// 获取相应信息
        /// </summary>
        /// <param name="FiledName"></param>
        /// <param name="tableName"></param>
        /// <param name="SQL"></param>
        /// <returns></returns>
        public static string getgsInfo(string FiledName, string tableName, string SQL)
        {
            // SqlDataAdapter.Fill opens and closes the connection itself, so no explicit Open or
            // Close is needed here.
            SqlConnection ComConn = new SqlConnection();
            ComConn.ConnectionString = SQLConnString.MyConnString();
            // Plain concatenation, so SQL must carry its own leading space: FiledName
            // "CompanyName", tableName "CompanyInfo", SQL " where CompanyID=1" gives select
            // CompanyName from CompanyInfo where CompanyID=1; an empty SQL reads the whole table.
            SqlDataAdapter ComAdapter = new SqlDataAdapter("select " + FiledName + " from " + tableName + SQL, ComConn);
            DataSet ds = new DataSet();
            ComAdapter.Fill(ds);
            // No matching row yields an empty string; otherwise only the first column of the first
            // row is returned, and a DBNull there also becomes an empty string.
            if (ds.Tables[0].Rows.Count < 1)
            {
                return "";
            }
            else
            {
                return ds.Tables[0].Rows[0].ItemArray[0].ToString();
            }
        }
        /// <summary>
        /// 更新公司详细信息
        /// </summary>
        /// <param name="CompanyName"></param>
        /// <param name="CompanyAdmin"></param>
        /// <param name="CompanyWeb"></param>
        /// <param name="CompanyTel"></param>
        /// <param name="CompanyFax"></param>
        /// <param name="CompanyQQ"></param>
        /// <param name="CompanyID"></param>
        public static void UpdateCompanyInfo(string CompanyName, string CompanyAdmin, string CompanyWeb,string CompanyTel, string CompanyFax, string CompanyQQ,int CompanyID)
        {
            SqlConnection ComConn = new SqlConnection();
            ComConn.ConnectionString = SQLConnString.MyConnString();
            SqlCommand ComCmd = new SqlCommand();
            ComCmd.Connection = ComConn;
            ComCmd.CommandType = CommandType.Text;
            // CompanyID is written into the text as an integer, while every string column goes
            // through a parameter.
            ComCmd.CommandText = "Update CompanyInfo set CompanyName=@CompanyName,CompanyAdmin=@CompanyAdmin,CompanyWeb=@CompanyWeb,CompanyTel=@CompanyTel,CompanyFax=@CompanyFax" +
                ",CompanyQQ=@CompanyQQ where CompanyID=" + CompanyID;
            // Null arguments are stored as empty strings, because a parameter holding plain null
            // is not sent to SQL Server and the command would fail.
            ComCmd.Parameters.AddWithValue("@CompanyName", CompanyName ?? "");
            ComCmd.Parameters.AddWithValue("@CompanyAdmin", CompanyAdmin ?? "");
            ComCmd.Parameters.AddWithValue("@CompanyWeb", CompanyWeb ?? "");
            ComCmd.Parameters.AddWithValue("@CompanyTel", CompanyTel ?? "");
            ComCmd.Parameters.AddWithValue("@CompanyFax", CompanyFax ?? "");
            ComCmd.Parameters.AddWithValue("@CompanyQQ", CompanyQQ ?? "");
            // Open sits outside the try, so an unreachable server throws to the caller, while
            // errors from the update itself are shown and swallowed.
            ComConn.Open();
            try
            {
                // The affected-row count is ignored, so a CompanyID that matches nothing still
                // completes silently.
                ComCmd.ExecuteNonQuery();               
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
            finally
            {
                ComConn.Close();
                ComCmd.Dispose();
            }
        }
        /// <summary>
        /// 更改登陆用户密码
        /// </summary>
        /// <param name="NewPwd">新密码</param>
        public static void ChangePassWord(string NewPwd,string uid)
        {
            SqlConnection ComConn = new SqlConnection();
            SqlCommand ComCmd = new SqlCommand();
            ComConn.ConnectionString = SQLConnString.MyConnString();
            ComCmd.Connection = ComConn;
            ComCmd.CommandType = CommandType.Text;
            // Only the user whose ComUserID equals uid within DefaultCompanyID is changed; a
            // mismatch changes zero rows and reports nothing.
            ComCmd.CommandText = "Update ComUsers set ComPwd=@NewPwd where ComUserID=@uid and CompanyID="+DefaultCompanyID;
            ComCmd.Parameters.AddWithValue("@NewPwd", NewPwd ?? "");
            ComCmd.Parameters.AddWithValue("@uid", uid ?? "");
            ComConn.Open();
            try
            {
                ComCmd.ExecuteNonQuery();               
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
            finally
            {
                ComConn.Close();
                ComCmd.Dispose();
            }
        }
        /// <summary>
        /// 获取公司设置信息
        /// </summary>
        /// <returns>相关信息</returns>
        public static string getCompanySetup(string FieldName)
        {
            // Every failure, from opening the connection to a missing row, is caught and turned
            // into an empty string, so callers cannot tell an error from an empty setting.
            SqlConnection ComConn = new SqlConnection();
            try
            {
                ComConn.ConnectionString = SQLConnString.MyConnString();
                ComConn.Open();             
                SqlCommand ComCmd = new SqlCommand();
                ComCmd.Connection = ComConn;
                ComCmd.CommandType = CommandType.Text;             
                // Only the row with SetupID 1 is read; FieldName is inserted as text and may name
                // one column or an expression.
                ComCmd.CommandText = "select "+FieldName+" from CompanySetup where SetupID=1";
                // ExecuteScalar returns null when that row is absent, and the resulting
                // NullReferenceException lands in the catch; a DBNull value gives an empty string
                // directly.
                string RetStr = ComCmd.ExecuteScalar().ToString();
                return RetStr;
            }
            catch
            {
                return "";
            }
            finally
            {
                ComConn.Close();
            }
        }
        /// <summary>
        /// 添加用户信息
        /// </summary>
        /// <param name="ComUserName"></param>
        /// <param name="ComPwd"></param>
        /// <param name="ComOperation"></param>
        /// <param name="CompanyID"></param>
        /// <returns></returns>
        public static int AddUserInfo(string ComUserName, string ComPwd, int ComOperation, int CompanyID)
        {
            SqlConnection ComConn = new SqlConnection();
            ComConn.ConnectionString = SQLConnString.MyConnString();
            SqlCommand ComCmd = new SqlCommand();
            ComCmd.Connection = ComConn;
            ComCmd.CommandType = CommandType.Text;
            // ComOperation and CompanyID are numbers written into the text; the name and password
            // go through parameters, with nulls becoming empty strings.
            ComCmd.CommandText = "Insert into ComUsers(ComUserName,ComPwd,ComOperation,CompanyID) VALUES (@ComUserName,@ComPwd," + ComOperation + "," + CompanyID + ")";
            ComCmd.Parameters.AddWithValue("@ComUserName", ComUserName ?? "");
            ComCmd.Parameters.AddWithValue("@ComPwd", ComPwd ?? "");
            // As in the other writers, a failed Open throws out of this method instead of
            // returning 0.
            ComConn.Open();
            // Stays 0 unless ExecuteNonQuery returns without throwing, so 1 means the insert ran
            // and 0 means an error was already shown.
            int RetValue = 0;
            try
            {
                ComCmd.ExecuteNonQuery();
                RetValue = 1;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
            finally
            {
                ComConn.Close();
                ComCmd.Dispose();
            }
            return RetValue;
        }
        /// <summary>
        /// 更新用户信息
        /// </summary>
        /// <param name="ComUserName"></param>
        /// <param name="ComOperation"></param>
        /// <param name="CompanyID"></param>
        /// <param name="ComUserID"></param>
        /// <returns></returns>
        public static int UpdateUserInfo(string ComUserName, int ComOperation, int CompanyID, int ComUserID)
        {
            SqlConnection ComConn = new SqlConnection();
            ComConn.ConnectionString = SQLConnString.MyConnString();
            SqlCommand ComCmd = new SqlCommand();
            ComCmd.Connection = ComConn;
            ComCmd.CommandType = CommandType.Text;
            // The row is chosen by ComUserID and its CompanyID is overwritten too, so this call
            // can move a user to another company.
            ComCmd.CommandText = "Update ComUsers set ComUserName=@ComUserName,ComOperation=" + ComOperation + ",CompanyID=" + CompanyID + " where ComUserID=" + ComUserID;
            ComCmd.Parameters.AddWithValue("@ComUserName", ComUserName ?? "");
            ComConn.Open();
            int RetValue = 0;
            try
            {
                ComCmd.ExecuteNonQuery();
                // Set to 1 even when no row matched, since the affected-row count is not checked.
                RetValue = 1;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
            finally
            {
                ComConn.Close();
                ComCmd.Dispose();
            }
            return RetValue;
        }
        /// <summary>
        /// 删除用户信息
        /// </summary>
        /// <param name="ComUserID"></param>
        /// <returns></returns>
        public static int DeleteUserInfo(int ComUserID)
        {
            SqlConnection ComConn = new SqlConnection();
            ComConn.ConnectionString = SQLConnString.MyConnString();
            SqlCommand ComCmd = new SqlCommand();
            ComCmd.Connection = ComConn;
            ComCmd.CommandType = CommandType.Text;
            // Rows are matched by ComUserID alone, not limited to DefaultCompanyID.
            ComCmd.CommandText = "delete from ComUsers  where ComUserID=" + ComUserID;
            ComConn.Open();
            int RetValue = 0;
            try
            {
                ComCmd.ExecuteNonQuery();
                // 1 only reports that the statement ran; deleting a missing ID also returns 1.
                RetValue = 1;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
            finally
            {
                ComConn.Close();
                ComCmd.Dispose();
            }
            return RetValue;
        }

        /// <summary>
        /// SQL is the raw tail of the statement and must start with a space, such as " where ID=5";
        /// with an empty SQL every row of tableName is removed. Errors are shown and swallowed,
        /// with no result returned.
        /// </summary>
        public static void DeleteData(string tableName, string SQL)
        {
            SqlConnection ComConn = new SqlConnection();
            ComConn.ConnectionString = SQLConnString.MyConnString();
            SqlCommand ComCmd = new SqlCommand();
            ComCmd.Connection = ComConn;
            ComCmd.CommandType = CommandType.Text;
            ComCmd.CommandText = "delete from " + tableName + SQL;
            ComConn.Open();
            try
            {
                ComCmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
            finally
            {
                ComConn.Close();
                ComCmd.Dispose();
            }
        }
        /// <summary>
        /// 获取以当前日期为基础的字符
        /// </summary>
        /// <returns></returns>
        public static string GetAllID(string bzf)
        {
            //各部分取自同一时刻
            DateTime now = DateTime.Now;
            // The year is not padded and stays four digits for any year from 1000 on.
            string year = now.Year.ToString();
            string month = now.Month.ToString();
            // Each single-digit part gets a leading zero, so month 3 becomes "03" and the result
            // has the fixed-width form yyyyMMddHHmmss.
            if (month.Trim().Length == 1)
            {
                month = "0" + month;
            }
            string day = now.Day.ToString();
            if (day.Trim().Length == 1)
            {
                day = "0" + day;
            }
            string hour = now.Hour.ToString();
            if (hour.Trim().Length == 1)
            {
                hour = "0" + hour;
            }
            string min = now.Minute.ToString();
            if (min.Trim().Length == 1)
            {
                min = "0" + min;
            }
            string sec = now.Second.ToString();
            if (sec.Trim().Length == 1)
            {
                sec = "0" + sec;
            }
            // With prefix "PD", month 3, day 5, hour 9, minute 7 and second 4, the result is "PD",
            // the year, then "0305090704"; two calls in the same second with the same prefix
            // return the same string.
            string ID = bzf + year + month + day + hour + min + sec;
            return ID;
        }
    }
}
