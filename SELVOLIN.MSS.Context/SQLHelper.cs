/*
 * Runs raw SQL against the context's database and bulk-loads rows into it. The generic paged query
 * builds a count statement and a ROW_NUMBER paging statement from a table name, a full query or a
 * prefixed WITH-style query, then maps rows onto T. The bulk insert turns a list of T into a
 * DataTable and writes it with SqlBulkCopy. The non-generic extension fills a DataTable on a
 * separate connection and logs failures.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;

namespace SELVOLIN.MSS.Context
{
    /// <summary>
    /// SqlQuery 帮助类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SQLHelper<T>
    {
        /// <summary>
        /// SQL语句查询通用（分页）
        /// </summary>
        /// <param name="db"></param>
        /// <param name="tableSql"></param>
        /// <param name="where"></param>
        /// <param name="total"></param>
        /// <param name="param"></param>
        /// <param name="isWithTable"></param>
        /// <param name="searchWithTotalSql"></param>
        /// <param name="searchWithSql"></param>
        /// <param name="isExportData"></param>
        /// <param name="withMoreSql"></param>
        /// <returns></returns>
        public static IList<T> sqlQueryString(NHDbContext db, string tableSql, string where, ref int total, SqlParameter[] param, bool isWithTable = false, string searchWithTotalSql = "", string searchWithSql = "", bool isExportData = false, string withMoreSql = "")
        {
            // param must hold @sortField and @sortType, or FirstOrDefault gives null and .Value
            // throws. The field keeps only word characters, dots, brackets, commas and spaces, so
            // "[Name],Id" passes unchanged; any sort type other than "desc" in any case becomes
            // ASC.
            string sortField = Regex.Replace(param.FirstOrDefault(t => t.ParameterName == "@sortField").Value.ToString(), @"[^\w\.\[\], ]", "");
            string sortType = param.FirstOrDefault(t => t.ParameterName == "@sortType").Value.ToString().Trim().ToUpper() == "DESC" ? "DESC" : "ASC";
            string strSort = sortField + " " + sortType;
            string sqlTotal = "";
            string sqlData = "";
            string sql = "";
            if (!isWithTable && !isExportData)
            {
                string columns = "";
                // Without "SELECT " (compared in upper case), tableSql is taken as a table name
                // and the column list comes from T. A full query is wrapped as a subquery, and
                // where is not appended to it.
                if (tableSql.ToUpper().IndexOf("SELECT ") < 0)
                {
                    columns = ConvertModelHelper.GetModeColumns<T>();
                    sqlTotal = "select count(*) total from " + tableSql + " " + where + "";
                    sqlData = "select " + columns + " from " + tableSql + " " + where;
                }
                else
                {
                    sqlTotal = "select count(*) total from (" + tableSql + ") tables";
                    sqlData = tableSql;
                }

                // @pageIndex and @pageSize must also be in param; page 3 of size 20 keeps rows 41
                // to 60.
                sql = "select * from ( select ROW_NUMBER() Over(order by " + strSort + ") as _ttRowId,* from (" + sqlData + ") _tt0 ) _tt1  where _ttRowId between  CAST((@pageIndex - 1) * @pageSize + 1 as nvarchar) and CAST(@pageIndex * @pageSize as nvarchar)";
            }
            else
            {
                // Here tableSql is a prefix written before both statements, with withMoreSql
                // placed between it and the paged select.
                sqlTotal = tableSql + searchWithTotalSql;
                if (!isExportData)
                    sql = tableSql + withMoreSql + "select * from ( select ROW_NUMBER() Over(order by " + strSort + ") as _ttRowId,* from (" + searchWithSql + " " + where + ") _tt0 ) _tt1  where _ttRowId between  CAST((@pageIndex - 1) * @pageSize + 1 as nvarchar) and CAST(@pageIndex * @pageSize as nvarchar)";
                else
                    sql = tableSql + withMoreSql + (isWithTable ? searchWithSql : "");
            }
            // On export no count query runs and total is 0; otherwise it is the first value
            // returned, or 0 when none.
            total = isExportData ? 0 : db.Database.SqlQuery<int>(sqlTotal, param).ToList().FirstOrDefault();
            // The parameters are cloned because the count query has already attached the originals
            // to its command, and ADO.NET rejects a SqlParameter that belongs to another command's
            // collection.
            return db.Database.SqlQuery<T>(sql, param.Select(x => ((ICloneable)x).Clone()).ToArray()).ToList();
        }

        /// <summary>
        /// 批量插入数据到SQL
        /// </summary>
        /// <param name="db"></param>
        /// <param name="tableName">Sql表名</param>
        /// <param name="list">List</param>
        public static void BulkInsert(NHDbContext db, string tableName, IList<T> list)
        {
            if (db.Database.Connection.State != ConnectionState.Open)
            {
                db.Database.Connection.Open();
            }
            // The bulk copy uses the context's own connection, opened above if needed.
            using (var bulkCopy = new SqlBulkCopy((SqlConnection)db.Database.Connection))
            {
                // The whole list goes to the server as a single batch.
                bulkCopy.BatchSize = list.Count;
                bulkCopy.DestinationTableName = tableName;
                var table = new DataTable();
                // Only properties whose type is in the System namespace are copied, such as int,
                // string, DateTime and Nullable<int>; collections and entity references are left
                // out.
                var props = TypeDescriptor.GetProperties(typeof(T))
                    .Cast<PropertyDescriptor>()
                    .Where(propertyInfo => propertyInfo.PropertyType.Namespace.Equals("System"))
                .ToArray();

                foreach (var propertyInfo in props)
                {
                    // Columns are mapped by property name, so the destination table needs columns
                    // with those exact names.
                    bulkCopy.ColumnMappings.Add(propertyInfo.Name, propertyInfo.Name);
                    // DataTable columns cannot be typed as Nullable, so an int? property becomes
                    // an int column that accepts DBNull.
                    table.Columns.Add(propertyInfo.Name, Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType);
                }

                var values = new object[props.Length];
                foreach (var item in list)
                {
                    for (var i = 0; i < values.Length; i++)
                    {
                        values[i] = props[i].GetValue(item);
                    }
                    // Rows.Add copies the values into a new row, so the same array is refilled for
                    // the next item.
                    table.Rows.Add(values);
                }
                bulkCopy.WriteToServer(table);
            }
            // The context connection is closed afterwards even if it was already open before the
            // call.
            if (db.Database.Connection.State != ConnectionState.Closed)
            {
                db.Database.Connection.Close();
            }
        }
    }

    /// <summary>
    /// SqlQuery 帮助类
    /// </summary>
    public static class SQLHelper
    {
        /// <summary>
        /// SQL語句查詢
        /// </summary>
        /// <param name="db"></param>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static DataTable sqlQueryString(this System.Data.Entity.Database db, string sql, SqlParameter[] parameters = null)
        {
            try
            {
                // A new connection built from the context's connection string, so this query runs
                // outside the context's connection and its transaction.
                using (SqlConnection thisConnection = new SqlConnection())
                {
                    thisConnection.ConnectionString = db.Connection.ConnectionString;
                    if (thisConnection.State != ConnectionState.Open)
                    {
                        thisConnection.Open();
                    }

                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Connection = thisConnection;
                        cmd.CommandText = sql;

                        if (parameters != null && parameters.Length > 0)
                        {
                            foreach (var item in parameters)
                            {
                                // The parameters now belong to this command and cannot be added to
                                // another command while it lives.
                                cmd.Parameters.Add(item);
                            }
                        }

                        DataTable dataTable = new DataTable();
                        DataSet ds = new DataSet();
                        // The provider factory for a SqlConnection yields a SqlDataAdapter, which
                        // runs cmd and fills ds.
                        using (var da = DbProviderFactories.GetFactory(thisConnection).CreateDataAdapter())
                        {
                            da.SelectCommand = cmd;
                            da.Fill(ds);
                            // Only the first result set is returned; a statement that returns no
                            // result set makes Tables[0] throw and ends in the catch below.
                            dataTable = ds.Tables[0];
                        }

                        return dataTable;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is logged and turned into a null result, so callers must check for
                // null rather than catch exceptions.
                LogHelper.Error("sqlQueryString===》" + ex.Message);
                return null;
            }
        }
    }
}
