/*
 * Serves the task records in table A007: paged listing, Excel export, add, read by ID, modify,
 * delete and running each selected task's stored procedure. Every method opens and disposes its
 * own context and returns a JSON string from CommonService or JsonHelper, and successful writes
 * add an entry to the operation log. Callers supply SQL fragments for the column list and WHERE
 * clause together with a matching SqlParameter array, and the fragments are concatenated into the
 * statement text. Add and modify first reject a code in A007001 that another row already uses.
 */
using System;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.System;
using SELVOLIN.MSS.IService.System;
using SELVOLIN.MSS.Model;
using System.Data.SqlClient;
using System.Linq;
using SELVOLIN.MSS.Model.System;
using SELVOLIN.MSS.Common;
using System.IO;
using System.Data;

namespace SELVOLIN.MSS.Service.System
{
    /// <summary>
    /// 任务信息
    /// </summary>
    public class TaskInfoService : ITaskInfoService
    {
        public string GetTaskInfoTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext _context = new NHDbContext())
            {
                var totalRecords = 0;
                // The helper fills totalRecords through the ref argument, and that total drives
                // the page count below.
                var list = SQLHelper<TaskInfoResponseTableData>.sqlQueryString(_context, "A007",
                                            where,
                                            ref totalRecords, parameters).ToList();

                TaskInfoResponseTableModel result = new TaskInfoResponseTableModel();
                result.pageIndex = pageIndex;
                // This is ceiling division; for example, 45 records with pageSize 20 gives 2 + 1 =
                // 3 pages, and 40 records gives exactly 2. A pageSize of 0 throws
                // DivideByZeroException.
                result.totalPage = totalRecords / pageSize + (totalRecords % pageSize > 0 ? 1 : 0);
                result.totalRecords = totalRecords;

                result.data = list;
                return JsonHelper.JsonConvertString<TaskInfoResponseTableModel>(result);
            }

        }

        public string ExportTaskInfoTable(string where, SqlParameter[] parameters,
                                 string excelExportFile,string Operator, string OperatorIP, string interfacePath,string webApiUrl)
        {

            using (NHDbContext _context = new NHDbContext())
            {
                // Both @fieldKeys and @fieldNames must be present in parameters, because .Value is
                // read from the FirstOrDefault result without a check; each holds a
                // comma-separated list.
                var fieldKeysValue= parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();

                var fieldNamesValue = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();

                if (string.IsNullOrEmpty(fieldKeysValue) || string.IsNullOrEmpty(fieldNamesValue))
                {
                    return CommonService.ResponseErrorInfo(BaseErrorCode.E00000004);
                }

                var keys = fieldKeysValue.Split(',');
                var names = fieldNamesValue.Split(',');

                // Keys and names pair up by position; for example, keys "A007001,A007002" with
                // names "Code,Name" yield "[A007001] as [Code],[A007002] as [Name]".
                if (keys.Count() != names.Count())
                {
                    return CommonService.ResponseErrorInfo(BaseErrorCode.E00000005);
                }

                string fieldSql = "";
                for (int i = 0; i < keys.Count(); i++)
                {
                    fieldSql = fieldSql + QuoteIdentifier(keys[i]) + " as " + QuoteIdentifier(names[i]) + ",";
                }

                // The trailing comma left by the loop is trimmed, and where is appended after
                // "from A007 ", which already supplies the separating space.
                string strSql = "select " + fieldSql.TrimEnd(',') + " from A007 " + where;

                var dt = SQLHelper.sqlQueryString(_context.Database, strSql, parameters);

                // When no rows match, E00000006 is returned and no file is written.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo(BaseErrorCode.E00000006);
                }


                byte[] excelFileBytes = ExcelExportHelper.ExportExcel(dt, "01070001", false, names);
                // FileMode.Create overwrites any existing file at excelExportFile.
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(excelFileBytes, 0, excelFileBytes.Length);
                    fs.Flush();
                    fs.Close();
                }

                OperationLogService.AddOperationLog(Operator, OperationLogType.Export, "", "", "", interfacePath, OperatorIP);

                // The returned link is the part of the path from the first "ExcelExport" onward,
                // with backslashes turned into slashes; for example, a path ending in
                // \ExcelExport\t.xlsx becomes webApiUrl + "/ExcelExport/t.xlsx". A path that does
                // not contain "ExcelExport" makes IndexOf return -1, and Substring then throws.
                return CommonService.ResponseSuccessInfo(webApiUrl+"/"+excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace(@"\", "/"));
            }
        }

        public string AddTaskInfo(string insertColumn, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext _context = new NHDbContext())
            {
                string strSql = @"INSERT INTO dbo.A007 " + insertColumn;

                // The @A007001 parameter is required; if any existing row already has that code,
                // E01070002 is returned before the insert runs.
                string A007001 = parameters.FirstOrDefault(x => x.ParameterName=="@A007001").Value.ToString();

                int count = _context.A007.Count(i => i.A007001 == A007001);

                if (count > 0)
                {
                    return CommonService.ResponseErrorInfo(BaseErrorCode.E01070002);
                }

                // Clones are passed so that the caller's SqlParameter objects are not attached to
                // this command, since a SqlParameter can belong to only one parameter collection
                // at a time.
                int intResult = _context.Database.ExecuteSqlCommand(strSql, parameters.Select(x => ((ICloneable)x).Clone()).ToArray());

                if (intResult > 0)
                {
                    OperationLogService.AddOperationLog(Operator, OperationLogType.Add, "", "", "", interfacePath, OperatorIP);

                    return CommonService.ResponseSuccessInfo(BaseSuccessCode.S00000003);
                }
                else
                {
                    return CommonService.ResponseErrorInfo(BaseErrorCode.E00000009);
                }
            }
        }

        public string GetTaskInfoById(int CodeID)
        {
            using (NHDbContext _context = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<TaskInfoResponseByIdData>();

                // CodeID is an int, so it is concatenated as a numeric literal; if no row matches,
                // data is serialized as null instead of an error being returned.
                var taskInfo = _context.Database.SqlQuery<TaskInfoResponseByIdData>("select " + columns + " from A007 Where ID=" + CodeID).FirstOrDefault();

                return JsonHelper.JsonConvertString<TaskInfoResponseByIdModel>(new TaskInfoResponseByIdModel()
                {
                    data = taskInfo,
                });
            }
        }

        public string ModifyTaskInfo(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext _context = new NHDbContext())
            {
                string A007001 = parameters.FirstOrDefault(x => x.ParameterName == "@A007001").Value.ToString();

                // The @id parameter is required and must parse as an int; excluding that ID from
                // the duplicate count lets a row keep its own code.
                int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@id").Value.ToString());

                int count = _context.A007.Count(i => i.A007001 == A007001 && i.ID!=ID);

                if (count > 0)
                {
                    return CommonService.ResponseErrorInfo(BaseErrorCode.E01070002);
                }

                string strSql = @"UPDATE dbo.A007 SET " + updateColumn + where;

                // Zero affected rows logs the SQL text and returns E00000010.
                int intResult = _context.Database.ExecuteSqlCommand(strSql, parameters);


                if (intResult > 0)
                {
                    OperationLogService.AddOperationLog(Operator, OperationLogType.Edit, "", "", "", interfacePath, OperatorIP);

                    return CommonService.ResponseSuccessInfo(BaseSuccessCode.S00000003);
                }
                else
                {
                    LogHelper.Error("ModifyTaskInfo===》" + strSql);

                    return CommonService.ResponseErrorInfo(BaseErrorCode.E00000010);
                }
            }
        }

        public string DeleteTaskInfo(string ids,string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext _context = new NHDbContext())
            {
                if (string.IsNullOrEmpty(ids))
                {
                    return CommonService.ResponseErrorInfo(BaseErrorCode.E00000007);
                }

                int parsedId;
                // Every comma-separated piece must parse as an int before ids is placed inside
                // IN(...); for example, "3,7,12" passes, while "3,,7" or "3,x" returns E00000007.
                if (ids.Split(',').Any(x => !int.TryParse(x, out parsedId)))
                {
                    return CommonService.ResponseErrorInfo(BaseErrorCode.E00000007);
                }

                string strSql = string.Format(@"DELETE FROM dbo.A007 WHERE ID IN({0})",ids);

                int intResult = _context.Database.ExecuteSqlCommand(strSql);


                // The call succeeds if at least one listed ID was deleted; if none exist, the SQL
                // is logged and E00000013 is returned.
                if (intResult > 0)
                {
                    OperationLogService.AddOperationLog(Operator, OperationLogType.Delete, "", "", "", interfacePath, OperatorIP);

                    return CommonService.ResponseSuccessInfo(BaseSuccessCode.S00000003);
                }
                else
                {
                    LogHelper.Error("DeleteTaskInfo===》" + strSql);

                    return CommonService.ResponseErrorInfo(BaseErrorCode.E00000013);
                }
            }
        }

        public string SendTaskInfoExecute(string ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext _context = new NHDbContext())
            {
                if (string.IsNullOrEmpty(ids))
                {
                    return CommonService.ResponseErrorInfo(BaseErrorCode.E00000007);
                }

                int parsedId;
                if (ids.Split(',').Any(x => !int.TryParse(x, out parsedId)))
                {
                    return CommonService.ResponseErrorInfo(BaseErrorCode.E00000007);
                }

                // The same validation already ran on this input, so int.Parse does not throw here,
                // and duplicate IDs simply match the same row.
                var arrIds = ids.Split(',').Select(int.Parse).ToList();
                var tasks = _context.A007.Where(i => arrIds.Contains(i.ID)).ToList();

                if (tasks.Count < 1)
                {
                    return CommonService.ResponseErrorInfo(BaseErrorCode.E00000006);
                }

                foreach (var task in tasks)
                {
                    // Status "0" marks a successful EXEC and "1" a thrown exception, which is
                    // logged so the loop continues with the remaining tasks.
                    string status = "0";
                    try
                    {
                        // The A007003 value is bracket-quoted as a single identifier and executed.
                        _context.Database.ExecuteSqlCommand("EXEC " + QuoteIdentifier(task.A007003));
                    }
                    catch (Exception ex)
                    {
                        status = "1";
                        LogHelper.Error("SendTaskInfoExecute===》" + task.A007003 + "：" + ex.Message);
                    }

                    // SQL evaluates each right-hand side with pre-update values, so the previous
                    // A007007 and A007008 move into A007009 and A007010 before the current time
                    // and status are written.
                    _context.Database.ExecuteSqlCommand(@"UPDATE dbo.A007 SET A007009=A007007,A007010=A007008,A007007=GETDATE(),A007008=@A007008 WHERE ID=@ID",
                        new SqlParameter("@A007008", status), new SqlParameter("@ID", task.ID));
                }

                // One log entry covers the whole batch, and success is returned even when some
                // procedures failed, because each failure is recorded only in its row's status.
                OperationLogService.AddOperationLog(Operator, OperationLogType.Edit, "", "", "", interfacePath, OperatorIP);

                return CommonService.ResponseSuccessInfo(BaseSuccessCode.S00000003);
            }
        }

        private static string QuoteIdentifier(string name)
        {
            // The name is trimmed, and each ']' is doubled so it cannot end the bracket early; for
            // example, "a]b" becomes "[a]]b]".
            return "[" + name.Trim().Replace("]", "]]") + "]";
        }
    }
}
