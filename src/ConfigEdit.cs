/*
 * Writes a connection string as the whole UTF-8 content of a file, replacing anything already
 * there.
 */
using System;
using System.IO;
using System.Text;

namespace seltanix
{
    class ConfigEdit
    {
        /// <summary>
        /// 把连接字符串写入配置文件
        /// </summary>
        public void WriteConfigFile(string filePath, string connStr)
        {
            File.WriteAllText(filePath, connStr, Encoding.UTF8);
        }
    }
}
