/*
 * Reads the menu table A001 for a paged list, a tree and an Excel export. A row's parent is the
 * row whose A001008 equals its A001002, with 0 marking a top-level row; the list joins each row to
 * its parent to show the parent's name, and the tree follows the same link downward. Each method
 * opens its own NHDbContext, builds SQL text and returns a JSON string, and only the export writes
 * an operation log.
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
using System.Data.SqlClient;
using System.Linq;

namespace SELVOLIN.MSS.Service.System
{
    public class MenuFunctionService : IMenuFunctionService
    {
        /// <summary>
        /// Returns one page of A001 rows with their parent's name and page counts. where must begin
        /// with "where", and pageSize must not be 0 because the total is divided by it.
        /// </summary>
        public string GetMenuFunction(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (var db = new NHDbContext())
            {
                string withAs = "";
                string countsql = "";
                string sql = "";
                where = where.Replace("and A001001", "and a.A001001");
                // T lists A001 rows so each row can be joined to its parent by matching A001002 to
                // the parent's A001008.
                withAs = ";WITH T AS\r\n                             (\r\n                                 SELECT a.A001001,a.A001008,a.A001001_EN,a.A001001_ZH_TW FROM dbo.A001(NOLOCK) a\r\n                             ) ";
                // With no filter the count reads T alone, which counts all A001 rows; otherwise it
                // counts the same join the data query uses, so where can refer to either alias.
                if (where == "where 1=1")
                {
                    countsql = "SELECT COUNT(0)[total] FROM T";
                }
                else
                {
                    countsql = @"SELECT COUNT(0)[total] FROM dbo.A001(NOLOCK) a
                                            LEFT JOIN T b ON a.A001002 = b.A001008 " + where;
                }
                // An A001002 of 0 marks a top-level row and shows a fixed label; for other rows
                // the name comes from b and is null when no parent matches.
                sql = @"SELECT
		                              a.ID,
                                      a.A001001,
                                      a.A001001_EN,
                                      a.A001001_ZH_TW,
	                                  a.A001002,
                                      (CASE WHEN a.A001002=0 THEN '父級' ELSE b.A001001 END)[A001002Text],    
	                                  a.A001003,
	                                  a.A001004,
	                                  a.A001005,
	                                  a.A001006,
	                                  a.A001007,
	                                  a.A001008,
	                                  a.A001009
                                  FROM dbo.A001(NOLOCK) a
                                  LEFT JOIN T b ON a.A001002 = b.A001008 ";
                var intTotal = 0;
                // The helper sets intTotal through ref from the count query.
                var list = SQLHelper<MenuFunctionResponseTableData>.sqlQueryString(db, withAs, where, ref intTotal, parameters, true, countsql, sql, false, "").ToList();
                var result = new MenuFunctionResponseTableModel
                {
                    pageIndex = pageIndex,
                    totalPage = (intTotal / pageSize) + ((intTotal % pageSize) > 0 ? 1 : 0),
                    totalRecords = intTotal,
                    data = list
                };
                return JsonHelper.JsonConvertString<MenuFunctionResponseTableModel>(result);
            }
        }

        /// <summary>
        /// Builds the menu tree from rows whose A001002 equals the given value (0 by default), with
        /// siblings ordered by A001009.
        /// </summary>
        public string GetMenuFunctionTree(int A001002 = 0)
        {
            using (var db = new NHDbContext())
            {
                List<MenuFunctionDataTreeResponseData> list = new List<MenuFunctionDataTreeResponseData>();
                var fieldKeys = ConvertModelHelper.GetModeColumns<MenuFunctionDataTreeResponseItem>();
                // The model's label is filled from A001001; the rewrite matches only when "label"
                // is followed by a comma in the generated column list.
                fieldKeys = fieldKeys.Replace("label,", "A001001 as label,");
                var MenuData = db.Database.SqlQuery<MenuFunctionDataTreeResponseItem>("select " + fieldKeys + " from A001 Where A001002=" + A001002 + " order by A001009").ToList();

                foreach (var item in MenuData)
                {
                    MenuFunctionDataTreeResponseData dataItem = new MenuFunctionDataTreeResponseData();
                    dataItem.ID = item.ID;
                    dataItem.label =  item.label;
                    dataItem.A001001_EN = item.A001001_EN;
                    dataItem.A001001_ZH_TW = item.A001001_ZH_TW;
                    dataItem.A001002 = item.A001002;
                    dataItem.A001008 = item.A001008;
                    // Children are rows whose A001002 equals this row's A001008; recursion ends at
                    // a level with no rows, so the links must not form a cycle.
                    dataItem.children = ChildTreeData(dataItem.A001008);
                    list.Add(dataItem);
                }
                var result = new MenuFunctionDataTreeResponseModel
                {
                    data = list
                };
                return JsonHelper.JsonConvertString<MenuFunctionDataTreeResponseModel>(result);
            }
        }

        /// <summary>
        /// Returns the subtree under key A001008 with the same shape as the top level, using one
        /// query and one open context per level.
        /// </summary>
        private List<MenuFunctionDataTreeResponseData> ChildTreeData(int A001008)
        {
            using (var db = new NHDbContext())
            {
                List<MenuFunctionDataTreeResponseData> list = new List<MenuFunctionDataTreeResponseData>();
                var fieldKeys = ConvertModelHelper.GetModeColumns<MenuFunctionDataTreeResponseItem>();
                fieldKeys = fieldKeys.Replace("label,", "A001001 as label,");
                var MenuData = db.Database.SqlQuery<MenuFunctionDataTreeResponseItem>("select " + fieldKeys + " from A001 Where A001002=" + A001008 + " order by A001009").ToList();
                foreach (var item in MenuData)
                {
                    MenuFunctionDataTreeResponseData dataItem = new MenuFunctionDataTreeResponseData();
                    dataItem.ID = item.ID;
                    dataItem.label =  item.label;
                    dataItem.A001001_EN = item.A001001_EN;
                    dataItem.A001001_ZH_TW = item.A001001_ZH_TW;
                    dataItem.A001002 = item.A001002;
                    dataItem.A001008 = item.A001008;
                    dataItem.children = ChildTreeData(dataItem.A001008);
                    list.Add(dataItem);
                }
                return list;
            }
        }

        /// <summary>
        /// Brackets a name after trimming spaces and doubling any ']', so "x]" becomes "[x]]]".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + name.Trim().Replace("]", "]]") + "]";
        }

        public string ExportMenuFunctionTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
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
                if (keys.Count() != columnNames.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }

                var columns = "";
                for (int i = 0; i < keys.Count(); i++)
                {
                    columns += QuoteIdentifier(keys[i]) + " as " + QuoteIdentifier(columnNames[i]) + ",";
                }
                // Each key is selected under its header as alias, so two pairs build "select [k1]
                // as [h1],[k2] as [h2] from A001 " followed by where.
                var sql = "select " + columns.TrimEnd(',') + " from A001 " + where;
                DataTable dtTable = SQLHelper.sqlQueryString(db.Database, sql, parameters);
                //导出excel  
                if (dtTable == null || dtTable.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }
                var excelBytes = ExcelExportHelper.ExportExcel(dtTable, "01060001", false, columnNames);
                using (var fs = new global::System.IO.FileStream(excelExportFile, global::System.IO.FileMode.Create, global::System.IO.FileAccess.Write))
                {
                    fs.Write(excelBytes, 0, excelBytes.Length);
                    fs.Flush();
                    fs.Close();
                }
                //添加操作日志
                OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty, string.Empty, interfacePath, OperatorIP);
                // excelExportFile must contain "ExcelExport"; otherwise IndexOf returns -1 and
                // Substring throws.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace("\\", "/"));
            }
        }
    }
}
