/*
 * Database access for the business classes. Each call opens its own connection from the
 * "AutoScale" connection string and disposes it when done. Command turns the public string,
 * number, date, bool and enum properties of a parameter object into @Name parameters. Query
 * returns one table per statement, and ExecuteEach runs one statement per item on a single
 * connection, inside a transaction when asked.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Reflection;
using MySqlConnector;

namespace AutoScale.BLL
{
    /// <summary>
    /// 数据库访问：连接串取自配置文件的 connectionStrings 项 "AutoScale"（MariaDB）。
    /// SQL 的参数 @Name 取自参数对象的同名公共属性。
    /// </summary>
    internal static class DbHelper
    {
        /// <summary>
        /// 打开连接
        /// </summary>
        public static MySqlConnection Open()
        {
            // If the configuration has no "AutoScale" entry, the indexer returns null and this
            // line throws NullReferenceException.
            MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["AutoScale"].ConnectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// 查询，返回结果集（多条语句时每条一个表）
        /// </summary>
        public static DataSet Query(string sql, object param = null)
        {
            // The connection is closed when the method leaves, after Fill has read all results.
            using (MySqlConnection conn = Open())
            using (MySqlDataAdapter da = new MySqlDataAdapter(Command(sql, param, conn, null)))
            {
                DataSet ds = new DataSet();
                // Each result set becomes a table named Table, Table1 and so on, in statement
                // order.
                da.Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// 执行，返回影响行数
        /// </summary>
        public static int Execute(string sql, object param = null)
        {
            using (MySqlConnection conn = Open())
            {
                // Several statements in one string run as one command; the count is the sum of the
                // rows they affect.
                return Command(sql, param, conn, null).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 对每个参数对象执行一次；inTransaction 为 true 时全部成功才提交
        /// </summary>
        public static int ExecuteEach(string sql, IEnumerable items, bool inTransaction = true)
        {
            using (MySqlConnection conn = Open())
            using (MySqlTransaction tran = inTransaction ? conn.BeginTransaction() : null)
            {
                int rows = 0;
                foreach (object item in items)
                {
                    // For example, three items that each insert one row give a total of 3.
                    rows += Command(sql, item, conn, tran).ExecuteNonQuery();
                }
                if (tran != null)
                    tran.Commit();
                return rows;
            }
        }

        /// <summary>
        /// 建立命令，参数对象的字符串、数值、日期、布尔、枚举属性作为参数
        /// </summary>
        public static MySqlCommand Command(string sql, object param, MySqlConnection conn, MySqlTransaction tran)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn, tran);
            if (param != null)
            {
                foreach (PropertyInfo pi in param.GetType().GetProperties())
                {
                    // Nullable types are unwrapped, so an int? property counts as a number.
                    Type type = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
                    // Class-typed properties other than string, such as a nested model, are
                    // skipped and not bound.
                    if (type.IsClass && type != typeof(string))
                        continue;
                    // Every qualifying property is added, whether or not the SQL uses it; null
                    // becomes DBNull so that tests such as @WorkOrderNo IS NULL work.
                    cmd.Parameters.AddWithValue("@" + pi.Name, pi.GetValue(param, null) ?? DBNull.Value);
                }
            }
            return cmd;
        }
    }
}
