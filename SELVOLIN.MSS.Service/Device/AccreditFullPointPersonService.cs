/*
 * Lists, exports, reads, inserts, updates and soft-deletes rows of table B022, each tying a C002
 * person ID to a B022001 group value, and returns every result as a JSON string from CommonService
 * or JsonHelper. Every public method opens and disposes its own NHDbContext, so the only state the
 * methods share is the UnionNameDB field, which replaces each "dbo." in query text before
 * execution. Callers supply WHERE or SET fragments and SqlParameter arrays, while comma-separated
 * ID lists are re-parsed as integers before being spliced into SQL. Save and delete run inside a
 * transaction, call PersonnelTriggerService.PersonelTrigger once per affected person before
 * Commit, and write the operation log only after Commit.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.IService.Device;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Service.Personnel;
using SELVOLIN.MSS.Service.System;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SELVOLIN.MSS.Service.Device
{
    public class AccreditFullPointPersonService : IAccreditFullPointPersonService
    {
        /// <summary>
        /// 联合数据库命名查询及执行数据库的命名空间改变通过（dbo/NH0）
        /// </summary>
        string UnionNameDB = BaseGlobals.UnionNameDB;
        /// <summary>
        /// Returns one page of B022 rows with person data from C002, C003 and C001. The caller's
        /// where must already start with a WHERE clause, because an AND condition is appended to it
        /// and the result follows the last join directly.
        /// </summary>
        public string GetAccreditFullPointPersonTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext nhdbContext = new NHDbContext())
            {
                // The select list comes from the properties of the response model, and a.ID is
                // written into the query itself, so removing ",ID" keeps the ID column from
                // appearing twice.
                var tableColumns = ConvertModelHelper.GetModeColumns<AccreditFullPointPersonResponseTableData>();
                //过滤ID列
                tableColumns = tableColumns.Replace(",ID", "");

                where += " AND c.C003001=1";//过滤无效的人员
                // Filled through the ref argument of sqlQueryString and then used for the page
                // counts.
                int totalCount = 0;
                var SqlQuery = string.Format(@"SELECT a.ID,{0} FROM B022(NOLOCK) a 
                                                LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID=b.ID
                                                LEFT JOIN dbo.C003(NOLOCK) c ON b.ID=c.C002ID
                                                LEFT JOIN dbo.C001(NOLOCK) d ON c.C003015=d.C001001" + where, tableColumns);

                // Only the prefixed C002, C003 and C001 tables are redirected; B022 has no "dbo."
                // prefix, so it is always read from the current database.
                SqlQuery = SqlQuery.Replace("dbo.", UnionNameDB);//替换联合数据库
                var list = SQLHelper<AccreditFullPointPersonResponseTableData>.sqlQueryString(nhdbContext, SqlQuery, where, ref totalCount, parameters).ToList();
                // The page count rounds up: 45 records at pageSize 20 gives 45/20 = 2, plus 1 for
                // the remainder of 5, so 3 pages. A pageSize of zero throws DivideByZeroException.
                AccreditFullPointPersonResponseTableModel model = new AccreditFullPointPersonResponseTableModel()
                {
                    pageIndex = pageIndex,
                    totalPage = totalCount / pageSize + (totalCount % pageSize > 0 ? 1 : 0),
                    totalRecords = totalCount,
                    data = list
                };
                return JsonHelper.JsonConvertString(model);
            }
        }
        public string ExportAccreditFullPointPersonTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (NHDbContext nhdbContext = new NHDbContext())
            {
                // Both @fieldKeys and @fieldNames must be in the parameter array; if either is
                // absent, FirstOrDefault returns null and reading .Value throws.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                // Keys and display names are paired by position, so the two lists must have the
                // same length, which the next check enforces.
                string[] fieldKeyList = fieldKeys.Split(',');
                string[] fieldNameList = fieldNames.Split(',');
                if (fieldKeyList.Count() != fieldNameList.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }
                string columns = "";
                for (int i = 0; i < fieldKeyList.Count(); i++)
                {
                    if (!IsColumnIdentifier(fieldKeyList[i]))
                    {
                        return CommonService.ResponseErrorInfo("00000004");
                    }
                    // For keys "a.B022001,b.C002001" and names "Start,Name", this builds
                    // "a.B022001 as [Start],b.C002001 as [Name],". A "]" in a name is doubled, so
                    // "A]B" becomes [A]]B] and stays inside the quoted alias.
                    columns += fieldKeyList[i].Trim() + " as [" + fieldNameList[i].Replace("]", "]]") + "],";
                }
                // TrimEnd removes the trailing comma left by the loop; the rows are filtered by
                // the same caller where as the paged list, without the C003001 condition.
                var SqlQuery = string.Format(@"SELECT {0} FROM B022(NOLOCK) a 
                                                LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID=b.ID
                                                LEFT JOIN dbo.C003(NOLOCK) c ON b.ID=c.C002ID
                                                LEFT JOIN dbo.C001(NOLOCK) d ON c.C003015=d.C001001" + where, columns.TrimEnd(','));
                SqlQuery = SqlQuery.Replace("dbo.", UnionNameDB);//替换联合数据库
                global::System.Data.DataTable dt = SQLHelper.sqlQueryString(nhdbContext.Database, SqlQuery, parameters);
                // A null table or an empty result produces an error response, and no file is
                // written.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }
                // The display names are passed as headers, in the same order as the selected
                // columns.
                byte[] excel = ExcelExportHelper.ExportExcel(dt, "03060002", false, fieldNameList);
                // FileMode.Create overwrites any existing file at excelExportFile.
                using (FileStream stream = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    stream.Write(excel, 0, excel.Length);
                    stream.Flush();
                    stream.Close();
                }
                //添加日志
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                // The URL uses the part of the path from "ExcelExport" on, with backslashes
                // changed to slashes: "D:\web\ExcelExport\a.xls" becomes webApiUrl +
                // "/ExcelExport/a.xls". The path must contain "ExcelExport"; otherwise IndexOf
                // returns -1 and Substring throws.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace(@"\", "/"));
            }
        }
        /// <summary>
        /// After trimming, this accepts a single identifier such as "C002001" or one
        /// alias-qualified name such as "a.C002001". It rejects brackets, spaces inside the name,
        /// function calls and names that start with a digit.
        /// </summary>
        private static bool IsColumnIdentifier(string key)
        {
            return key != null && Regex.IsMatch(key.Trim(), @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$");
        }
        /// <summary>
        /// Lists active persons from C002 whose ID is not in the B022 rows selected by the caller's
        /// where. That fragment is placed inside the NOT IN subquery, so it narrows which
        /// assignments exclude a person rather than filtering the persons themselves.
        /// </summary>
        public string GetAccreditFullPointPersonSelectTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext nhdbContext = new NHDbContext())
            {
                var tableColumns = ConvertModelHelper.GetModeColumns<AccreditFullPointPersonSelectResponseTableData>();
                //过滤ID列
                tableColumns = tableColumns.Replace(",ID", "");

                string cWhere = string.Format(" WHERE b.C003001=1 AND a.ID NOT IN (SELECT C002ID FROM B022 {0})", where);
                // Only when where contains exactly the text "and C002001=@C002001" is the same
                // condition also applied to the outer C002 alias a.
                if (where.IndexOf("and C002001=@C002001") > -1)
                {
                    cWhere += " and a.C002001=@C002001";
                }
                int totalCount = 0;
                var SqlQuery = string.Format(@"SELECT a.ID,{0} FROM dbo.C002 a 
                                                LEFT JOIN dbo.C003 b ON a.ID=b.C002ID
                                                LEFT JOIN dbo.C001 c ON b.C003015=c.C001001" + cWhere, tableColumns);
                SqlQuery = SqlQuery.Replace("dbo.", UnionNameDB);//替换联合数据库
                var list = SQLHelper<AccreditFullPointPersonSelectResponseTableData>.sqlQueryString(nhdbContext, SqlQuery, where, ref totalCount, parameters).ToList();
                AccreditFullPointPersonSelectResponseTableModel model = new AccreditFullPointPersonSelectResponseTableModel()
                {
                    pageIndex = pageIndex,
                    totalPage = totalCount / pageSize + (totalCount % pageSize > 0 ? 1 : 0),
                    totalRecords = totalCount,
                    data = list
                };
                return JsonHelper.JsonConvertString(model);
            }
        }
        /// <summary>
        /// Adds one B022 row per person ID in model.Ids for group model.B022001. Any exception
        /// rolls back the transaction and returns error 00000009 with the exception message.
        /// </summary>
        public string SaveAccreditFullPointPerson(AccreditFullPointPersonRequestSaveData model, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext dbcontext = new NHDbContext())
            {
                using (var scope = dbcontext.Database.BeginTransaction())
                {
                    try
                    {
                        //只允许数字ID
                        string ids = string.Join(",", Array.ConvertAll<string, int>(model.Ids.Split(','), int.Parse));
                        //先验证是否拥有未过期的同等权限组
                        string SqlQuery = string.Format(@"Select COUNT(0) FROM B023 WHERE C002ID IN({0}) and B023006=0 AND B023001=@B022001", ids);
                        // Counts B023 rows for these persons with B023006=0 and the same B023001
                        // group. Any match rejects the whole request before anything is written.
                        var listNumExpires = dbcontext.Database.SqlQuery<int>(SqlQuery, new SqlParameter("@B022001", model.B022001)).FirstOrDefault();
                        if (listNumExpires > 0)
                        {
                            return CommonService.ResponseErrorInfo("03060003");
                        }

                        //插入权限关系表
                        SqlQuery = string.Format(@"INSERT INTO B022(C002ID,B022001,B022002,B022003,B022005,Creator,CreateTime)
                                                  SELECT a.ID[C002ID],@B022001,@B022002,@B022003,0,@operators[Creator],GETDATE()[CreateTime] 
                                                  FROM dbo.C002(NOLOCK) a WHERE a.ID IN({0})", ids);
                        SqlQuery = SqlQuery.Replace("dbo.", UnionNameDB);
                        // Inserts one row for each ID that exists in C002, with B022005 set to 0
                        // and fixed validity strings "2020-01-01" and "2040-01-01". IDs that match
                        // no C002 row are skipped, and if none match, zero rows are affected and
                        // the error branch returns without Commit.
                        if (dbcontext.Database.ExecuteSqlCommand(SqlQuery, new List<SqlParameter> {
                            new SqlParameter("@B022001", model.B022001),
                            new SqlParameter("@B022002", "2020-01-01"),
                            new SqlParameter("@B022003", "2040-01-01"),
                            new SqlParameter("@operators",Operator)
                        }.ToArray()) <= 0)
                        {
                            LogHelper.Error("SaveAccreditFullPointPerson===》" + SqlQuery, null);
                            return CommonService.ResponseErrorInfo("00000009");
                        }
                        else
                        {
                            // The trigger runs for every parsed ID with operation "A" and receives
                            // the same context before Commit, so it runs while the transaction is
                            // still open.
                            int[] IdList = Array.ConvertAll<string, int>(model.Ids.Split(','), int.Parse);
                            foreach (var id in IdList)
                            {
                                PersonnelTriggerService.PersonelTrigger(dbcontext, "All", 0, id, "A", model.B022001, Operator);
                            }
                            scope.Commit();
                            //添加日志
                            OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                            return CommonService.ResponseSuccessInfo("00000003");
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
        /// CodeID is an int, so it is concatenated as a plain number. If no row matches,
        /// FirstOrDefault returns null and the JSON data is null.
        /// </summary>
        public string GetAccreditFullPointPersonByID(int CodeID)
        {
            using (NHDbContext dbcontext = new NHDbContext())
            {
                var tableColumns = ConvertModelHelper.GetModeColumns<AccreditFullPointPersonResponseByIdData>();
                //过滤ID列
                tableColumns = tableColumns.Replace(",ID", "");
                var SqlQuery = string.Format(@"SELECT a.ID,{0} FROM B022(NOLOCK) a 
                                                LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID=b.ID
                                                LEFT JOIN dbo.C003(NOLOCK) c ON b.ID=c.C002ID
                                                LEFT JOIN dbo.C001(NOLOCK) d ON c.C003015=d.C001001 WHERE a.ID=" + CodeID, tableColumns);
                SqlQuery = SqlQuery.Replace("dbo.", UnionNameDB);//替换联合数据库
                var row = dbcontext.Database.SqlQuery<AccreditFullPointPersonResponseByIdData>(SqlQuery).FirstOrDefault();
                AccreditFullPointPersonResponseByIdModel model = new AccreditFullPointPersonResponseByIdModel()
                {
                    data = row
                };
                return JsonHelper.JsonConvertString(model);
            }
        }
        public string ModifyAccreditFullPointPerson(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext nhdbContext = new NHDbContext())
            {
                // updateColumn and where are used as given; this statement is not passed through
                // UnionNameDB, so the target stays dbo.B022. There is no transaction, and success
                // means at least one row changed.
                string SqlQuery = "UPDATE dbo.B022 SET " + updateColumn + where;
                if (nhdbContext.Database.ExecuteSqlCommand(SqlQuery, parameters) > 0)
                {
                    //添加日志
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo("00000003");
                }
                else
                {
                    LogHelper.Error("ModifyAccreditFullPointPerson===》" + SqlQuery, null);
                    return CommonService.ResponseErrorInfo("00000010");
                }
            }
        }
        /// <summary>
        /// Switches B022005 for the given rows instead of deleting them, and calls the trigger for
        /// each affected person.
        /// </summary>
        public string DeleteAccreditFullPointPerson(string ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext dbcontext = new NHDbContext())
            {
                using (var scope = dbcontext.Database.BeginTransaction())
                {
                    try
                    {
                        if (string.IsNullOrEmpty(ids))
                        {
                            return CommonService.ResponseErrorInfo("00000007");
                        }
                        //只允许数字ID
                        ids = string.Join(",", Array.ConvertAll<string, int>(ids.Split(','), int.Parse));

                        //先判断有无过期的数据
                        var SqlQuery = string.Format(@"SELECT distinct B022005,B022001 FROM B022 WHERE ID IN({0})", ids);
                        // Selects the distinct (B022005, B022001) pairs. More than one pair means
                        // the rows differ in state or group, and the request is rejected. If no
                        // row matches, the list is empty and [0] below throws, which the catch
                        // turns into a rollback and error 00000009.
                        var B022005List = dbcontext.Database.SqlQuery<AccreditFullPointPersonRequestData>(SqlQuery).ToList();
                        if (B022005List.Count > 1)
                        {
                            return CommonService.ResponseErrorInfo("03060004");
                        }
                        // These defaults apply when the current B022005 is nonzero: the rows go
                        // back to 0 and the trigger gets "A". When it is 0, the rows become 2 and
                        // the trigger gets "D".
                        int B022005 = 0;
                        string PersonnelTriggerOperate = "A";
                        //页面要删除的都是一个权限组
                        if (B022005List[0].B022005 == 0)
                        {
                            B022005 = 2;
                            PersonnelTriggerOperate = "D";
                        }
                        else
                        {
                            //验证那些人的权限未过期的则直接删除的时候要求先到权限组里去逻辑删除
                            SqlQuery = string.Format(@"Select COUNT(0) FROM B023 WHERE C002ID IN (Select C002ID FROM B022 WHERE ID IN({0})) and B023006=0 AND B023001=" + B022005List[0].B022001, ids);
                            var listNumExpires = dbcontext.Database.SqlQuery<int>(SqlQuery).FirstOrDefault();
                            if (listNumExpires > 0)
                            {
                                return CommonService.ResponseErrorInfo("03060003");
                            }
                        }

                        // Reads the person and group of each selected row, so that each person's
                        // trigger receives its own group.
                        SqlQuery = string.Format(@"Select C002ID,B022001 FROM B022 WHERE ID IN({0})", ids);
                        var B022List = dbcontext.Database.SqlQuery<DeleteAccreditFullPointPersonRequestData>(SqlQuery).ToList();

                        foreach (var model in B022List)
                        {
                            //调用下发方法[人员表 0人员 ; model.C002ID id ;D删除 ; model.B022001 ,操作者]
                            PersonnelTriggerService.PersonelTrigger(dbcontext, "All", 0, model.C002ID, PersonnelTriggerOperate, model.B022001, Operator);
                        }
                        // Writes the chosen B022005 value to every selected row; Commit happens
                        // only if at least one row changed.
                        SqlQuery = string.Format(@"UPDATE B022 SET B022005={0} WHERE ID IN({1})", B022005, ids);
                        if (dbcontext.Database.ExecuteSqlCommand(SqlQuery) > 0)
                        {
                            scope.Commit();
                            //添加日志
                            OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                            return CommonService.ResponseSuccessInfo("00000003");
                        }
                        else
                        {
                            LogHelper.Error("DeleteAccreditFullPointPerson===》" + SqlQuery, null);
                            return CommonService.ResponseErrorInfo("00000013");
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
    }
}
