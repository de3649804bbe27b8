/*
 * Lists, exports and reinstates personnel whose C003 row has C003001 equal to 0. The list and
 * export methods both join C002 to C003 on C002ID and add that filter to a caller-supplied WHERE
 * clause. The list returns one JSON page; the export writes an Excel file and returns its URL.
 * SetEmployeeReinstatement sets one record's C003001 to 1 inside a transaction and recounts
 * C001007 on its C001 row. It then adds a C010 history row and runs the personnel trigger and
 * operation log before committing.
 */
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.Entity.System;
using SELVOLIN.MSS.IService.Personnel;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Personnel;
using System.Data;
using SELVOLIN.MSS.Service.System;
using SELVOLIN.MSS.Common.Security;
using SELVOLIN.MSS.Common;
using System.Data.Entity;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System;


namespace SELVOLIN.MSS.Service.Personnel
{
    public class PersonnelDepartureService : IPersonnelDepartureService
    {
        /// <summary>
        /// Returns one page of C002 rows joined to their C003 and C001 rows as JSON. Only rows
        /// whose C003001 is 0 are kept, and rows with no C003 row drop out because the NULL fails
        /// that comparison.
        /// </summary>
        public string GetPersonnelDepartureTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext context = new NHDbContext())
            {
                where += " AND b.C003001=0";
                // The SQL helper fills this by ref with the total row count, which drives
                // totalPage below.
                int totalRecords = 0;

                var sql = @"SELECT 
		                              a.ID,
                                      a.C002001,
	                                  a.C002002,
                                      c.C001001,
	                                  c.C001002,
                                      a.C002003,    
	                                  a.C002004,
	                                  a.C002005,
	                                  a.C002006,
	                                  a.C002007,
                                      a.C002008,    
	                                  a.C002009,
	                                  a.C002010,
	                                  a.C002011,
	                                  a.C002012,
                                      a.C002013,    
	                                  a.C002014,
	                                  a.C002015,
                                      a.C002016,
	                                  a.C002017,
                                      a.C002018,    
	                                  a.C002019,
	                                  a.C002020,
	                                  a.C002021,
	                                  a.C002022,
                                      a.C002023,    
	                                  a.C002024,
	                                  a.C002025,
	                                  b.C003001,
	                                  b.C003002,
	                                  b.C003004,
                                      b.C003005,
                                      b.C003006,
	                                  b.C003007,
	                                  b.C003008,
                                      b.C003009,
                                      b.C003010,
	                                  b.C003011,
	                                  b.C003012,
                                      b.C003013,
                                      b.C003014,
	                                  b.C003015,
                                      b.C003016
                                  FROM dbo.C002(NOLOCK) a
                                  LEFT JOIN dbo.C003(NOLOCK) b ON b.C002ID = a.ID
                                  LEFT JOIN dbo.C001(NOLOCK) c ON a.C001ID = c.ID";
                // The caller's where is appended straight after the joins, so it must start with
                // its own WHERE clause for the added " AND b.C003001=0" to fit.
                sql = sql + where;
                var list = SQLHelper<PersonnelInfoResponseTableData>.sqlQueryString(context, sql, where, ref totalRecords, parameters, false, "", "", false, "").ToList();
                // totalPage rounds up, for example 45 records at pageSize 10 gives 4 + 1 = 5;
                // pageSize must be positive or the division throws.
                var result = new PersonnelInfoResponseTableModel
                {
                    pageIndex = pageIndex,
                    totalPage = totalRecords / pageSize + (totalRecords % pageSize > 0 ? 1 : 0),
                    totalRecords = totalRecords,
                    data = list
                };
                return JsonHelper.JsonConvertString(result);
            }
        }

        /// <summary>
        /// Builds a SELECT from caller-chosen columns and aliases, writes the result to
        /// excelExportFile as an Excel workbook and returns a public URL for it.
        /// </summary>
        public string ExportPersonnelDepartureTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // parameters must contain @fieldKeys and @fieldNames, both comma-separated lists
                // matched by position; a missing parameter throws.
                var fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                var fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                string[] fieldList = fieldKeys.Split(',');
                string[] fieldNameList = fieldNames.Split(',');
                // Each column key needs exactly one display name, otherwise the aliases would be
                // misaligned.
                if (fieldList.Count() != fieldNameList.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }
                string finalFieldKeys = "";
                for (int i = 0; i < fieldList.Count(); i++)
                {
                    // Each dotted part is bracketed separately, so "a.C002001" with name "Name"
                    // becomes "[a].[C002001] as [Name],".
                    string columnName = string.Join(".", fieldList[i].Split('.').Select(p => QuoteIdentifier(p.Trim())));
                    finalFieldKeys += columnName + " as " + QuoteIdentifier(fieldNameList[i].Trim()) + ",";
                }
                where += " AND b.C003001=0";
                // Only aliases a (C002) and b (C003) exist in this query, so keys may not refer to
                // c columns as the list query allows.
                var sql = "SELECT " + finalFieldKeys.TrimEnd(',') + " FROM dbo.C002(NOLOCK) a LEFT JOIN dbo.C003(NOLOCK) b ON b.C002ID = a.ID" + where;
                DataTable dt = SQLHelper.sqlQueryString(context.Database, sql, parameters);
                // An empty result produces an error response and no file is written.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }
                byte[] bytes = ExcelExportHelper.ExportExcel(dt, "02040001", false, fieldNameList);
                // FileMode.Create replaces any existing file at that path.
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(bytes, 0, bytes.Length);
                    fs.Flush();
                    fs.Close();
                }
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                // The path must contain "ExcelExport", or Substring gets -1 and throws. For
                // example "…\ExcelExport\list.xlsx" becomes webApiUrl + "/ExcelExport/list.xlsx".
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace("\\", "/"));
            }
        }

        /// <summary>
        /// Wraps a name in brackets and doubles any "]" inside it, so "x]y" becomes "[x]]y]".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Moves one record from C003001 = 0 back to 1 after checking the operator's password. Its
        /// writes share one transaction, and any early return before Commit leaves them
        /// uncommitted.
        /// </summary>
        public string SetEmployeeReinstatement(string insertColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                using (DbContextTransaction transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        // @C002ID selects the C002 row; a missing or non-numeric value throws and
                        // is handled by the catch below.
                        int C002ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@C002ID").Value.ToString());
                        C002 c002Model = context.C002.SingleOrDefault(x => x.ID == C002ID);
                        if (c002Model == null)
                        {
                            return CommonService.ResponseErrorInfo("02040002");
                        }
                        C003 c003Model = context.C003.SingleOrDefault(x => x.C002ID == c002Model.ID);
                        // Reinstatement only applies when the C003 row exists and its C003001 is
                        // still 0.
                        if (c003Model == null || c003Model.C003001 != 0)
                        {
                            return CommonService.ResponseErrorInfo("02040003");
                        }
                        string password = parameters.FirstOrDefault(x => x.ParameterName == "@A004003").Value.ToString();
                        A004 a004 = context.A004.FirstOrDefault(i => i.A004001 == Operator);
                        // Operators named "NHSYS" or "admin" skip the password check; every other
                        // operator must have a stored A004003 hash that matches @A004003.
                        if (a004.A004001 != "NHSYS" && a004.A004001 != "admin")
                        {
                            if (a004.A004003 != null)
                            {
                                if (SHAHelper.CheckPasswordMatch(password, a004.A004003) == false)
                                {
                                    return CommonService.ResponseErrorInfo("02040004");
                                }
                            }
                            else
                            {
                                return CommonService.ResponseErrorInfo("02040004");
                            }
                        }

                        insertColumn = insertColumn.Replace(",A004003", "").Replace(",@A004003", "");

                        // Sets C003001 to 1 and clears C003005, which makes this record count
                        // again in the C001007 recount below.
                        context.Database.ExecuteSqlCommand(@"UPDATE dbo.C003 SET C003001=1,C003005=null,Updater=@Updater,UpdateTime=GETDATE() WHERE C002ID=@C002ID ",
                                    new List<SqlParameter>() { new SqlParameter("@Updater", Operator), new SqlParameter("@C002ID", c002Model.ID) }.ToArray());

                        // C001007 is recalculated from scratch as the number of rows whose C003015
                        // equals this C001 row's C001001 and whose C003001 is 1, rather than
                        // incremented.
                        context.Database.ExecuteSqlCommand(@"UPDATE dbo.C001 SET C001007=(SELECT COUNT(0) FROM dbo.C002(NOLOCK) a LEFT JOIN dbo.C003(NOLOCK) b ON a.ID=b.C002ID WHERE b.C003015=C001.C001001 AND b.C003001=1),Updater=@Updater,UpdateTime=GETDATE() WHERE ID=@C001ID",
                            new List<SqlParameter>() { new SqlParameter("@C001ID", c002Model.C001ID), new SqlParameter("@Updater", Operator) }.ToArray());

                        // The C010 row is saved through the context so it receives its generated
                        // ID before the trigger call needs it.
                        C010 c010 = new C010() { C002ID = C002ID, C010001 = 1, C010002 = "0", C010003 = "1", C010004 = 0, C010005 = "变更人员状态", Creator = Operator, CreateTime = DateTime.Now };
                        context.C010.Add(c010);
                        int count = context.SaveChanges();
                        if (count <= 0)
                        {
                            return CommonService.ResponseErrorInfo("00000017");
                        }
                        // Passes "M" with the new C010 ID, whereas the entry service passes "A"
                        // with 0.
                        PersonnelTriggerService.PersonelTrigger(context, "M", c010.ID, C002ID, "A", 0, Operator);
                        //记录操作日志
                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        // Commit comes last so the trigger and log writes are kept or discarded
                        // together with the status change.
                        transaction.Commit();
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including a missing operator row, undoes all writes and
                        // appends the exception message to the error code.
                        transaction.Rollback();
                        return CommonService.ResponseErrorInfo("02040004：" + ex.Message);
                    }
                }
            }
        }
    }
}
