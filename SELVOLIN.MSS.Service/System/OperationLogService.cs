/*
 * Reads, exports and writes operation-log records held in table A006. The paged query joins each
 * log row to A004 to return A004001 with the log columns, then serializes a page summary to JSON.
 * The export builds a column list from caller-supplied keys and display names, writes the rows to
 * an Excel file, logs the export through AddOperationLog, and returns a URL to the file. Both
 * AddOperationLog overloads turn an interface path into button, menu and root names by climbing
 * A001 rows, then insert one A006 row. They differ only in where the operator, IP and path come
 * from.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.System;
using SELVOLIN.MSS.IService.System;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.System;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web;

namespace SELVOLIN.MSS.Service.System
{
    /// <summary>
    /// Each method opens its own NHDbContext, so no database state is held between calls. The
    /// static AddOperationLog overloads can be called without an instance, as the export does.
    /// </summary>
    public class OperationLogService : IOperationLogService
    {
        /// <summary>
        /// 获取操作日志列表
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public string GetOperationLogTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (var db = new NHDbContext())
            {
                // totalCount is passed by ref so the helper can report how many rows match in
                // total, which the page arithmetic below needs.
                int totalCount = 0;
                // The where text is appended after the LEFT JOIN, so it must be valid SQL at that
                // point and may use aliases a and b. LEFT JOIN keeps log rows that have no
                // matching A004 row, with A004001 null. NOLOCK reads without shared locks, so
                // uncommitted rows can appear.
                string fromClause = @"SELECT 
		                              a.ID,
                                      a.A006001,
                                      a.A006002,
	                                  a.A006003,
	                                  a.A006004,
	                                  a.A006005,
	                                  a.A006006,
                                      a.A006007,
                                      a.A006008, 
                                      a.A006009,
                                      a.A006010,
                                      a.CreateTime,
                                      b.A004001
                                  FROM dbo.A006(NOLOCK) a
                                  LEFT JOIN dbo.A004(NOLOCK) b ON a.A004ID = b.ID  " + where;
                var list = SQLHelper<OperationLogResponseTableData>.sqlQueryString(db, fromClause, where, ref totalCount, parameters).ToList();
                var responseTable = new OperationLogResponseTableModel();
                responseTable.pageIndex = pageIndex;
                // Rounds the page count up. For 45 records with pageSize 10: 45/10 = 4, plus 1 for
                // the remainder of 5, giving 5 pages. For 40 records the result is exactly 4.
                responseTable.totalPage = totalCount / pageSize + (totalCount % pageSize > 0 ? 1 : 0);
                responseTable.totalRecords = totalCount;
                responseTable.data = list;
                // The page summary is returned as JSON text rather than as the model object.
                return JsonHelper.JsonConvertString(responseTable);
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ExportOperationLogTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (var db = new NHDbContext())
            {
                // The column list comes from the @fieldKeys and @fieldNames entries of the same
                // array that is later passed with the query, so both entries must be present in
                // it.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                // If either list is empty, the export ends with error code 00000004 before any
                // query runs.
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                string[] fieldKeyArray = fieldKeys.Split(',');
                string[] fieldNameArray = fieldNames.Split(',');
                // Keys and names pair up by position, so unequal counts return 00000005.
                if (fieldKeyArray.Count() != fieldNameArray.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }
                string fields = "";
                for (int i = 0; i < fieldKeyArray.Count(); i++)
                {
                    // Each key becomes a bracket-quoted column aliased to its display name, with
                    // any ] doubled as SQL Server requires inside brackets. Keys are trimmed but
                    // names keep their spaces. For keys "A006001, A006003" and names "Root,Button"
                    // this builds ",[A006001] as [Root],[A006003] as [Button]".
                    fields += ",[" + fieldKeyArray[i].Trim().Replace("]", "]]") + "] as [" + fieldNameArray[i].Replace("]", "]]") + "]";
                }
                // Substring(1) drops the leading comma left by the loop. Unlike the paged query,
                // this reads A006 alone with no A004 join, so where may refer only to A006
                // columns.
                string sql = "select " + fields.Substring(1) + " from A006 " + where;
                var result = SQLHelper.sqlQueryString(db.Database, sql, parameters);
                // If no rows come back, the call returns 00000006 and no file is written.
                if (result == null || result.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }
                // The display names are passed to the exporter again as the header list.
                var excelBytes = ExcelExportHelper.ExportExcel(result, "", false, fieldNameArray);
                //创建Excel文件
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    // The FileMode.Create above replaces any existing file at that path.
                    fs.Write(excelBytes, 0, excelBytes.Length);
                    fs.Flush();
                    fs.Close();
                }
                //记录日志
                AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                // The URL is the part of the file path from "ExcelExport" onward, with backslashes
                // turned into slashes. A path ending in \ExcelExport\log.xlsx gives webApiUrl +
                // "/ExcelExport/log.xlsx". The path must contain "ExcelExport", or IndexOf returns
                // -1 and Substring throws ArgumentOutOfRangeException. The result of the
                // AddOperationLog call above is not checked, so a failed lookup there still
                // returns success here.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace("\\", "/"));
            }
        }

        /// <summary>
        /// 添加操作日志
        /// </summary>
        /// <param name="Operator">操作人</param>
        /// <param name="userId">当前用户ID</param>
        /// <param name="projectName">功能或数据名</param>
        /// <param name="oldData">原数据</param>
        /// <param name="newData">新数据</param>
        /// <param name="interfacePath">接口</param>
        /// <param name="ip">用户操作电脑ip</param>
        /// <returns></returns>
        public static string AddOperationLog(string Operator, int userId, string projectName, string oldData, string newData, string interfacePath, string ip)
        {
            using (var db = new NHDbContext())
            {
                //拼接接口地址
                interfacePath = "/api/" + interfacePath;
                //所属按钮
                string btnName = "";
                //所属菜单
                string menuName = "";
                //根菜单
                string manageName = "";
                // After the "/api/" prefix is added, the path must equal a stored A001005 exactly.
                // The matched row's A001001 is taken as the button name.
                var a001btn = db.A001.Where(i => i.A001005 == interfacePath).FirstOrDefault();
                if (a001btn != null)
                {
                    btnName = a001btn.A001001;//菜单名称

                    // Climbs one level: the row whose A001008 equals the button row's A001002
                    // supplies the menu name. The same step from that row gives the root name.
                    var a001menu1 = db.A001.Where(i => i.A001008 == a001btn.A001002).FirstOrDefault();
                    if (a001menu1 != null)
                    {
                        menuName = a001menu1.A001001;
                        var a001menu2 = db.A001.Where(i => i.A001008 == a001menu1.A001002).FirstOrDefault();
                        if (a001menu2 != null)
                        {
                            manageName = a001menu2.A001001;
                        }
                        else
                        {
                            // If any of the three lookups finds nothing, the call returns 01080001
                            // and inserts no row.
                            return "01080001";
                        }
                    }
                    else
                    {
                        return "01080001";
                    }

                }
                else
                {
                    return "01080001";
                }

                // An operator not found in A004 yields the default value of the ID type rather
                // than an error, and the row is still inserted.
                var userInfoId = db.A004.Where(i => i.A004001 == Operator).Select(i => i.ID).FirstOrDefault();
                // A006010 is always written as an empty string and Creator as 'System'. CreateTime
                // comes from the database server clock via getdate().
                var sql = "Insert Into A006(A004ID, C002ID, A006001, A006002, A006003, A006004, A006005, A006006, A006007, A006008, A006009, A006010, Creator, CreateTime)\r\n" +
                    "                    Values(@A004ID, @C002ID, @A006001, @A006002, @A006003, @A006004, @A006005, @A006006, @A006007, @A006008, @A006009, '', 'System', getdate());";
                // Null strings become empty strings so that every parameter carries a value.
                // a001btn cannot be null here because every null case has already returned.
                db.Database.ExecuteSqlCommand(sql,
                    new SqlParameter("@A004ID", userInfoId),
                    new SqlParameter("@C002ID", userId),
                    new SqlParameter("@A006001", (object)manageName ?? ""),
                    new SqlParameter("@A006002", (object)menuName ?? ""),
                    new SqlParameter("@A006003", (object)btnName ?? ""),
                    new SqlParameter("@A006004", (object)projectName ?? ""),
                    new SqlParameter("@A006005", (object)oldData ?? ""),
                    new SqlParameter("@A006006", (object)newData ?? ""),
                    new SqlParameter("@A006007", (object)a001btn.A001004 ?? ""),
                    new SqlParameter("@A006008", (object)interfacePath ?? ""),
                    new SqlParameter("@A006009", (object)ip ?? ""));
            }
            // An empty string signals that the row was written.
            return "";
        }

        /// <summary>
        /// 添加操作日志
        /// </summary>
        /// <param name="parameters">接口传入参数</param>
        /// <param name="userId">当前用户ID</param>
        /// <param name="projectName">功能或数据名</param>
        /// <param name="oldData">原数据</param>
        /// <param name="newData">新数据</param>
        /// <returns></returns>
        public static string AddOperationLog(SqlParameter[] parameters, int userId, string projectName, string oldData, string newData)
        {
            using (var db = new NHDbContext())
            {
                // Operator, IP and path are read from named entries in the request parameters.
                // Each of @Operator, @OperatorIP and @interfacePath must be present with a
                // non-null value.
                string Operator = parameters.FirstOrDefault(t => t.ParameterName == "@Operator").Value.ToString();
                string ip = parameters.FirstOrDefault(t => t.ParameterName == "@OperatorIP").Value.ToString();
                // Unlike the other overload, this one adds no "/api/" prefix, so the value must
                // already match A001005 as stored.
                string interfacePath = parameters.FirstOrDefault(t => t.ParameterName == "@interfacePath").Value.ToString();

                //所属按钮
                string btnName = "";
                //所属菜单
                string menuName = "";
                //根菜单
                string manageName = "";
                // Uses the same three-level lookup and returns 01080001 in the same cases as the
                // overload above.
                var a001btn = db.A001.Where(i => i.A001005 == interfacePath).FirstOrDefault();
                if (a001btn != null)
                {
                    btnName = a001btn.A001001;//菜单名称

                    var a001menu1 = db.A001.Where(i => i.A001008 == a001btn.A001002).FirstOrDefault();
                    if (a001menu1 != null)
                    {
                        menuName = a001menu1.A001001;
                        var a001menu2 = db.A001.Where(i => i.A001008 == a001menu1.A001002).FirstOrDefault();
                        if (a001menu2 != null)
                        {
                            manageName = a001menu2.A001001;
                        }
                        else
                        {
                            return "01080001";
                        }
                    }
                    else
                    {
                        return "01080001";
                    }

                }
                else
                {
                    return "01080001";
                }

                var userInfoId = db.A004.Where(i => i.A004001 == Operator).Select(i => i.ID).FirstOrDefault();
                var sql = "Insert Into A006(A004ID, C002ID, A006001, A006002, A006003, A006004, A006005, A006006, A006007, A006008, A006009, A006010, Creator, CreateTime)\r\n" +
                    "                    Values(@A004ID, @C002ID, @A006001, @A006002, @A006003, @A006004, @A006005, @A006006, @A006007, @A006008, @A006009, '', 'System', getdate());";
                db.Database.ExecuteSqlCommand(sql,
                    new SqlParameter("@A004ID", userInfoId),
                    new SqlParameter("@C002ID", userId),
                    new SqlParameter("@A006001", (object)manageName ?? ""),
                    new SqlParameter("@A006002", (object)menuName ?? ""),
                    new SqlParameter("@A006003", (object)btnName ?? ""),
                    new SqlParameter("@A006004", (object)projectName ?? ""),
                    new SqlParameter("@A006005", (object)oldData ?? ""),
                    new SqlParameter("@A006006", (object)newData ?? ""),
                    new SqlParameter("@A006007", (object)a001btn.A001004 ?? ""),
                    new SqlParameter("@A006008", (object)interfacePath ?? ""),
                    new SqlParameter("@A006009", (object)ip ?? ""));
            }
            // Returns an empty string on success, matching the other overload.
            return "";
        }
    }
}
