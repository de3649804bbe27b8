/*
 * The service reads and writes rows of table A002 through NHDbContext and returns every result as
 * a JSON string, built either by JsonHelper or by the CommonService success and error helpers. It
 * covers a paged query, a single-row lookup, update and insert with a uniqueness check on A002001,
 * an Excel export written to disk, and a batch delete that is blocked while A004 or A003 rows
 * still point at the ids. It also replaces a group's A003 link rows to C001 and builds a recursive
 * C001 tree that flags the linked nodes. Each public method opens and disposes its own context.
 * Each successful write adds an operation log entry before returning.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.System;
using SELVOLIN.MSS.IService.System;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.System;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace SELVOLIN.MSS.Service.System
{
    /// <summary>
    /// 部职能组
    /// </summary>
    public class DepartGroupService : IDepartGroupService
    {
        /// <summary>
        /// 获取部职能组表格数据
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string GetDepartGroupTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (var db = new NHDbContext())
            {
                // Passed by ref so the query helper can report the total matching row count;
                // paging below depends on it.
                var total = 0;
                List<DepartGroupResponseTableData> returnTable = SQLHelper<DepartGroupResponseTableData>.sqlQueryString(db, "A002", where, ref total, parameters).ToList();
                DepartGroupResponseTableModel viewModel = new DepartGroupResponseTableModel();
                viewModel.pageIndex = pageIndex;
                // Ceiling division: total 45 with pageSize 10 gives 4 + 1 = 5 pages, and total 40
                // gives 4. A pageSize of 0 throws DivideByZeroException.
                viewModel.totalPage = total / pageSize + ((total % pageSize) > 0 ? 1 : 0);
                viewModel.totalRecords = total;
                viewModel.data = returnTable;
                return JsonHelper.JsonConvertString(viewModel);
            }
        }

        /// <summary>
        /// 根据部职能组Id获取部职能组详情
        /// </summary>
        /// <returns></returns>
        public string GetDepartGroupByID(int CodeID)
        {
            using (var db = new NHDbContext())
            {
                // The column list comes from the properties of DepartGroupResponseByIdData, so the
                // select and the mapped type stay in step.
                string modelField = ConvertModelHelper.GetModeColumns<DepartGroupResponseByIdData>();
                // CodeID is an int, so it goes into the SQL as a plain number. FirstOrDefault
                // leaves data null when no row has that ID.
                DepartGroupResponseByIdData returnModel = db.Database.SqlQuery<DepartGroupResponseByIdData>($"select {modelField} from A002 Where ID={ CodeID}").FirstOrDefault();
                DepartGroupResponseByIdModel viewModel = new DepartGroupResponseByIdModel();
                viewModel.data = returnModel;
                return JsonHelper.JsonConvertString(viewModel);
            }
        }


        /// <summary>
        /// 修改部职能组数据表格数据
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string ModifyDepartGroup(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                // The caller must supply @A002001 and @id. If either is missing, FirstOrDefault
                // returns null and reading .Value throws.
                var A002001 = parameters.FirstOrDefault(x => x.ParameterName == "@A002001").Value.ToString();
                var ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@id").Value.ToString());
                // The row being edited is excluded, so saving a row with its own unchanged A002001
                // is not reported as a duplicate.
                if (db.A002.Count(i => i.A002001 == A002001 && i.ID != ID) > 0)
                {
                    return CommonService.ResponseErrorInfo("01050002");
                }
                // The pieces are joined with no separator. For example, updateColumn
                // "A002001=@A002001" and where " WHERE ID=@id" need that leading space in where.
                var Sql = $"UPDATE dbo.A002 SET {updateColumn}" + where;
                // Zero affected rows, for example an ID that no longer exists, is treated as
                // failure, and the SQL is logged.
                if (db.Database.ExecuteSqlCommand(Sql, parameters) > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo("00000003");
                }
                else
                {
                    LogHelper.Error("ModifyDepartGroup===》" + Sql, null);
                    return CommonService.ResponseErrorInfo("00000010");
                }
            }
        }

        /// <summary>
        /// 导出某一条件的部职能组数据Excel
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ExportDepartGroupTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (var db = new NHDbContext())
            {
                // Both lookups require the parameters to be present. These same parameters are
                // also passed to the query at the select below.
                var fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                var fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                // Keys and names pair by position: "A002001,A002002" with "Code,Name" yields
                // "[A002001] as [Code],[A002002] as [Name]".
                string[] fieldKeyArr = fieldKeys.Split(',');
                string[] fieldNameArr = fieldNames.Split(',');
                if (fieldKeyArr.Count() != fieldNameArr.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }
                string columns = "";
                for (int i = 0; i < fieldKeyArr.Count(); i++)
                {
                    // Each column and alias is bracket-quoted, so names with spaces or symbols
                    // survive as identifiers.
                    columns += QuoteIdentifier(fieldKeyArr[i]) + " as " + QuoteIdentifier(fieldNameArr[i]) + ",";
                }
                // TrimEnd drops the trailing comma left by the loop; where is appended directly
                // and needs its own leading keyword.
                var sql = "select " + columns.TrimEnd(',') + " from A002 " + where;
                var returnTable = SQLHelper.sqlQueryString(db.Database, sql, parameters);
                // A null table and an empty table give the same error, and no file is written.
                if (returnTable == null || returnTable.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }
                // 转换
                byte[] excelData = ExcelExportHelper.ExportExcel(returnTable, "01050001", false, fieldNameArr);
                // FileMode.Create overwrites any existing file at excelExportFile.
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(excelData, 0, excelData.Length);
                    fs.Flush();
                    fs.Close();
                }
                // The log entry is written only after the file has been written.
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                // The URL keeps the path from "ExcelExport" onward with backslashes turned into
                // slashes, so "...\ExcelExport\a.xlsx" becomes webApiUrl + "/ExcelExport/a.xlsx".
                // If the path lacks "ExcelExport", IndexOf gives -1 and Substring throws.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace(@"\", @"/"));
            }
        }

        private static string QuoteIdentifier(string name)
        {
            // Trims the name, doubles every ']' and wraps the result in brackets, so "a]b" becomes
            // "[a]]b]".
            return "[" + name.Trim().Replace("]", "]]") + "]";
        }

        /// <summary>
        ///增加部职能组数据
        /// </summary>
        /// <param name="insertColumn"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string AddDepartGroup(string insertColumn, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                // Requires an @A002001 parameter. Unlike ModifyDepartGroup, any existing row with
                // this code blocks the insert.
                var A002001 = parameters.FirstOrDefault(x => x.ParameterName == "@A002001").Value.ToString();
                if (db.A002.Count(i => i.A002001 == A002001) > 0)
                {
                    return CommonService.ResponseErrorInfo("01050002");
                }
                // insertColumn must carry both the column list and the VALUES part, because only
                // "INSERT INTO dbo.A002 " is prefixed.
                var sql = "INSERT INTO dbo.A002 " + insertColumn;
                // Clones are passed because a SqlParameter can belong to only one parameter
                // collection at a time. This keeps the caller's objects free of this command.
                if (db.Database.ExecuteSqlCommand(sql, parameters.Select(x => ((ICloneable)x).Clone()).ToArray()) > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo("00000003");
                }
                else
                {
                    return CommonService.ResponseErrorInfo("00000009");
                }
            }
        }

        /// <summary>
        /// 职能组批量删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string DeleteDepartGroup(string ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                // Null or empty ids are rejected before any query runs.
                if (string.IsNullOrEmpty(ids))
                {
                    return CommonService.ResponseErrorInfo("00000007");
                }
                // int.Parse throws FormatException on any non-integer entry, so "1,2,x" fails
                // before SQL runs. Surrounding spaces such as "1, 2" are accepted.
                int[] idIntArray = Array.ConvertAll<string, int>(ids.Split(','), int.Parse);
                string sql = "SELECT COUNT(0)[obj] FROM dbo.A004(NOLOCK) WHERE A002ID IN({0})";
                // A delete is refused while any A004 row references one of the ids. A003 is
                // checked next and returns the same code.
                if (db.Database.SqlQuery<int>(string.Format(sql, ids)).FirstOrDefault() > 0)
                {
                    return CommonService.ResponseErrorInfo("00000014");
                }
                sql = "SELECT COUNT(0)[obj] FROM dbo.A003(NOLOCK) WHERE A002ID IN({0})";
                if (db.Database.SqlQuery<int>(string.Format(sql, ids)).FirstOrDefault() > 0)
                {
                    return CommonService.ResponseErrorInfo("00000014");
                }
                var deleteSql = string.Format("DELETE FROM dbo.A002 WHERE ID IN ({0})", ids);
                // The whole id list is deleted in one statement. Zero deleted rows is logged and
                // reported as failure.
                if (db.Database.ExecuteSqlCommand(deleteSql) > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo("00000003");
                }
                else
                {
                    LogHelper.Error("DeleteDepartGroup===》" + deleteSql, null);
                    return CommonService.ResponseErrorInfo("00000013");
                }
            }
        }
        /// <summary>
        /// 保存部职能组与部关系
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="A002ID"></param>
        /// <returns></returns>
        public string SaveDepartGroupRelatedDepart(int A002ID, string ids, string Operator, string OperatorIP, string interfacePath)
        {
            // The delete and the insert share one transaction, so the old links are restored if
            // the insert fails.
            using (var db = new NHDbContext())
            using (var transaction = db.Database.BeginTransaction())
            {
                // All existing links for this A002ID are removed first, so the saved list replaces
                // the previous set rather than adding to it.
                string sql = $"DELETE FROM dbo.A003 WHERE A002ID=@A002ID";
                db.Database.ExecuteSqlCommand(sql, new SqlParameter("@A002ID", A002ID));
                //开始添加
                if (!string.IsNullOrEmpty(ids))
                {
                    // The ids are re-joined after integer parsing, so " 3,7" becomes "3,7" and any
                    // non-integer entry throws before the insert.
                    string idList = string.Join(",", Array.ConvertAll<string, int>(ids.Split(','), int.Parse));
                    // The rows are selected from C001, so only ids that exist there produce links.
                    // @operators fills both Creator and Updater.
                    sql = string.Format(@"INSERT INTO dbo.A003(C001ID,A002ID,Creator,CreateTime,Updater,UpdateTime)
                                        SELECT a.ID[C001ID],@A002ID[A002ID],@operators[Creator],GETDATE()[CreateTime],@operators[Updater],GETDATE()[UpdateTime] FROM dbo.C001(NOLOCK) a
                                        WHERE a.ID IN({0})", idList);
                    // If no row is inserted, for example because no id matched C001, the method
                    // returns without Commit. Disposing the transaction then rolls back the delete
                    // above.
                    if (db.Database.ExecuteSqlCommand(sql, new List<SqlParameter>() { new SqlParameter("@A002ID", A002ID), new SqlParameter("@operators", Operator) }.ToArray()) <= 0)
                    {
                        LogHelper.Error("SaveDepartGroupRelatedDepart===》" + sql, null);
                        return CommonService.ResponseErrorInfo("01050003");
                    }
                }
                transaction.Commit();
                // Logging happens only after the commit succeeds.
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }

        //多级树形结构
        public string GetDepartGroupDepartInfoTree(int A002ID, int C001004 = 0)
        {
            using (var db = new NHDbContext())
            {
                List<DepartGroupDepartInfoTreeResponseData> responseData = new List<DepartGroupDepartInfoTreeResponseData>();

                // The label property is sourced from C001002. The Replace needs label to follow
                // another column in the list, since it matches ",label".
                string columns = ConvertModelHelper.GetModeColumns<DepartGroupDepartInfoTreeResponseItem>();
                columns = columns.Replace(",label", ",C001002 as label");
                // IsCheck counts the A003 rows linking this C001 row to A002ID, so 0 means
                // unlinked. Root rows are those whose C001004 equals the given value, 0 by
                // default.
                List<DepartGroupDepartInfoTreeResponseItem2> returnData = db.Database.SqlQuery<DepartGroupDepartInfoTreeResponseItem2>("select " + columns + ",(select count(*)  from A003 where A002ID=" + A002ID + " and C001ID=C001.ID) as IsCheck from C001 Where C001004='" + C001004 + "'").ToList();
                foreach (var item in returnData)
                {
                    DepartGroupDepartInfoTreeResponseData model = new DepartGroupDepartInfoTreeResponseData();
                    model.ID = item.ID;
                    model.C001001 = item.C001001;
                    model.label = item.label;
                    model.C001004 = item.C001004;
                    model.C001005 = item.C001005;
                    model.IsCheck = item.IsCheck;
                    // Children are the rows whose C001004 equals this row's C001001, so C001004
                    // holds the parent's C001001. The parent links must not form a cycle, or
                    // recursion never ends.
                    model.children = DepartGroupChildTreeData(A002ID, model.C001001);
                    responseData.Add(model);
                }
                DepartGroupDepartInfoTreeResponseModel response = new DepartGroupDepartInfoTreeResponseModel();
                response.data = responseData;
                return JsonHelper.JsonConvertString(response);
            }
        }

        /// <summary>
        /// Builds one level of the tree and recurses for each child. Every call opens its own
        /// context, so one context is open per level while recursion is in progress.
        /// </summary>
        private List<DepartGroupDepartInfoTreeResponseData> DepartGroupChildTreeData(int A002ID, string C001001)
        {
            using (var db = new NHDbContext())
            {
                List<DepartGroupDepartInfoTreeResponseData> responseData = new List<DepartGroupDepartInfoTreeResponseData>();
                string columns = ConvertModelHelper.GetModeColumns<DepartGroupDepartInfoTreeResponseItem>();
                columns = columns.Replace(",label", ",C001002 as label");
                // This level binds the parent code as a parameter. A null C001001 becomes an empty
                // string, which matches rows whose C001004 is empty.
                List<DepartGroupDepartInfoTreeResponseItem2> returnData = db.Database.SqlQuery<DepartGroupDepartInfoTreeResponseItem2>("select " + columns + ",(select count(*)  from A003 where A002ID=" + A002ID + " and C001ID=C001.ID) as IsCheck from C001 Where C001004=@C001004", new SqlParameter("@C001004", (object)C001001 ?? string.Empty)).ToList();
                foreach (var item in returnData)
                {
                    DepartGroupDepartInfoTreeResponseData model = new DepartGroupDepartInfoTreeResponseData();
                    model.ID = item.ID;
                    model.C001001 = item.C001001;
                    model.label = item.label;
                    model.C001004 = item.C001004;
                    model.C001005 = item.C001005;
                    model.IsCheck = item.IsCheck;
                    model.children = DepartGroupChildTreeData(A002ID, model.C001001);
                    responseData.Add(model);
                }
                // A node with no matching rows returns an empty list, which ends that branch of
                // the recursion.
                return responseData;
            }
        }

    }
}
