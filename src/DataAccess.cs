/*
 * Runs every MES database command on a new SqlConnection built from the static ConnectionString,
 * opened and disposed inside the call, so ConnectionString must be set before the first call and
 * nothing stays open between calls. The three public command methods differ only in command type
 * and in whether a result table is filled, and all go through Execute; the identity insert builds
 * its own command. Every exception is caught and becomes a false return.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataLinkMesWork
{
    /// <summary>
    /// MES数据库（SQL Server）访问：执行存储过程和SQL语句，失败时返回false，不抛出异常
    /// </summary>
    public static class DataAccess
    {
        /// <summary>
        /// 数据库连接字符串，由工位程序设置
        /// </summary>
        public static string ConnectionString = "";

        /// <summary>
        /// 执行存储过程，输出参数的值写回调用者的参数对象
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <param name="paraArray">参数</param>
        /// <returns>是否执行成功</returns>
        public static bool ExecuteStoredProcedure(string procName, ref SqlParameter[] paraArray)
        {
            return Execute(procName, CommandType.StoredProcedure, paraArray, null);
        }

        /// <summary>
        /// 执行存储过程，并返回其结果集
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <param name="paraArray">参数</param>
        /// <param name="dt">结果集；失败时为空表</param>
        /// <returns>是否执行成功</returns>
        public static bool ExecuteStoredProcedure(string procName, ref SqlParameter[] paraArray, out DataTable dt)
        {
            dt = new DataTable();
            return Execute(procName, CommandType.StoredProcedure, paraArray, dt);
        }

        /// <summary>
        /// 执行带参数的SQL语句
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="paraArray">参数</param>
        /// <returns>是否执行成功</returns>
        public static bool ExecuteNonQuery(string sql, ref SqlParameter[] paraArray)
        {
            return Execute(sql, CommandType.Text, paraArray, null);
        }

        /// <summary>
        /// 执行插入语句，并返回新记录的标识（SCOPE_IDENTITY）
        /// </summary>
        /// <param name="sql">插入语句</param>
        /// <param name="newID">新记录的标识；失败时为0</param>
        /// <returns>是否执行成功</returns>
        public static bool ExecuteNonQuery_newID(string sql, out long newID)
        {
            // Set first so that a failed call still leaves 0.
            newID = 0;
            try
            {
                // The appended select runs in the same batch as the insert, so SCOPE_IDENTITY sees
                // the identity just made; ExecuteScalar returns it as a decimal, and a NULL result
                // makes Convert.ToInt64 throw, which ends as false with newID still 0.
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                using (SqlCommand cmd = new SqlCommand(sql + ";select SCOPE_IDENTITY()", conn))
                {
                    conn.Open();
                    newID = Convert.ToInt64(cmd.ExecuteScalar());
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool Execute(string commandText, CommandType commandType, SqlParameter[] paraArray, DataTable dt)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                using (SqlCommand cmd = new SqlCommand(commandText, conn))
                {
                    cmd.CommandType = commandType;
                    // The caller's SqlParameter objects join this command, which is how output
                    // values reach the caller's array; SqlClient lets a parameter belong to only
                    // one command's collection, so each call needs new parameter objects, and a
                    // null array throws here and returns false.
                    cmd.Parameters.AddRange(paraArray);
                    conn.Open();
                    if (dt == null)
                    {
                        cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        new SqlDataAdapter(cmd).Fill(dt);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                // Fill may have added columns or rows before failing; Reset empties the table
                // again.
                dt?.Reset();
                return false;
            }
        }
    }
}
