/*
 * Helpers for reaching a SQL Server database: the application's connection string is read from
 * configuration, optionally rewritten to target master, and used by the query, table-check and
 * table-creation helpers. Two file helpers treat a text file as a semicolon-separated connection
 * string whose first segment ends in "=server": one reads the text after that segment's last "=",
 * the other replaces it and writes the file back. A separate instance method runs a stored
 * procedure against the local machine's master database, and an MD5 helper hashes text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using C1.Win.C1FlexGrid;
using System.Net;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.Web;
using System.Web.Security;

namespace seltanix
{
    class SQLConnString
    {
        /// <summary>
        /// 取得连接字符串
        /// </summary>
        /// <returns></returns>
        public static string MyConnString()
        {
            // The indexer returns null for a missing entry, so a config file without this name
            // makes the property access throw NullReferenceException.
            string s = ConfigurationManager.ConnectionStrings["seltanix.Properties.Settings.mySQLConnString"].ConnectionString;
            return s;
        }

        /// <summary>
        /// 判断连接数据库还是master
        /// </summary>
        /// <param name="adminbool"></param>
        /// <returns></returns>
        public static string MyConnString(bool adminbool)
        {
            string connstrstr = "";
            if (adminbool)
            {
                //管理员权限可以操作Master
                string connstr = MyConnString();
                // Keeps only the text before the first ';', taken as the server part; e.g. "Data
                // Source=HOST;Initial Catalog=x;..." becomes "Data Source=HOST", and then the
                // master catalog and Windows authentication are appended, so credentials in the
                // configured string are dropped.
                connstr = connstr.Split(';')[0];
                connstr += ";Initial Catalog=master;Integrated Security=True;Connect Timeout=120";
                connstrstr = connstr;
            }
            else
            {
                connstrstr = MyConnString();
            }

            return connstrstr;
        }


        public static System.Data.DataTable GetTable(string SQL)
        {
            SqlConnection myconn = new SqlConnection();
            myconn.ConnectionString = MyConnString();
            SqlDataAdapter da = new SqlDataAdapter(SQL, myconn);
            DataSet ds = new DataSet();
            // Fill opens and closes the connection itself; only the first result set is returned,
            // and a statement that yields no result set makes Tables[0] throw.
            da.Fill(ds);
            return ds.Tables[0];
        }




        public static string GetServerIP(string filePath)
        {
            //取ip地址
            String serverNameStr = "";
            //获取配置文件名
            StreamReader sr;
            String connStr = "";
            sr = new StreamReader(filePath);
            connStr = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            string[] s = null;
            s = connStr.Split(';');
            serverNameStr = s[0];
            // Returns the text after the last '=' of the first segment, e.g. "Data Source=SRV01"
            // gives "SRV01"; with no '=' LastIndexOf is -1, so the whole segment comes back.
            serverNameStr = serverNameStr.Substring(serverNameStr.LastIndexOf("=") + 1, (serverNameStr.Length - serverNameStr.LastIndexOf("=") - 1));
            return serverNameStr;
        }

        public static void ChangeFileConnString(String AppconfigPath, String serverNameStr)
        {
            //配置文件
            StreamReader sr = null;
            String configText = "";
            sr = new StreamReader(AppconfigPath);
            configText = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();

            String serverPart = "";
            String restPart = "";

            string[] s = null;
            s = configText.Split(';');
            serverPart = s[0];

            // restPart starts at the first ';' and includes it, so the rest of the file is kept
            // verbatim after the new server name.
            restPart = configText.Substring(serverPart.Length);
            String strInput;
            strInput = "";
            // Keeps everything up to and including the last '=' of the first segment, so "Data
            // Source=OLD" plus "NEW" gives "Data Source=NEW"; with no '=' the prefix is empty and
            // the whole segment is replaced.
            strInput = serverPart.Substring(0, serverPart.LastIndexOf("=") + 1);
            strInput += serverNameStr;
            String strZhihaerqi = strInput + restPart;
            // Encoding.Unicode writes UTF-16 little-endian with a byte-order mark, whatever the
            // file's original encoding was.
            File.WriteAllText(AppconfigPath, strZhihaerqi, Encoding.Unicode);
        }

        /// <summary>
        /// 修改操作连接 执行前杀掉之前the process of the SQL Server database
        /// </summary>
        public void killProce()
        {
            SqlConnection myconn = new SqlConnection();
            SqlCommand sqLcommand = new SqlCommand();
            try
            {
                // Targets the default SQL Server instance on this machine by host name, not the
                // server in the configured connection string.
                myconn.ConnectionString = "Data Source=" + Dns.GetHostName().ToUpper() + ";Initial Catalog=master;Integrated Security=True;Connect Timeout=999";
                sqLcommand.Connection = myconn;
                sqLcommand.CommandType = CommandType.StoredProcedure;
                sqLcommand.CommandText = "killspid";
                SqlParameter[] sp = {  new SqlParameter("@dbname",SqlDbType.VarChar,20)};
                sp[0].Value = "seltanix";
                sqLcommand.Parameters.AddRange(sp);
                myconn.Open();
                sqLcommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // Failures, including a failed connection, are shown in a message box instead of
                // thrown, so callers cannot tell whether the procedure ran.
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                myconn.Close();
                sqLcommand.Dispose();
            }
        }


        private static bool GetTables_INFORMATION_SCHEMA(string TbName)
        {
            SqlConnection myconn = new SqlConnection();
            myconn.ConnectionString = MyConnString();
            bool isTB = false;
            SqlCommand cmd = new SqlCommand("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE'", myconn);
            myconn.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            // Scans every base table name rather than stopping at the first match; the C#
            // comparison is exact and case-sensitive, so "Users" does not match "users".
            while (dr.Read())
            {
                if (dr.GetString(0) == TbName)
                {
                    isTB = true;
                }
            }
            myconn.Close();
            cmd.Dispose();
            dr.Close();
            return isTB;
        }

        private static void CreatTable(string CreatTableString)
        {
            SqlConnection myconn = new SqlConnection();
            SqlCommand sqLcommand = new SqlCommand();
            myconn.ConnectionString = MyConnString();
            sqLcommand.Connection = myconn;
            sqLcommand.CommandType = CommandType.Text;
            sqLcommand.CommandText = CreatTableString;
            // Open sits outside the try, so a connection failure throws to the caller while a
            // failing statement is only reported in a message box.
            myconn.Open();
            try
            {
                sqLcommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                myconn.Close();
                sqLcommand.Dispose();
            }
        }


        /// <summary>
        /// 对文本进行MD5加密,返回加密后字符串。
        /// </summary>
        /// <param name="strSource">待加密文件</param>
        /// <returns></returns>
        public static string GetMD5Meth(string strSource)
        {
            //返回32位加密字符串
            return FormsAuthentication.HashPasswordForStoringInConfigFile(strSource, "MD5");
        }
    }
}
