/*
 * Serves card records from C005, joined with C002, C003 and C001, either as one page of JSON rows
 * or as an Excel file. Both methods append a caller-supplied where clause and its parameters to
 * the same join. The paged query goes through the generic SQLHelper, which also reports the total
 * row count. The export builds its column list from caller-given field keys and header names,
 * writes the workbook to disk, logs the operation and returns a download URL. Each call opens and
 * disposes its own NHDbContext.
 */
using SELVOLIN.MSS.Context;
using System;
using System.Collections.Generic;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.IService.Personnel;
using SELVOLIN.MSS.Model;
using System.Data.SqlClient;
using SELVOLIN.MSS.Model.Personnel;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.Entity;
using System.Linq;
using System.Data;
using SELVOLIN.MSS.Service.System;
using System.IO;
using System.Data.Entity;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Configuration;

namespace SELVOLIN.MSS.Service.Personnel
{
    public class CardInfoService : ICardInfoService
    {
        public string GetCardInfoTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (var dbContext = new NHDbContext())
            {
                int totalCounts = 0;
                string sql = $@"SELECT 
		                              a.ID,
                                      a.C005002,
	                                  a.C005003,
                                      a.C005004,    
	                                  a.C005005,
	                                  a.UpdateTime,
	                                  a.Creator,
	                                  d.C001001,
	                                  d.C001002,
	                                  b.C002001,
	                                  b.C002002,
	                                  c.C003004,
                                      c.C003012,
                                      c.C003015,
                                      c.C003016
                                  FROM dbo.C005(NOLOCK) a
                                  LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID = b.ID
                                  LEFT JOIN dbo.C003(NOLOCK) c ON c.C002ID = a.C002ID 
                                  LEFT JOIN dbo.C001(NOLOCK) d ON b.C001ID = d.ID{where}";
                // totalCounts is filled through the ref argument and drives the paging figures
                // below.
                List<CardInfoResponseTableData> data = SQLHelper<CardInfoResponseTableData>.sqlQueryString(dbContext, sql, where, ref totalCounts, parameters, false, "", "", false, "").ToList();


                CardInfoResponseTableModel responseModel = new CardInfoResponseTableModel();
                responseModel.pageIndex = pageIndex;
                // This rounds the page count up: 45 records with pageSize 20 gives 2 + 1 = 3
                // pages. A pageSize of zero throws DivideByZeroException.
                responseModel.totalPage = totalCounts / pageSize + (totalCounts % pageSize > 0 ? 1 : 0);
                responseModel.totalRecords = totalCounts;
                responseModel.data = data;
                return JsonHelper.JsonConvertString(responseModel);
            }
        }

        public string ExportCardInfoTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (var dbContext = new NHDbContext())
            {
                // parameters must contain @fieldKeys and @fieldNames; if either is missing,
                // FirstOrDefault yields null and .Value throws.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                string[] keys = fieldKeys.Split(',');
                string[] names = fieldNames.Split(',');
                // Each key is paired by position with a header name, so both lists must be the
                // same length.
                if (keys.Count() != names.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }
                // Keys go into the SQL text as they are, so each trimmed key may hold only word
                // characters, dots and square brackets. "a.C005002" passes, "a.C005002 --" does
                // not.
                if (keys.Any(k => !Regex.IsMatch(k.Trim(), @"^[\w\.\[\]]+$")))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                string orderFieldStr = "";
                for (int i = 0; i < keys.Count(); i++)
                {
                    // Keys "a.ID" and "b.C002001" with names "Id" and "Na]me" give "a.ID as
                    // [Id],b.C002001 as [Na]]me],". Doubling ] keeps the name inside its brackets,
                    // and the trailing comma is trimmed below.
                    orderFieldStr = orderFieldStr + keys[i] + " as [" + names[i].Replace("]", "]]") + "],";
                }
                string sqlString = @"SELECT " + orderFieldStr.TrimEnd(',') + " FROM C005 a LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID = b.ID " +
                                   " LEFT JOIN dbo.C003(NOLOCK) c ON c.C002ID = a.C002ID LEFT JOIN dbo.C001(NOLOCK) d ON b.C001ID = d.ID" + where;

                DataTable dt = SQLHelper.sqlQueryString(dbContext.Database, sqlString, parameters);
                // An empty result returns error 00000006 and writes no file.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }
                //根据表格模型数据生成Excel的Sheet页
                byte[] fileBuffer = ExcelExportHelper.ExportExcel(dt, "02060001", false, names);
                // FileMode.Create overwrites any existing file at this path.
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(fileBuffer, 0, fileBuffer.Length);
                    fs.Flush();
                    fs.Close();
                }
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                // The URL is webApiUrl plus the path from "ExcelExport" onward, with slashes made
                // forward. For example, "D:\site\ExcelExport\a.xlsx" becomes webApiUrl +
                // "/ExcelExport/a.xlsx". Without that segment, IndexOf returns -1 and Substring
                // throws.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace("\\", "/"));
            }
        }
    }
}
