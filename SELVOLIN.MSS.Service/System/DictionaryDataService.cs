/*
 * Reads and changes rows of table A008, which form a tree: a row's A008010 holds the A008009 of
 * its parent, and AddDictionaryData sets each new row's A008009 to its own ID. Each public method
 * opens its own NHDbContext, builds SQL text for that table, and returns a JSON string, either a
 * serialized response model or a CommonService success or error response. Writes record an entry
 * through OperationLogService after the database change succeeds. Tree reads recurse through
 * ChildTreeData, one query per node, and the export writes an Excel file to disk and returns its
 * URL.
 */
using SELVOLIN.MSS;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.IService.System;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.System;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace SELVOLIN.MSS.Service.System
{
    public class DictionaryDataService : IDictionaryDataService
    {
        /// <summary>
        /// Returns every row with category A008001 and parent A008010 as JSON of
        /// DictionaryDataResponseModel; the selected columns come from GetModeColumns for the
        /// response item type.
        /// </summary>
        public string GetDictionaryData(int A008001, int A008010)
        {
            using (var db = new NHDbContext())
            {
                var fieldKeys = ConvertModelHelper.GetModeColumns<DictionaryDataResponseData>();
                var list = db.Database.SqlQuery<DictionaryDataResponseData>("select " + fieldKeys + " from A008 Where A008001=" + A008001 + " and A008010=" + A008010).ToList();
                var result = new DictionaryDataResponseModel
                {
                    data = list
                };
                return JsonHelper.JsonConvertString<DictionaryDataResponseModel>(result);
            }
        }

        public string ExportDictionaryDataTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (var db = new NHDbContext())
            {
                var fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                var fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                var keys = fieldKeys.Split(',');
                var columnNames = fieldNames.Split(',');
                // Keys and headers are paired by position, so "A008002,A008003" with "Code,Name"
                // passes, while two keys with one header returns error 00000005.
                if (keys.Count() != columnNames.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }

                var columns = "";
                for (int i = 0; i < keys.Count(); i++)
                {
                    // Each pair is bracket-quoted, so the example above builds "[A008002] as
                    // [Code],[A008003] as [Name]," and the trailing comma is trimmed on the next
                    // line.
                    columns += QuoteIdentifier(keys[i]) + " as " + QuoteIdentifier(columnNames[i]) + ",";
                }
                var sql = "SELECT " + columns.TrimEnd(',') + " FROM dbo.A008(NOLOCK) " + where;
                // An empty result returns an error before any file is created.
                DataTable dtTable = SQLHelper.sqlQueryString(db.Database, sql, parameters);
                //导出excel  
                if (dtTable == null || dtTable.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }
                var excelBytes = ExcelExportHelper.ExportExcel(dtTable, "00000008", false, columnNames);
                // FileMode.Create replaces any file already at that path.
                using (var fs = new global::System.IO.FileStream(excelExportFile, global::System.IO.FileMode.Create, global::System.IO.FileAccess.Write))
                {
                    fs.Write(excelBytes, 0, excelBytes.Length);
                    fs.Flush();
                    fs.Close();
                }
                //添加操作日志
                OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty, string.Empty, interfacePath, OperatorIP);
                // The URL keeps the path from "ExcelExport" on with backslashes turned to slashes,
                // so C:\app\ExcelExport\a.xlsx becomes webApiUrl followed by
                // "/ExcelExport/a.xlsx"; a path without "ExcelExport" makes Substring throw.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace("\\", "/"));
            }
        }

        /// <summary>
        /// Wraps a name in square brackets after trimming spaces and doubling any ']', so " a]b "
        /// becomes "[a]]b]" and the name cannot end the brackets early.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + name.Trim().Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Inserts one A008 row inside a transaction and returns its new ID. insertColumn follows
        /// "INSERT INTO dbo.A008 " directly, so it must supply the column list and VALUES clause,
        /// using names found in parameters.
        /// </summary>
        public string AddDictionaryData(string insertColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                using (DbContextTransaction transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        // scope_identity() runs in the same batch, so it returns the ID created by
                        // this insert.
                        var sql = "INSERT INTO dbo.A008 " + insertColumn + "; SELECT CAST(scope_identity() AS INT);";
                        var newId = db.Database.SqlQuery<int>(sql, parameters).FirstOrDefault();
                        // This return leaves the transaction uncommitted, and disposing it rolls
                        // the insert back.
                        if (newId < 1)
                        { 
                            LogHelper.Error("AddDictionaryData===》" + sql, null);
                            return CommonService.ResponseErrorInfo("00000009");
                        }
                        // Setting A008009 to the row's own ID gives child rows a value to point to
                        // through A008010, which the tree and delete methods follow.
                        sql= "Update A008 Set A008009=" + newId + " where ID=" + newId;
                        db.Database.ExecuteSqlCommand(sql);
                        //添加操作日志
                        OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty, string.Empty, interfacePath, OperatorIP);
                        // Commit comes last, so an exception from the update or the log call
                        // reaches the catch and the insert is undone.
                        transaction.Commit();
                        return CommonService.ResponseSuccessInfo(newId.ToString());
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the row with the given ID; when none exists the model's data is null.
        /// </summary>
        public string GetDictionaryDataByID(int Id)
        {
            using (var db = new NHDbContext())
            {
                var fieldKeys = ConvertModelHelper.GetModeColumns<DictionaryDataResponseByIdData>();
                var dictionaryData = db.Database.SqlQuery<DictionaryDataResponseByIdData>("select " + fieldKeys + " from A008 Where ID=" + Id).FirstOrDefault();
                var result = new DictionaryDataResponseByIdModel
                {
                    data = dictionaryData
                };
                return JsonHelper.JsonConvertString<DictionaryDataResponseByIdModel>(result);
            }
        }

        public string ModifyDictionaryData(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                var sql = "UPDATE dbo.A008 SET " + updateColumn + where;
                var rows = db.Database.ExecuteSqlCommand(sql, parameters);
                if (rows <= 0)
                {
                    LogHelper.Error("ModifyDictionaryData===》" + sql, null);
                    return CommonService.ResponseErrorInfo("00000010");
                }
                //添加操作日志
                OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty, string.Empty, interfacePath, OperatorIP);
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }

        /// <summary>
        /// Deletes the comma-separated IDs only after every one passes its checks; the first failed
        /// check rejects the whole request and nothing is deleted.
        /// </summary>
        public string DeleteDictionaryData(string Ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                if (string.IsNullOrEmpty(Ids))
                {
                    return CommonService.ResponseErrorInfo("00000007");
                }
                int[] idList;
                try
                {
                    // int.Parse throws on text such as "1,,2" or "a", and the catch turns that
                    // into error 00000012.
                    idList = Array.ConvertAll<string, int>(Ids.Split(','), delegate(string s) { return int.Parse(s); });

                    foreach (var id in idList)
                    {
                        // An ID with no row gets 0 from FirstOrDefault here, so rows whose A008010
                        // is 0 are then treated as its children.
                        int A008009 = db.A008.Where(i => i.ID == id).Select(i => i.A008009).FirstOrDefault();
                        int[] childIds = db.A008.Where(i => i.A008010 == A008009).Select(i => i.ID).ToArray();
                        // A row may be removed only if all its direct children are in the same
                        // request: deleting 5 when 7 is its child fails with Ids "5" but passes
                        // with "5,7".
                        if (childIds.Count() > 0 && childIds.Except(idList).ToArray().Count() > 0)
                        {
                            return CommonService.ResponseErrorInfo("00000011");
                        }
                        // For an ID with no row, model is null and reading A008011 throws, which
                        // the catch reports as 00000012; a row whose A008011 is 1 blocks the
                        // delete.
                        var model = db.A008.SingleOrDefault(t => t.ID == id);
                        if (model.A008011 == 1)
                        {
                            return CommonService.ResponseErrorInfo("00000035");
                        }
                    }
                }
                catch (Exception ex)
                {
                    return CommonService.ResponseErrorInfo("00000012：" + ex.Message);
                }
                // idList holds parsed integers, so the IN list contains only numbers.
                var sql = string.Format("DELETE FROM dbo.A008 WHERE ID IN({0})", string.Join(",", idList));
                var rows = db.Database.ExecuteSqlCommand(sql);
                // An error is returned only when no row at all was deleted.
                if (rows <= 0)
                {
                    LogHelper.Error("DeleteDictionaryData===》" + sql, null);
                    return CommonService.ResponseErrorInfo("00000013");
                }

                //添加操作日志
                OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty, string.Empty, interfacePath, OperatorIP);
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }

        /// <summary>
        /// Builds the JSON tree for category A008001, starting at rows whose A008010 equals the
        /// given parent (0 by default); siblings are ordered by A008004 and label copies A008003.
        /// </summary>
        public string GetDictionaryDataTree(int A008001, int A008010 = 0, bool showCode = false)
        {
            using (var db = new NHDbContext())
            {
                List<DictionaryDataTreeResponseData> list = new List<DictionaryDataTreeResponseData>();
                var fieldKeys = ConvertModelHelper.GetModeColumns<DictionaryDataTreeResponseItem>();
                var DictionaryData = db.Database.SqlQuery<DictionaryDataTreeResponseItem>("select " + fieldKeys + " from A008 Where A008010=" + A008010 + " and A008001=" + A008001 + " order by A008004").ToList();

                foreach (var item in DictionaryData)
                {
                    DictionaryDataTreeResponseData dataItem = new DictionaryDataTreeResponseData();
                    dataItem.ID = item.ID;
                    dataItem.A008002 = item.A008002;
                    dataItem.label = item.A008003;
                    dataItem.A008003 = item.A008003;
                    dataItem.A008003_EN = item.A008003_EN;
                    dataItem.A008003_ZH_TW = item.A008003_ZH_TW;
                    dataItem.A008009 = item.A008009;
                    dataItem.A008010 = item.A008010;
                    // Children are rows whose A008010 equals this row's A008009; recursion stops
                    // at a level with no rows, so the links must not form a cycle.
                    dataItem.children = ChildTreeData(A008001, dataItem.A008009, showCode);
                    list.Add(dataItem);
                }
                var result = new DictionaryDataTreeResponseModel
                {
                    data = list
                };
                return JsonHelper.JsonConvertString<DictionaryDataTreeResponseModel>(result);
            }
        }

        /// <summary>
        /// Returns the subtree under parent key A008009 within category A008001, built like the top
        /// level; each call opens its own context, so one context per level stays open while
        /// recursing.
        /// </summary>
        private List<DictionaryDataTreeResponseData> ChildTreeData(int A008001, int A008009, bool showCode)
        {
            using (var db = new NHDbContext())
            {
                List<DictionaryDataTreeResponseData> list = new List<DictionaryDataTreeResponseData>();
                var fieldKeys = ConvertModelHelper.GetModeColumns<DictionaryDataTreeResponseItem>();
                var DictionaryData = db.Database.SqlQuery<DictionaryDataTreeResponseItem>("select " + fieldKeys + " from A008 Where A008010=" + A008009 + " and A008001=" + A008001 + " order by A008004").ToList();

                foreach (var item in DictionaryData)
                {
                    DictionaryDataTreeResponseData dataItem = new DictionaryDataTreeResponseData();
                    dataItem.ID = item.ID;
                    dataItem.A008002 = item.A008002;
                    dataItem.label = item.A008003;
                    dataItem.A008003 = item.A008003;
                    dataItem.A008003_EN = item.A008003_EN;
                    dataItem.A008003_ZH_TW = item.A008003_ZH_TW;
                    dataItem.A008009 = item.A008009;
                    dataItem.A008010 = item.A008010;
                    dataItem.children = ChildTreeData(A008001, dataItem.A008009,showCode);
                    list.Add(dataItem);
                }
                return list;
            }
        }
    }
}
