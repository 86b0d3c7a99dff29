/*
 * Runs a stub SQL Server process for the tests and gives them small helpers to query it and seed
 * orders. The static constructor picks one free loopback port, strips the XML declaration from the
 * config file and starts the first server. It then saves the server's address through the
 * application's own ConfigConn dialog, so SQLConnString.MyConnString points at it in every later
 * test. StartEmpty restarts the process on that port with a new data folder and resets the files
 * the application leaves behind. Tests run one at a time because they share this server, the
 * settings and those files.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace seltanix.Tests
{
    /// <summary>
    /// 测试用的 SQL Server 替身：空闲端口、全新数据目录；程序的连接字符串指向它
    /// </summary>
    static class TestServer
    {
        /// <summary>
        /// The running stub process, or null once Stop has run.
        /// </summary>
        static Process server;
        static string dataDir;
        /// <summary>
        /// Chosen once in the static constructor and reused by every restart, so the saved
        /// connection string stays valid.
        /// </summary>
        public static int Port;

        public static string Root
        {
            get
            {
                // Climbs from the test binaries until a folder holds seltanix.slnx. With no such
                // ancestor, the climb reaches null and Path.Combine throws.
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "seltanix.slnx")))
                {
                    dir = Path.GetDirectoryName(dir);
                }
                return dir;
            }
        }

        public static string ServerName
        {
            get { return "127.0.0.1," + Port; }
        }

        /// <summary>
        /// 启动空的服务器（无 seltaNix 数据库）：每次用全新的数据目录，端口在整个测试运行中不变
        /// </summary>
        public static void StartEmpty()
        {
            Stop();
            // A new GUID-named folder for each start means each server begins with no databases.
            dataDir = Path.Combine(Path.GetTempPath(), "seltanix-test-" + Guid.NewGuid().ToString("N"));
            ProcessStartInfo psi = new ProcessStartInfo("dotnet",
                "\"" + Path.Combine(Root, "stubs", "SqlServer", "bin", "Debug", "net10.0", "SqlServer.dll") + "\" " + Port + " \"" + dataDir + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            server = Process.Start(psi);
            string line;
            // Blocks until the stub prints a line containing "listening". If the output ends
            // first, line is null and the assert fails.
            while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("listening"))
            {
            }
            Assert.NotNull(line);
            // True lets formLogin skip the server dialog. LoginTests sets it to false when it
            // wants that dialog.
            Properties.Settings.Default.ConfigServerBool = true;
            // Files that earlier tests wrote beside the executable are removed, and the report
            // templates are copied in again.
            File.Delete(Path.Combine(Application.StartupPath, "testconn.config"));
            File.Delete(Path.Combine(Application.StartupPath, "ColWidth.txt"));
            CopyPrintData();
        }

        /// <summary>
        /// 启动服务器，并由 formLogin 首次运行创建数据库
        /// </summary>
        public static void StartWithDatabase()
        {
            StartEmpty();
            // Showing a login once runs its first-run database creation, and the form is then
            // disposed.
            using (formLogin f = new formLogin())
            {
                f.Show();
            }
            // Leaves the session as the seeded admin, with user ID 1 and ManageType 9.
            gsInfo.UserID = "1";
            gsInfo.UserName = "admin";
            gsInfo.ManageType = 9;
        }

        static void CopyPrintData()
        {
            // Copies every file from src/PrintData into PrintData beside the executable,
            // overwriting older copies.
            string target = Path.Combine(Application.StartupPath, "PrintData");
            Directory.CreateDirectory(target);
            foreach (string f in Directory.GetFiles(Path.Combine(Root, "src", "PrintData")))
            {
                File.Copy(f, Path.Combine(target, Path.GetFileName(f)), true);
            }
        }

        public static void Stop()
        {
            // The old process is killed and waited for before a restart, so the port is free for
            // the next start.
            if (server != null && !server.HasExited)
            {
                server.Kill();
                server.WaitForExit();
            }
            server = null;
            // Pooled connections to the killed process are dropped, so the next server is reached
            // with fresh ones.
            SqlConnection.ClearAllPools();
            if (dataDir != null && Directory.Exists(dataDir))
            {
                Directory.Delete(dataDir, true);
            }
        }

        static TestServer()
        {
            // Stop also runs when the test domain unloads or the process exits, so the stub and
            // its data folder end with the run.
            AppDomain.CurrentDomain.DomainUnload += delegate { Stop(); };
            AppDomain.CurrentDomain.ProcessExit += delegate { Stop(); };
            // Port 0 lets the system pick a free loopback port. The listener is stopped at once so
            // the stub can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            //xunit 的构建给配置文件加了 utf-8 声明，Mono 读不了这样声明的 UTF-16 文件：去掉声明
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), @"^<\?xml[^>]*>\s*", ""));
            StartEmpty();
            //用程序自己的服务器设置对话框把连接字符串指向本次测试的服务器
            using (ConfigConn cc = new ConfigConn())
            {
                // The dialog's own OK handler writes the address into the connection files and
                // settings.
                Ui.Get<ComboBox>(cc, "comServerName").Text = ServerName;
                Ui.Call(cc, "btnOK_Click");
            }
        }

        public static SqlCommand Command(string sql, object[] args)
        {
            // The caller owns both the command and its already opened connection. Arguments become
            // @p0, @p1 and so on, in order.
            SqlCommand cmd = new SqlCommand(sql, new SqlConnection(SQLConnString.MyConnString()));
            for (int i = 0; i < args.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, args[i]);
            }
            cmd.Connection.Open();
            return cmd;
        }

        /// <summary>
        /// 执行语句，参数依次为 @p0、@p1……
        /// </summary>
        public static int Exec(string sql, params object[] args)
        {
            // The second using disposes the connection, which disposing the command does not
            // close.
            using (SqlCommand cmd = Command(sql, args))
            using (cmd.Connection)
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (SqlCommand cmd = Command(sql, args))
            using (cmd.Connection)
            {
                return cmd.ExecuteScalar();
            }
        }

        public static DataTable Table(string sql, params object[] args)
        {
            using (SqlCommand cmd = Command(sql, args))
            using (cmd.Connection)
            {
                // The reader is loaded fully before the connection is disposed.
                DataTable t = new DataTable();
                t.Load(cmd.ExecuteReader());
                return t;
            }
        }

        /// <summary>
        /// 测试数据：客户1“张记”，产品1白菜(2/3元)，产品2土豆(1.5/2元)
        /// </summary>
        public static void AddCustomerAndProducts()
        {
            Exec("Insert into Customer(CustomerName) values(@p0)", "张记");
            Exec("Insert into ProductShuCai(ProductName,ProductUnit,ProductPrice,ProductPricePF) values(@p0,@p1,@p2,@p3)", "白菜", "斤", 2m, 3m);
            Exec("Insert into ProductShuCai(ProductName,ProductUnit,ProductPrice,ProductPricePF) values(@p0,@p1,@p2,@p3)", "土豆", "斤", 1.5m, 2m);
        }

        /// <summary>
        /// 插入订单及明细：每行为 产品编号、数量（按产品价格计算金额）
        /// </summary>
        public static void AddOrder(string id, int stateId, int playWayId, params object[] lines)
        {
            // Lines come in pairs of product ID and quantity, and each line is priced from the
            // product's stored unit and wholesale prices. For example, product 1 × 3 and product 2
            // × 2 give quantity 5, amount 3×2 + 2×1.5 = 9 and wholesale 3×3 + 2×2 = 13.
            decimal q = 0, a = 0, apf = 0;
            for (int i = 0; i < lines.Length; i += 2)
            {
                // A product ID with no row makes Rows[0] throw.
                DataRow p = Table("select ProductPrice,ProductPricePF from ProductShuCai where ProductID=@p0", lines[i]).Rows[0];
                decimal n = Convert.ToDecimal(lines[i + 1]);
                Exec("Insert into YDDetail(YDOrdersID,ProductID,ProductAmount,ProductPrice,ProductTotal,ProductPricePF,ProductTotalPF) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6)",
                    id, lines[i], n, p[0], n * (decimal)p[0], p[1], n * (decimal)p[1]);
                q += n;
                a += n * (decimal)p[0];
                apf += n * (decimal)p[1];
            }
            // The header uses customer 1, user 1, the current time as booking date, and ChuLiState
            // 0 so the order counts as unprocessed.
            Exec("Insert into YDOrders(YDOrdersID,CustomerID,YDDate,PlayWayID,ComUserID,StateID,TotalQutity,TotalAmount,TotalAmountPF,ChuLiState) values(@p0,1,@p1,@p2,1,@p3,@p4,@p5,@p6,0)",
                id, DateTime.Now, playWayId, stateId, q, a, apf);
        }
    }
}
