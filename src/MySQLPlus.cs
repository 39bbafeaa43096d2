/*
 * Static wrappers that run MySQL commands through MySqlHelper against one connection string taken
 * from application configuration. Each method converts the StringBuilder to text and hands it,
 * with any parameters, to the matching helper call. That string is resolved on first use and then
 * reused for the life of the process.
 */
using System;
using System.Data;
using System.Configuration;
using System.Text;
using MySql.Data.MySqlClient;


namespace Ralrotix.Utility
{
    /// <summary>
    /// <para>类名：MySQLPlus</para>
    /// <para>实现:MySQL类，进行MySQL数据库访问类，可用于执行查询和对数据库执行操作</para>
    /// </summary>
    public sealed class MySQLPlus
    {
        //数据库连接字符串(web.config来配置)，可以动态更改connectionString支持多数据库.		
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        private static string _DefaultConnectionString = string.Empty;
        /// <summary>
        /// If the DefaultConnectionString app setting is set, its value names the connectionStrings
        /// entry to use, and that entry must exist. Otherwise the WEBCast entry is used, and an
        /// exception is thrown when it is missing or empty. The result is cached in the static
        /// field, so later configuration changes are not seen.
        /// </summary>
        private static string DefaultConnectionString
        {
            get
            {
                if (string.IsNullOrEmpty(_DefaultConnectionString))
                {
                    if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["DefaultConnectionString"]))
                    {
                        if (string.IsNullOrEmpty(ConfigurationManager.ConnectionStrings["WEBCast"]?.ConnectionString))
                        {
                            throw new Exception("ConnectionStrings is not exists");
                        }
                        _DefaultConnectionString = ConfigurationManager.ConnectionStrings["WEBCast"].ConnectionString;
                    }
                    else
                    {
                        _DefaultConnectionString = ConfigurationManager.ConnectionStrings[ConfigurationManager.AppSettings["DefaultConnectionString"]].ConnectionString;
                    }
                }
                return _DefaultConnectionString;
            }
        }

        /// <summary>
        /// 执行MySql数据库非查询方式，返回影响行数
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <returns>Int32</returns>
        public static int ExecuteNonQuery(StringBuilder commandText)
        {
            // Returns the affected-row count the server reports for the whole command text.
            return MySqlHelper.ExecuteNonQuery(DefaultConnectionString, commandText.ToString());
        }

        /// <summary>
        /// 执行MySql数据库非查询方式，返回影响行数
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <param name="commandParameters">命令参数</param>
        /// <returns>Int32</returns>
        public static int ExecuteNonQuery(StringBuilder commandText, params MySqlParameter[] commandParameters)
        {
            return MySqlHelper.ExecuteNonQuery(DefaultConnectionString, commandText.ToString(), commandParameters);
        }

        /// <summary>
        /// 执行MySql数据库并返回查询的第一行第一列
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <returns>Object</returns>
        public static object ExecuteScalar(StringBuilder commandText)
        {
            // Returns only the first column of the first row and discards the rest.
            return MySqlHelper.ExecuteScalar(DefaultConnectionString, commandText.ToString());
        }

        /// <summary>
        /// 执行MySql数据库并返回查询的第一行第一列
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <param name="commandParameters">命令参数</param>
        /// <returns>Object</returns>
        public static object ExecuteScalar(StringBuilder commandText, params MySqlParameter[] commandParameters)
        {
            return MySqlHelper.ExecuteScalar(DefaultConnectionString, commandText.ToString(), commandParameters);
        }

        /// <summary>
        /// 执行MySql数据库并返回一个只具有向前功能只读的数据流 
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <returns>MySqlDataReader</returns>
        public static MySqlDataReader ExecuteReader(StringBuilder commandText)
        {
            // Passes a null parameter array to the helper. The caller owns the returned reader and
            // must close it when done.
            return MySqlHelper.ExecuteReader(DefaultConnectionString, commandText.ToString(), null);
        }

        /// <summary>
        /// 执行MySql数据库并返回一个只具有向前功能只读的数据流 
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <param name="commandParameters">命令参数</param>
        /// <returns>MySqlDataReader</returns>
        public static MySqlDataReader ExecuteReader(StringBuilder commandText, params MySqlParameter[] commandParameters)
        {
            return MySqlHelper.ExecuteReader(DefaultConnectionString, commandText.ToString(), commandParameters);
        }

        /// <summary>
        /// 执行MySql数据库并以DataTable方式返回查询结果
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        public static DataTable ExecuteDataTable(StringBuilder commandText)
        {
            // Only the first result set is returned; if commandText holds several SELECT
            // statements, the other tables are discarded.
            return MySqlHelper.ExecuteDataset(DefaultConnectionString, commandText.ToString()).Tables[0];
        }

        /// <summary>
        /// 执行MySql数据库并以DataTable方式返回查询结果
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <param name="commandParameters">命令参数</param>
        public static DataTable ExecuteDataTable(StringBuilder commandText, params MySqlParameter[] commandParameters)
        {
            // Parameters are bound by name to placeholders in commandText, so their values are not
            // spliced into the SQL text.
            return MySqlHelper.ExecuteDataset(DefaultConnectionString, commandText.ToString(), commandParameters).Tables[0];
        }
    }
}
