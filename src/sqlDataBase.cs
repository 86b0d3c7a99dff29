/*
 * SQL Server helpers, each opening a connection for a single call and closing it in finally.
 * ServerAnswers reports only whether a connection string opens, and SQL2000Server applies it to
 * the configured string. GetSQLServerName offers the configured Data Source plus this machine's
 * name. ynDataBaseFileBool and DataBaseAndTableControl use the ConnectionString, DataBaseName and
 * StrSQL properties, which must be set first. They show the exception text instead of throwing.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace seltanix
{
    class sqlDataBase
    {
        private string _connectionString = "";
        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }
        private string _dataBaseName = "";
        public string DataBaseName
        {
            get { return _dataBaseName; }
            set { _dataBaseName = value; }
        }
        private string _strSQL = "";
        public string StrSQL
        {
            get { return _strSQL; }
            set { _strSQL = value; }
        }

        /// <summary>
        /// 判断配置的服务器能否连接
        /// </summary>
        public bool SQL2000Server()
        {
            return ServerAnswers(SQLConnString.MyConnString(true));
        }

        /// <summary>
        /// 判断连接字符串指向的服务器能否打开
        /// </summary>
        public static bool ServerAnswers(string connStr)
        {
            SqlConnection myconn = new SqlConnection(connStr);
            try
            {
                myconn.Open();
                return true;
            }
            catch
            {
                // Any failure while opening, such as an unknown name, a timeout or refused
                // credentials, becomes false, so callers cannot tell the cause.
                return false;
            }
            finally
            {
                myconn.Close();
            }
        }

        /// <summary>
        /// 可选的服务器名称：配置的服务器和本机（不作网络广播）
        /// </summary>
        public ArrayList GetSQLServerName()
        {
            ArrayList serverName = new ArrayList();
            serverName.Add(new SqlConnectionStringBuilder(SQLConnString.MyConnString()).DataSource);
            // ArrayList.Contains compares with Equals, which is case-sensitive: configured "PC1"
            // on machine PC1 gives one entry, but "pc1" or "PC1\SQLEXPRESS" gives two.
            if (!serverName.Contains(Environment.MachineName))
            {
                serverName.Add(Environment.MachineName);
            }
            return serverName;
        }

        /// <summary>
        /// 判断数据库是否存在
        /// </summary>
        public bool ynDataBaseFileBool()
        {
            SqlConnection myconn = new SqlConnection(ConnectionString);
            SqlCommand cmd = new SqlCommand("select count(*) from master.dbo.sysdatabases where name=@name", myconn);
            cmd.Parameters.AddWithValue("@name", DataBaseName);
            try
            {
                myconn.Open();
                // The count is above 0 exactly when a database with that name exists; an error
                // also returns false, the same as not found.
                return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
                return false;
            }
            finally
            {
                myconn.Close();
                cmd.Dispose();
            }
        }

        /// <summary>
        /// 执行StrSQL（创建数据库等）
        /// </summary>
        public void DataBaseAndTableControl()
        {
            SqlConnection myconn = new SqlConnection(ConnectionString);
            SqlCommand cmd = new SqlCommand(StrSQL, myconn);
            try
            {
                myconn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
            finally
            {
                myconn.Close();
                cmd.Dispose();
            }
        }
    }
}
