/*
 * Supplies the SQL Server side of engine tracing: an empty string-typed trace table, the statement
 * that adds one index row, and a row-by-row copy of a DataTable into 主追溯表 through DataAccess. The
 * insert takes its column list and parameter names from the given table, so it writes whatever
 * columns that table has.
 */
using System.Data;
using System.Linq;

namespace bizFacade
{
    public partial class BaseDataSystemMES
    {
        /// <summary>
        /// 创建发动机追溯数据表（空表），列与TraceCodeDataTableUpdate_Access填写的列一致
        /// </summary>
        private static DataTable CreateEngineTraceCodeDataTable()
        {
            DataTable dt = new DataTable();
            foreach (string columnName in new[] { "订单号", "订单计划发动机号", "发动机号", "追踪代码", "主物料号", "工位号",
                "操作者工号", "班次代码", "SAP物料号", "发动机型号", "发动机型号代码", "发动机机型" })
            {
                dt.Columns.Add(columnName, typeof(string));
            }
            return dt;
        }

        /// <summary>
        /// “装配零部件索引表”增加一条记录的SQL语句，新记录的序号由SCOPE_IDENTITY返回
        /// </summary>
        private static string GetSqlStringAssemblyPartIndexTable()
        {
            return "insert into 装配零部件索引表 default values";
        }

        /// <summary>
        /// 将数据表的每一行写入SQL Server的主追溯表，列为数据表的列，值为参数
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <returns>全部写入返回true，任一行失败返回false</returns>
        private static bool VerifyAssemblyPartTableInsert_SqlServer(DataTable dt)
        {
            // For a table with columns 追踪代码 and 发动机号 this gives insert into 主追溯表 ([追踪代码], [发动机号])
            // values (@p0, @p1); the @p names use the column ordinal so the loop below can pair
            // them with values by index.
            string strSql = "insert into 主追溯表 (" + string.Join(", ", dt.Columns.Cast<DataColumn>().Select(c => "[" + c.ColumnName + "]"))
                + ") values (" + string.Join(", ", dt.Columns.Cast<DataColumn>().Select(c => "@p" + c.Ordinal)) + ")";
            // Each row is a separate command on its own connection: an empty table returns true
            // without touching the database, and rows before a failing one stay written.
            foreach (DataRow dr in dt.Rows)
            {
                System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[dt.Columns.Count];
                for (int i = 0; i < paraArray.Length; i++)
                {
                    paraArray[i] = new System.Data.SqlClient.SqlParameter("@p" + i, dr[i]);
                }
                if (!DataLinkMesWork.DataAccess.ExecuteNonQuery(strSql, ref paraArray))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
