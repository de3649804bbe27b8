/*
 * Lists, exports and edits the B019 links between C002 persons and B016 points, and sends commands
 * for persons to their devices. The paged reads build a column list from a response model type and
 * append the caller's WHERE text. Most of them replace "dbo." with the UnionNameDB prefix.
 * SQLHelper returns the rows and a total count, which becomes totalPage in a JSON result. Each
 * write runs in a transaction on its own NHDbContext, calls DeviceTriggerService before Commit,
 * and logs the operation after Commit. The export checks the caller's column keys and aliases,
 * fills a DataTable, writes an Excel file and returns its URL.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.IService.Device;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Service.System;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SELVOLIN.MSS.Service.Device
{
    /// <summary>
    /// Each public method creates and disposes its own NHDbContext, so no database state is shared
    /// between calls.
    /// </summary>
    public class AccreditPersonService : IAccreditPersonService
    {
        // Globals.UnionNameDB用以区分链接服务器的系统查询Sql语句修改存储过程修改视图修改函数
        private string UnionNameDB = BaseGlobals.UnionNameDB;

        /// <summary>
        /// Used by the export to vet caller text before it is concatenated into the SELECT list,
        /// because keys and names are not passed as parameters.
        /// </summary>
        private static bool IsColumnList(string[] keys, string[] names)
        {
            // A part is either a letter or underscore followed by letters, digits, _, @, $ or #,
            // or any bracketed text with no closing bracket inside, such as [Card No].
            const string part = @"(?:[\p{L}_][\p{L}\p{N}_@$#]*|\[[^\]]+\])";
            var keyPattern = new Regex("^" + part + @"(?:\." + part + ")*$");
            var namePattern = new Regex("^" + part + "$");
            // Each entry is trimmed before matching. Keys may be dotted, as in "b.C003002", but
            // names may not: "a.B" fails as a name. An empty entry fails both patterns, so "x,,y"
            // is rejected.
            return keys.All(k => keyPattern.IsMatch(k.Trim())) && names.All(n => namePattern.IsMatch(n.Trim()));
        }

        /// <summary>
        /// 权限人员表格数据
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public string GetAccreditPersonTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // GetModeColumns gives the model's columns as comma-separated text. Removing ",ID"
                // leaves a.ID, selected explicitly below, as the only ID column.
                var modelColumns = ConvertModelHelper.GetModeColumns<AccreditPersonResponseTableData>();
                modelColumns = modelColumns.Replace(",ID", "");
                where += " AND b.C003001=1";
                int totalRecord = 0;
                // where is part of the format string, so it must not contain braces, or they are
                // read as format items.
                string sqlStr = string.Format(@"SELECT a.ID,{0} FROM dbo.C002 a 
                                                LEFT JOIN dbo.C003 b ON a.ID=b.C002ID
                                                LEFT JOIN dbo.C001 c ON b.C003015=c.C001001" + where, modelColumns);
                // The replace runs after where is merged, so any "dbo." in the caller's text is
                // rewritten as well.
                sqlStr = sqlStr.Replace("dbo.", UnionNameDB);

                // totalRecord is filled by ref and feeds the page count below.
                var dataList = SQLHelper<AccreditPersonResponseTableData>.sqlQueryString(context, sqlStr, where, ref totalRecord, parameters).ToList();

                var model = new AccreditPersonResponseTableModel
                {
                    pageIndex = pageIndex,
                    totalPage = totalRecord / pageSize + (totalRecord % pageSize > 0 ? 1 : 0),
                    totalRecords = totalRecord,
                    data = dataList
                };

                return JsonHelper.JsonConvertString(model);
            }
        }

        /// <summary>
        /// 导出权限人员表格数据
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="excelExportFile"></param>
        /// <returns></returns>
        public string ExportAccreditPersonTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (NHDbContext context = new NHDbContext())
            {
                #region 导出excel表格
                // Both @fieldKeys and @fieldNames must be present in parameters. If either is
                // missing, FirstOrDefault returns null and reading .Value throws.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }

                // Keys are the select expressions and names are their aliases and Excel headers,
                // paired by position. For example, "a.C002001,b.C003002" with "Name,Card" gives
                // "a.C002001 as Name,b.C003002 as Card".
                var arrFieldKeys = fieldKeys.Split(',');
                var arrFieldNames = fieldNames.Split(',');
                // Mismatched counts and entries that fail the pattern check return the same error
                // code.
                if (arrFieldKeys.Count() != arrFieldNames.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }
                if (!IsColumnList(arrFieldKeys, arrFieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }

                var fieldKeyAlias = "";
                for (var i = 0; i < arrFieldKeys.Count(); i++)
                {
                    fieldKeyAlias += arrFieldKeys[i] + " as " + arrFieldNames[i] + ",";
                }
                // The FROM and JOINs are those of GetAccreditPersonTable, but C003001=1 is not
                // added here, so the exported rows are limited only by the caller's where.
                var sqlStr = string.Format(@"SELECT " + fieldKeyAlias.TrimEnd(',') + " FROM dbo.C002 a LEFT JOIN dbo.C003 b ON a.ID=b.C002ID LEFT JOIN dbo.C001 c ON b.C003015=c.C001001" + where, fieldKeyAlias);
                sqlStr = sqlStr.Replace("dbo.", UnionNameDB);

                // The non-generic helper returns all matching rows as a DataTable. No count or
                // paging is involved.
                var dataTable = SQLHelper.sqlQueryString(context.Database, sqlStr, parameters);
                // A null or empty result returns 00000006 before any file is opened, so no empty
                // workbook is written.
                if (dataTable == null || dataTable.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }

                // The whole workbook is built in memory as a byte array before the file is
                // created.
                var buffer = ExcelExportHelper.ExportExcel(dataTable, "03040001", false, arrFieldNames); //获取二进制数据
                // FileMode.Create overwrites any existing file at this path. The stream is in a
                // using block, so it is closed even if Write throws.
                using (FileStream fsObj = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fsObj.Write(buffer, 0, buffer.Length); //写入excel文件
                    fsObj.Flush();
                    fsObj.Close();
                }

                // The log is written only after the file is complete. An exception during the
                // write leaves this method with no log entry.
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                // The URL is webApiUrl plus the path from the first "ExcelExport" onward, with
                // backslashes changed to slashes: root\ExcelExport\p.xlsx gives webApiUrl +
                // "/ExcelExport/p.xlsx". The path must contain "ExcelExport", since IndexOf
                // returns -1 and Substring(-1) throws.
                return CommonService.ResponseSuccessInfo($@"{webApiUrl}/{excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace(@"\", "/")}");
                #endregion
            }
        }

        /// <summary>
        /// 权限人员关联设备点表格数据
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public string GetAccreditPersonRelatedDevicePointTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext context = new NHDbContext())
            {
                #region 使用SqlQuery方式
                var modelColumns = ConvertModelHelper.GetModeColumns<AccreditPersonRelatedDevicePointResponseTableData>();
                modelColumns = modelColumns.Replace(",ID", "");
                // B016007 and DeviceCount are not read from a table. They are replaced by
                // correlated counts of the B024 and B017 rows for each row's B016ID. Each match
                // needs the trailing comma, so neither column can be last in the model's list.
                modelColumns = modelColumns.Replace("B016007,", "(select count(0) from B024(NOLOCK) where B016ID=a.B016ID) as B016007,");
                modelColumns = modelColumns.Replace("DeviceCount,", "(select count(0) from B017(NOLOCK) where B016ID=a.B016ID) as DeviceCount,");
                int totalRecord = 0;
                // The ID comes from b, the B016 point, not from the B019 link row a. NOLOCK reads
                // can include rows from uncommitted transactions.
                string sqlStr = string.Format(@"SELECT 
		                                      b.ID,{0}
                                              FROM dbo.B019(NOLOCK) a
                                              LEFT JOIN dbo.B016(NOLOCK) b on a.B016ID=b.ID " + where, modelColumns);
                // This query has no "dbo." rewrite. The helper pages it and writes the full row
                // count into totalRecord by ref.
                var dataList = SQLHelper<AccreditPersonRelatedDevicePointResponseTableData>.sqlQueryString(context, sqlStr, where, ref totalRecord, parameters).ToList();

                var model = new AccreditPersonRelatedDevicePointResponseTableModel
                {
                    pageIndex = pageIndex,
                    totalPage = totalRecord / pageSize + (totalRecord % pageSize > 0 ? 1 : 0),
                    totalRecords = totalRecord,
                    data = dataList
                };

                return JsonHelper.JsonConvertString(model);
                #endregion
            }
        }

        /// <summary>
        /// 删除权限人员关联的设备点
        /// </summary>
        /// <param name="C002ID"></param>
        /// <param name="B016ID"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string DeleteAccreditPersonRelatedDevicePoint(int C002ID, int B016ID, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // The delete and the trigger call share this context's transaction, so they commit
                // or roll back together.
                using (var scope = context.Database.BeginTransaction())
                {
                    try
                    {
                        #region 判断是否是离线卡
                        var data = context.B016.Where(x => x.ID == B016ID).FirstOrDefault();
                        // A point whose B016016 is 0 is refused before anything is deleted. A
                        // B016ID with no B016 row does not block the delete.
                        if (data != null && data.B016016 == 0)
                        {
                            return CommonService.ResponseErrorInfo("03030008");
                        }
                        #endregion

                        #region 逻辑
                        string sql = string.Format(@"DELETE FROM dbo.B019 WHERE C002ID=@C002ID AND B016ID=@B016ID");

                        // The result is the number of B019 rows removed; 0 means this person and
                        // point had no link. The dbo. prefix is not rewritten with UnionNameDB in
                        // this statement.
                        var result = context.Database.ExecuteSqlCommand(sql, new SqlParameter("@C002ID", C002ID), new SqlParameter("@B016ID", B016ID));
                        if (result > 0)
                        {
                            // The "D" trigger runs before Commit, so if it throws, the catch rolls
                            // back the delete as well.
                            DeviceTriggerService.RelatedDeviceTrigger(context, B016ID, 0, C002ID, 0, 0, "D", "", Operator);
                            scope.Commit();
                            // The operation is logged only after the commit has gone through.
                            OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                            return CommonService.ResponseSuccessInfo("00000003");
                        }
                        else
                        {
                            // When no row is deleted, the SQL text is logged, 03040002 is returned
                            // and the transaction is left uncommitted.
                            LogHelper.Error($@"DeleteDevicePointDeviceInfoBind===》{sql}", null);
                            return CommonService.ResponseErrorInfo("03040002");
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        scope.Rollback();
                        // The exception message is appended to code 00000009 in the response.
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 权限人员设备点表格数据
        /// </summary>
        /// <param name="C002ID"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public string GetAccreditPersonDevicePointTable(string C002ID, string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext context = new NHDbContext())
            {
                #region 使用SqlQuery方式
                var modelColumns = ConvertModelHelper.GetModeColumns<AccreditPersonDevicePointResponseTableData>();
                modelColumns = modelColumns.Replace(",ID", "");
                // Here a is B016 itself, so the counts are keyed on a.ID rather than a.B016ID.
                modelColumns = modelColumns.Replace("DeviceCount,", "(select count(0) from B017(NOLOCK) where B016ID=a.ID) as DeviceCount,");
                modelColumns = modelColumns.Replace("B016007,", "(select count(0) from B024(NOLOCK) where B016ID=a.ID) as B016007,");
                // Unless the @Operator value is NHSYS (in any letter case), only points linked
                // through B018 to the A004 row whose A004001 matches @Operator are listed.
                // @Operator must be present in parameters.
                if (parameters.FirstOrDefault(x => x.ParameterName == "@Operator").Value.ToString().ToUpper() != "NHSYS")
                {
                    where += " and ID IN (SELECT B016ID FROM B018 a LEFT JOIN A004 b ON a.B018001=b.ID WHERE A004001=@Operator)";
                }
                where += $@" AND a.B016016=1 AND a.ID NOT IN (SELECT B016ID FROM B019(NOLOCK) WHERE C002ID={Convert.ToInt32(C002ID)})";

                int totalRecord = 0;
                // There is no dbo. rewrite here, so B016 is read by its bare name.
                string sqlStr = string.Format(@"SELECT 
		                                      a.ID,{0}
                                              FROM B016(NOLOCK) a " + where, modelColumns);
                var dataList = SQLHelper<AccreditPersonDevicePointResponseTableData>.sqlQueryString(context, sqlStr, where, ref totalRecord, parameters).ToList();

                var model = new AccreditPersonDevicePointResponseTableModel
                {
                    pageIndex = pageIndex,
                    totalPage = totalRecord / pageSize + (totalRecord % pageSize > 0 ? 1 : 0),
                    totalRecords = totalRecord,
                    data = dataList
                };

                return JsonHelper.JsonConvertString(model);
                #endregion
            }
        }

        /// <summary>
        /// 保存权限人员设备点
        /// </summary>
        /// <param name="C002ID"></param>
        /// <param name="ids"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string SaveAccreditPersonDevicePoint(string C002ID, string ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                using (var scope = context.Database.BeginTransaction())
                {
                    try
                    {
                        // Parsing and rejoining normalises the list: "3, 5,7" becomes "3,5,7",
                        // because int.Parse accepts surrounding spaces. An empty or non-numeric
                        // entry throws, and the catch returns an error after rolling back.
                        var idList = string.Join(",", Array.ConvertAll(ids.Split(','), int.Parse));
                        // The points already linked are read before the insert so that the trigger
                        // loop can leave them out.
                        var boundIds = context.Database.SqlQuery<int>("SELECT B016ID FROM B019 WHERE C002ID=@C002ID", new SqlParameter("@C002ID", C002ID)).ToList();
                        // Only ids that exist in B016 and are not yet linked are inserted, with
                        // B019001 and B019002 set to 0. A repeated id matches the IN list once, so
                        // it is inserted once.
                        var sqlAdd = $@"INSERT INTO B019(C002ID,B016ID,B019001,B019002,Creator,CreateTime)
                                          SELECT @C002ID[C002ID],a.ID[B016ID],0,0,@operators[Creator],GETDATE()[CreateTime] FROM B016(NOLOCK) a
                                          WHERE a.ID IN({idList}) AND a.ID NOT IN
                                          (
                                              SELECT B016ID FROM B019 WHERE C002ID=@C002ID
                                          )";
                        sqlAdd = sqlAdd.Replace("dbo.", UnionNameDB);
                        // If no row is inserted (every id already linked or absent from B016),
                        // 03040003 is returned and no trigger runs.
                        if (context.Database.ExecuteSqlCommand(sqlAdd, new List<SqlParameter> { new SqlParameter("@C002ID", C002ID), new SqlParameter("@operators", Operator) }.ToArray()) > 0)
                        {
                            #region 生成触发器
                            // The list is parsed again for the loop. Except yields distinct
                            // values, so "4,4" raises a single trigger for 4.
                            var B016IDs = Array.ConvertAll(ids.Split(','), int.Parse);
                            var personId = Convert.ToInt32(C002ID);
                            // An "A" trigger is raised for every requested id that was not bound
                            // before, as long as at least one row was inserted.
                            foreach (var B016ID in B016IDs.Except(boundIds))
                            {
                                DeviceTriggerService.RelatedDeviceTrigger(context, B016ID, 0, personId, 0, 0, "A", "", Operator);
                            }
                            #endregion 生成触发器

                            scope.Commit();
                            OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                            return CommonService.ResponseSuccessInfo("00000003");
                        }
                        else
                        {
                            LogHelper.Error($@"SaveAccreditPersonDevicePoint===》{sqlAdd}", null);
                            return CommonService.ResponseErrorInfo("03040003");
                        }
                    }
                    catch (Exception ex)
                    {
                        scope.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 下发指令
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string SetAccreditPersonDevicePoint(string ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                #region 逻辑
                using (var scope = context.Database.BeginTransaction())
                {
                    try
                    {
                        // A null or empty ids skips the command step but still commits, logs and
                        // returns success.
                        if (!string.IsNullOrEmpty(ids))
                        {
                            #region 人员发生变化
                            // The ids are treated as C002ID values to find the distinct B002ID
                            // devices, and the same ids are then passed to right_command as the
                            // person id list.
                            var sql1 = string.Format(@"SELECT distinct B002ID FROM B006 WHERE C002ID IN ({0})", string.Join(",", Array.ConvertAll(ids.Split(','), int.Parse)));
                            // These are the distinct B002 devices that have a B006 row for any of
                            // the listed persons.
                            var deviceIds = context.Database.SqlQuery<int>(sql1).ToList();
                            var personIds = new List<int>();
                            // personIds keeps the request order, including any duplicates.
                            foreach (var m in Array.ConvertAll(ids.Split(','), int.Parse))
                            {
                                personIds.Add(m);
                            }
                            foreach (var m in deviceIds)
                            {
                                // Each device receives the whole person list, not only the persons
                                // tied to it in B006.
                                DeviceTriggerService.right_command(context, 0, "A", Operator, m, personIds);
                            }
                            #endregion
                        }
                        // The commit also covers the writes that right_command makes through this
                        // context.
                        scope.Commit();
                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        scope.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
                #endregion
            }
        }
    }
}
