/*
 * Serves the person-restriction records in table B023. Three paged queries, a lookup by ID and an
 * Excel export build raw SQL over B023, C002, C003, C001 and B016, while save, modify and delete
 * write to B023. Every method returns a JSON string, built by JsonHelper or by CommonService's
 * success and error helpers. Most query texts have each "dbo." replaced by the UnionNameDB prefix
 * before they run. Save and delete do their B023 write, the follow-up B022 resets and the
 * PersonelTrigger calls in one transaction, commit only at the end, and roll back on any
 * exception. The operation log is written only after the work succeeds.
 */
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.IService.Device;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Model.Personnel;
using SELVOLIN.MSS.Service.Personnel;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Service.System;
using System.IO;

namespace SELVOLIN.MSS.Service.Device
{
    /// <summary>
    /// Each public method opens its own NHDbContext and disposes it before returning, so calls
    /// share no database state; the only per-instance state is UnionNameDB.
    /// </summary>
    public class AccreditPersonRestrictionService : IAccreditPersonRestrictionService
    {
        /// <summary>
        /// Read from BaseGlobals when the instance is created. It replaces the whole text "dbo.",
        /// dot included, so the value must carry its own trailing separator for "prefix" + "C002"
        /// to form a valid name.
        /// </summary>
        string UnionNameDB = BaseGlobals.UnionNameDB;

        /// <summary>
        /// Trims the name, doubles every closing bracket and wraps the result in square brackets,
        /// so " a]b " becomes "[a]]b]".
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + name.Trim().Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Quotes each dot-separated part on its own, so "a.ID" becomes "[a].[ID]" and stays an
        /// alias-plus-column reference rather than one bracketed name.
        /// </summary>
        private static string QuoteColumn(string column)
        {
            return string.Join(".", column.Split('.').Select(QuoteName));
        }
        /// <summary>
        /// 获取权限人员限制列表（按人员查看管控点）
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public string GetAccreditPersonRestrictionTable(string where, SqlParameter[] parameters, int pageIndex,
            int pageSize)
        {
            using (var db = new NHDbContext())
            {
                string modeColumns = ConvertModelHelper.GetModeColumns<AccreditPersonRestrictionResponseTableData>();
                // a.ID is selected explicitly in the query below, so removing ",ID" from the
                // generated list keeps the column from appearing twice.
                modeColumns = modeColumns.Replace(",ID", "");
                int TotalCount = 0;
                // where is appended verbatim right after the last join, so the caller must start
                // it with whitespace and its own WHERE keyword and bind its values through
                // parameters.
                string selectStr =
                    string.Format(@"SELECT a.ID,{0} FROM B023(NOLOCK) a 
                                                LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID=b.ID
                                                LEFT JOIN dbo.C003(NOLOCK) c ON b.ID=c.C002ID
                                                LEFT JOIN dbo.C001(NOLOCK) d ON c.C003015=d.C001001
                                                LEFT JOIN B016(NOLOCK) e ON a.B016ID=e.ID" + where, modeColumns);
                selectStr = selectStr.Replace("dbo.", UnionNameDB);
                // SQLHelper also receives where on its own and reports the unpaged row count
                // through TotalCount by ref.
                var list = SQLHelper<AccreditPersonRestrictionResponseTableData>.sqlQueryString(db, selectStr, where, ref TotalCount,
                    parameters).ToList();
                var model = new AccreditPersonRestrictionResponseTableModel();
                model.pageIndex = pageIndex;
                // Ceiling division: 45 rows with pageSize 20 gives 2 + 1 = 3 pages; a pageSize of
                // 0 throws DivideByZeroException.
                model.totalPage = TotalCount / pageSize + (TotalCount % pageSize > 0 ? 1 : 0);
                model.totalRecords = TotalCount;
                model.data = list;
                return JsonHelper.JsonConvertString<AccreditPersonRestrictionResponseTableModel>(model);
            }
        }

        /// <summary>
        /// 获取权限人员限制列表（按人员查看管控点）导出
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="excelExportFile"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <param name="webApiUrl"></param>
        /// <returns></returns>
        public string ExportAccreditPersonRestrictionTable(string where, SqlParameter[] parameters,string excelExportFile,string Operator,string OperatorIP,string interfacePath,string webApiUrl)
        {
            using (var db = new NHDbContext())
            {
                // FirstOrDefault yields null when the parameter is absent, and .Value then throws,
                // so callers must always pass both @fieldKeys and @fieldNames.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                if (string.IsNullOrEmpty(fieldKeys)|| string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }

                string[] keyArr = fieldKeys.Split(',');
                string[] nameArr = fieldNames.Split(',');
                // Keys and display names are paired by position, so their counts must match:
                // "a.ID,b.C002001" with only "Id" fails here.
                if (keyArr.Count() != nameArr.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }
                string selectCol = "";
                for (int i = 0; i < keyArr.Count(); i++)
                {
                    // Each pair becomes "[a].[ID] as [Id],"; the trailing comma is trimmed when
                    // the list is formatted into the query.
                    selectCol = selectCol + QuoteColumn(keyArr[i]) + " as " + QuoteName(nameArr[i])+",";
                }
                string sqlselect = string.Format(@"SELECT {0} FROM B023(NOLOCK) a 
                                                LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID=b.ID
                                                LEFT JOIN dbo.C003(NOLOCK) c ON b.ID=c.C002ID
                                                LEFT JOIN dbo.C001(NOLOCK) d ON c.C003015=d.C001001
                                                LEFT JOIN B016(NOLOCK) e ON a.B016ID=e.ID" + where, selectCol.TrimEnd(','));
                sqlselect = sqlselect.Replace("dbo.", UnionNameDB);
                // The same parameters array, including @fieldKeys and @fieldNames, is passed on to
                // the query.
                var dt = SQLHelper.sqlQueryString(db.Database, sqlselect,parameters);
                // With no rows, no file is written and error 00000006 is returned.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }
                // nameArr supplies the sheet's column headers. The whole workbook comes back as
                // one byte array, and FileMode.Create overwrites any existing file at
                // excelExportFile.
                var buff = ExcelExportHelper.ExportExcel(dt, "03070002",false, nameArr);
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(buff, 0, buff.Length);
                    fs.Flush();
                    fs.Close();
                }
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                // The link is webApiUrl plus the path from the first "ExcelExport" onward, with
                // backslashes turned into slashes: D:\site\ExcelExport\x.xlsx becomes
                // url/ExcelExport/x.xlsx. If the path lacks "ExcelExport", IndexOf returns -1 and
                // Substring throws.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace(@"\", "/"));
            }
        }
        /// <summary>
        /// 获取权限人员限制列表（按管控点查看人员）
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public string GetAccreditPersonRestrictionPersonTable(string where, SqlParameter[] parameters, int pageIndex,
            int pageSize)
        {
            using (var db = new NHDbContext())
            {
                string modeColumns = ConvertModelHelper.GetModeColumns<AccreditPersonRestrictionPersonResponseTableData>();
                modeColumns = modeColumns.Replace(",ID", "");
                where += " AND b.C003001=1";
                int TotalCount = 0;
                string selectStr =
                    string.Format(@"SELECT a.ID,{0} FROM dbo.C002 a 
                                                LEFT JOIN dbo.C003 b ON a.ID=b.C002ID
                                                LEFT JOIN dbo.C001 c ON b.C003015=c.C001001" + where, modeColumns);
                selectStr = selectStr.Replace("dbo.", UnionNameDB);
                var list = SQLHelper<AccreditPersonRestrictionPersonResponseTableData>.sqlQueryString(db, selectStr, where, ref TotalCount,
                    parameters).ToList();
                // B023009 and B023010 are overwritten on every row with fixed date strings, so
                // whatever the query returned for them is never sent.
                foreach(var item in list)
                {
                    item.B023009 = "2020-01-01 00:00:00";
                    item.B023010 = "2040-01-01 00:00:00";
                }
                var model = new AccreditPersonRestrictionPersonResponseTableModel();
                model.pageIndex = pageIndex;
                model.totalPage = TotalCount / pageSize + (TotalCount % pageSize > 0 ? 1 : 0);
                model.totalRecords = TotalCount;
                model.data = list;
                return JsonHelper.JsonConvertString<AccreditPersonRestrictionPersonResponseTableModel>(model);
            }
        }


        /// <summary>
        /// 获取权限人员限制列表（按管控点查看管控点）
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public string GetAccreditPersonRestrictionPointTable(string where, SqlParameter[] parameters, int pageIndex,
            int pageSize)
        {
            using (var db = new NHDbContext())
            {
                string modeColumns = ConvertModelHelper.GetModeColumns<AccreditPersonRestrictionPointResponseTableData>();
                // DeviceCount is not read from B016; the select emits a literal 0 under that name.
                modeColumns = modeColumns.Replace(",DeviceCount", ",0 as DeviceCount");
                string selectStr =
                    string.Format(@"SELECT {0} FROM dbo.B016" + where, modeColumns);
                int TotalCount = 0;
                var list = SQLHelper<AccreditPersonRestrictionPointResponseTableData>.sqlQueryString(db, selectStr, where, ref TotalCount,
                    parameters).ToList();
                var model = new AccreditPersonRestrictionPointResponseTableModel();
                model.pageIndex = pageIndex;
                model.totalPage = TotalCount / pageSize + (TotalCount % pageSize > 0 ? 1 : 0);
                model.totalRecords = TotalCount;
                model.data = list;
                return JsonHelper.JsonConvertString<AccreditPersonRestrictionPointResponseTableModel>(model);
            }
        }

        /// <summary>
        /// 保存权限人员限制数据（增加限制）
        /// </summary>
        /// <param name="model"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string SaveAccreditPersonRestriction(AccreditPersonRestrictionRequestSaveData model,string Operator, string OperatorIP, string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                using (var trans = db.Database.BeginTransaction())
                {
                    try
                    {
                        // Parsing each entry with int.Parse and re-joining turns the comma lists
                        // into plain integers before they are formatted into IN(...). An empty or
                        // non-numeric entry, such as one left by a trailing comma, throws
                        // FormatException, which the catch below turns into a rollback.
                        string safeIds = string.Join(",", Array.ConvertAll(model.ids.Split(','), int.Parse));
                        string safeIds1 = string.Join(",", Array.ConvertAll(model.ids1.Split(','), int.Parse));
                        // The CTE pairs every chosen person (ids, C002) with every chosen point
                        // (ids1, B016) whose B016003 equals B023001, skipping pairs already in
                        // B023 for that B023001. For example, 2 persons × 3 points with one
                        // existing pair inserts 5 rows, each with B002ID and B023006 set to 0 and
                        // fixed validity dates.
                        string CommandStr = string.Format(@";WITH T
                                                    AS
                                                    (
                                                        SELECT b.ID[B016ID],a.ID[C002ID]
                                                        FROM dbo.C002 a,B016 b 
                                                        WHERE  b.B016003=@B023001 AND a.ID IN({0}) AND b.ID IN({1}) 
                                                        AND NOT EXISTS (SELECT * FROM B023 WHERE B016ID=b.ID AND C002ID=a.ID AND B023001=@B023001)
                                                    )
                                                    INSERT INTO B023(B016ID,B002ID,C002ID,B023001,B023002,B023003,B023005,B023006,Creator,CreateTime)
                                                    SELECT B016ID,0,C002ID,@B023001,@B023002,@B023003,@B023005,0,@operators,GETDATE() FROM T", safeIds, safeIds1,model.B023001);
                        CommandStr = CommandStr.Replace("dbo.", UnionNameDB);
                        // Zero inserted rows, including the case where every pair already exists,
                        // counts as failure: the SQL is logged and 03070003 is returned without a
                        // commit.
                        if (db.Database.ExecuteSqlCommand(CommandStr, new List<SqlParameter>
                              {
                    new SqlParameter("@B023001", model.B023001),
                    new SqlParameter("@B023002", "2020-01-01"),
                    new SqlParameter("@B023003", "2040-01-01"),
                    new SqlParameter("@B023005", model.B023005),
                    new SqlParameter("@operators", Operator)
                }.ToArray()) <= 0)
                        {
                            LogHelper.Error("SaveAccreditPersonRestriction===》" + CommandStr);
                            return CommonService.ResponseErrorInfo("03070003");
                        }
                        //修改人员信息状态为待同步
                        int[] ArrC002 = Array.ConvertAll(model.ids.Split(','), int.Parse);
                        // Runs for every listed person, including those whose pairs all existed
                        // before this call.
                        for (int i = 0; i < ArrC002.Length; i++)
                        {
                            int C002ID = ArrC002[i];
                            //待下线设置允许采集
                            var ResetB022 = db.B022.Where(x => x.C002ID == C002ID && x.B022001 == model.B023001).FirstOrDefault();
                            // Only the first B022 row matching the person and B023001 has B022005
                            // set to 2.
                            if (ResetB022 != null)
                            {
                                db.Database.ExecuteSqlCommand("UPDATE B022 SET B022005=2 WHERE ID=@ID", new SqlParameter("@ID",ResetB022.ID));
                            }
                            // The trigger is given this same context and runs before the commit,
                            // once per person with action "A".
                            PersonnelTriggerService.PersonelTrigger(db, "Limit", 0, C002ID, "A", model.B023001, Operator);
                        }
                        // The operation log is written only after the commit.
                        trans.Commit();
                        OperationLogService.AddOperationLog(Operator,0,"","","", interfacePath, OperatorIP);
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including parse errors, rolls back the transaction and is
                        // returned as 00000009 followed by the exception's message.
                        trans.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 根据主键(用户权限主键),获取详情
        /// </summary>
        /// <param name="CodeID"></param>
        /// <returns></returns>
        public string GetAccreditPersonRestrictionByID(int CodeID)
        {
            using (var db = new NHDbContext())
            {
                string modeColumns = ConvertModelHelper.GetModeColumns<AccreditPersonRestrictionResponseByIdData>();
                modeColumns = modeColumns.Replace(",ID", "");
                var selectStr = string.Format(@"SELECT a.ID,{0} FROM B023(NOLOCK) a 
                                                LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID=b.ID
                                                LEFT JOIN dbo.C003(NOLOCK) c ON b.ID=c.C002ID
                                                LEFT JOIN dbo.C001(NOLOCK) d ON c.C003015=d.C001001 
                                                LEFT JOIN B016(NOLOCK) e ON a.B016ID=e.ID WHERE a.ID=" + CodeID, modeColumns);
                selectStr = selectStr.Replace("dbo.", UnionNameDB);
                var model = db.Database.SqlQuery<AccreditPersonRestrictionResponseByIdData>(selectStr).FirstOrDefault();
                return JsonHelper.JsonConvertString<AccreditPersonRestrictionResponseByIdModel>(new AccreditPersonRestrictionResponseByIdModel { data = model });
            }
        }

        /// <summary>
        /// 修改权限人员限制
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ModifyAccreditPersonRestriction(string updateColumn,string where,SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                // updateColumn and where are appended verbatim, so the caller supplies the SET
                // list and a WHERE clause that starts with whitespace; this statement gets no
                // "dbo." replacement. At least one changed row counts as success.
                var sqlUpdate = @"UPDATE dbo.B023 SET " + updateColumn + where;
                if (db.Database.ExecuteSqlCommand(sqlUpdate, parameters) > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo("00000003");
                }
                else
                {
                    LogHelper.Error("ModifyAccreditPersonRestriction===》" + sqlUpdate);
                    return CommonService.ResponseErrorInfo("00000010");
                }
            }
        }

        /// <summary>
        /// 删除权限人员限制
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string DeleteAccreditPersonRestriction(string ids, string Operator, string OperatorIP,string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                using (var trans = db.Database.BeginTransaction())
                {
                    try
                    {
                        // A null or empty ids returns 00000007 before any SQL runs.
                        if (string.IsNullOrEmpty(ids))
                        {
                            return CommonService.ResponseErrorInfo("00000007");
                        }
                        ids = string.Join(",", Array.ConvertAll(ids.Split(','), int.Parse));
                        //不可以删除下级权限的人员限制
                        string sqlSelect = string.Format(@"SELECT distinct B023006 FROM B023 WHERE ID IN({0})", ids);
                        // All selected rows must share one B023006 value, or 03060004 is returned.
                        // If no ID matches, the list is empty and B023006List[0] throws, which
                        // ends in a rollback.
                        List<int> B023006List = db.Database.SqlQuery<int>(sqlSelect).ToList();
                        if (B023006List.Count > 1)
                        {
                            return CommonService.ResponseErrorInfo("03060004");
                        }
                        int B023006 = 0;
                        string Action = "A";
                        // A current value of 0 becomes 2 with trigger action "D"; any other single
                        // value, such as 1, goes back to 0 with action "A".
                        if (B023006List[0] == 0)//当前机构 
                        {
                            B023006 = 2;//删除
                            Action = "D";
                        }
                        var sqlUpdate = string.Format(@"UPDATE B023 SET B023006={0} WHERE ID IN({1})", B023006, ids);
                        if (db.Database.ExecuteSqlCommand(sqlUpdate) > 0)
                        {
                            // The rows are read back after the update, so InfoList holds the
                            // person and B023001 of each ID just changed.
                            sqlSelect = string.Format(@"Select C002ID,B023001[B023001] FROM B023 WHERE ID IN({0})", ids);
                            var InfoList = db.Database.SqlQuery<DeleteAccreditPersonRestrictionRequestData>(sqlSelect).ToList();
                            foreach(var model in InfoList)
                            {
                                //修改人员信息状态为待同步
                                var ResetB022 = db.B022.Where(x => x.C002ID == model.C002ID && x.B022001 == model.B023001).FirstOrDefault();
                                //如果是增加权限 则要判断是否有强制删除的状态还原
                                if (Action == "A")
                                {
                                    // Only on restore ("A") is the matching B022 row reset to 2,
                                    // as in save; on "D" B022 is left as it is.
                                    if (ResetB022 != null)
                                    {
                                        db.Database.ExecuteSqlCommand("UPDATE B022 SET B022005=2 WHERE ID=@ID", new SqlParameter("@ID", ResetB022.ID));
                                    }
                                }
                                // Runs once per changed B023 row, on this context and before the
                                // commit, with the action chosen above.
                                PersonnelTriggerService.PersonelTrigger(db, "Limit", 0, model.C002ID, Action, model.B023001, Operator);
                            }
                            trans.Commit();
                            OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                            return CommonService.ResponseSuccessInfo("00000003");
                        }
                        else
                        {
                            // If the update changed no rows, the statement is logged and 00000013
                            // is returned without a commit.
                            LogHelper.Error("DeleteAccreditPersonRestriction===》" + sqlUpdate);
                            return CommonService.ResponseErrorInfo("00000013");
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any exception rolls back the update and any B022 resets made before it.
                        trans.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }
    }
}
