/*
 * Reads and changes the links between a B016 row and departments (B020) and persons (B019, B021,
 * B024), and returns every result as a JSON string. Each public method opens its own NHDbContext
 * and builds raw SQL text, often by appending clauses to a caller-supplied where string. The paged
 * list methods get a total count back from SQLHelper and work out the page count from pageSize.
 * Each write method runs inside a database transaction and hands the change to
 * DeviceTriggerService on the same context before committing. It then writes an operation log. The
 * tree methods walk C001 from parent code to child code, running one query per node.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.IService.Device;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Model.Personnel;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace SELVOLIN.MSS.Service.Device
{
    /// <summary>
    /// The class holds no state between calls except UnionNameDB. Because each method creates and
    /// disposes its own context, calls do not share a unit of work or a transaction.
    /// </summary>
    public class AccreditDevicePointService : IAccreditDevicePointService
    {
        /// <summary>
        /// Set once from BaseGlobals when the service is constructed. Many methods replace the
        /// literal text "dbo." with this value, so "dbo.C001" becomes UnionNameDB followed by
        /// "C001". Tables written without "dbo." (B016, B017, B019, B020, B021, B024) keep their
        /// plain names. GetAccreditDevicePointTable, ExportAccreditDevicePointTable,
        /// GetDevicePointPersonInfoTimesByID and ModifyDevicePointPersonInfoTimes do not apply this
        /// replacement.
        /// </summary>
        private string UnionNameDB = BaseGlobals.UnionNameDB;

        public string GetAccreditDevicePointTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // Each Replace below matches a column name followed by a comma. A property placed
                // last in the generated list, with no trailing comma, would be left unreplaced and
                // selected as a plain column.
                string columns = ConvertModelHelper.GetModeColumns<AccreditDevicePointResponseTableData>();
                // DeviceCount is not a B016 column. It becomes the number of B017 rows whose
                // B016ID is this row's ID.
                columns = columns.Replace("DeviceCount,", "(select count(0) from B017(NOLOCK) where B016ID=a.ID) as DeviceCount,");
                // B016007 is selected as the number of B024 rows for this B016 row, so any stored
                // value in that column is not what the list shows.
                columns = columns.Replace("B016007,", "(select count(0) from B024(NOLOCK) where B016ID=a.ID) as B016007,");
                // Takes B002025 from one B002 row reached through B017, or 0 when the point has no
                // B017 row or the joined value is NULL. Top 1 has no ORDER BY, so with several
                // linked B002 rows the one picked is not fixed.
                columns = columns.Replace("B002025,", "ISNULL((Select Top 1 b2.B002025 From B017(NOLOCK) b17 Left Join B002(NOLOCK) b2 on b17.B002ID=b2.ID Where b17.B016ID=a.ID),0) as B002025,");
                // Filled by SQLHelper through the ref argument. It stays 0 if the helper does not
                // set it.
                int totalCount = 0;
                // Triggered by the text "B016011 in" anywhere in the where string. The value bound
                // to @B016011_1 is then used as the starting A009001 code.
                if (where.IndexOf("B016011 in") > -1)
                {
                    string id = parameters.FirstOrDefault(x => x.ParameterName == "@B016011_1").Value.ToString();
                    // The recursive CTE starts with the A009 rows whose A009001 equals the given
                    // code. It then keeps adding rows whose A009007 equals an A009001 already
                    // found, which collects the whole subtree under that code. FOR XML PATH joins
                    // the IDs as ",3,7,9" and STUFF drops the first character, giving "3,7,9". A
                    // cycle in the A009001/A009007 links would stop at SQL Server's recursion
                    // limit with an error.
                    string unionSql = @";WITH T AS
                                    (       
                                         SELECT a.ID, a.A009001, a.A009002, a.A009007 FROM dbo.A009(NOLOCK) a where a.A009001=@A009001
                                         UNION ALL
                                         SELECT c.ID, c.A009001, c.A009002, c.A009007 FROM T b
                                         INNER JOIN dbo.A009(NOLOCK) c ON b.A009001 = c.A009007
                                    )
                                    SELECT STUFF((SELECT ','+CONVERT(NVARCHAR(10),ID) FROM T for xml path('')),1,1,'') ";
                    // An empty CTE makes STUFF return NULL, and ids is then null. The replacement
                    // writes "B016005 in (NULL)", which matches no rows. The Replace only fires on
                    // the exact text "and B016011 in (@B016011_1)"; any other spacing or casing
                    // leaves the where string unchanged.
                    string ids = context.Database.SqlQuery<string>(unionSql, new SqlParameter("@A009001", id)).FirstOrDefault();
                    where = where.Replace("and B016011 in (@B016011_1)", "and B016005 in (" + (ids ?? "NULL") + ")");
                }
                // The comparison upper-cases the operator, so "nhsys" and "NHSYS" are treated the
                // same. Every other operator only sees B016 IDs listed in B018 against the A004
                // row whose A004001 equals @Operator. The appended " and ..." text assumes the
                // where string already opens with WHERE.
                if (parameters.FirstOrDefault(x => x.ParameterName == "@Operator").Value.ToString().ToUpper() != "NHSYS")
                {
                    where += @" and ID IN (SELECT B016ID FROM B018 a LEFT JOIN A004 b ON a.B018001=b.ID WHERE A004001=@Operator)";
                }
                // The where string is concatenated directly after the alias "a". It must begin
                // with a space and carry its own WHERE keyword.
                string sqlStr = string.Format("SELECT {0} FROM B016(NOLOCK) a", columns) + where;
                // pageIndex and pageSize are not passed into this call. They are only used to fill
                // pageIndex and totalPage in the response.
                List<AccreditDevicePointResponseTableData> list = SQLHelper<AccreditDevicePointResponseTableData>.sqlQueryString(context, sqlStr, where, ref totalCount, parameters, false, "", "", false, "").ToList();
                #region 返回结果组合
                AccreditDevicePointResponseTableModel responseModel = new AccreditDevicePointResponseTableModel();
                responseModel.pageIndex = pageIndex;
                // The page count is rounded up. With 45 records and pageSize 20: 45/20 = 2, the
                // remainder 5 adds 1, giving 3. With 40 records the result is 2. A pageSize of 0
                // throws DivideByZeroException.
                responseModel.totalPage = totalCount / pageSize + (totalCount % pageSize > 0 ? 1 : 0);
                responseModel.totalRecords = totalCount;
                responseModel.data = list;
                #endregion
                return JsonHelper.JsonConvertString<AccreditDevicePointResponseTableModel>(responseModel);
            }
        }

        public string ExportAccreditDevicePointTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // Both parameters must be present in the array. A missing one throws here, before
                // the empty check below runs.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                string[] keys = fieldKeys.Split(',');
                string[] names = fieldNames.Split(',');
                // Split keeps empty entries, so "a,b," counts as three keys. Keys "a,b" with names
                // "X" give 2 against 1 and return an error.
                if (keys.Count() != names.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }
                // For keys "B016001, B016002" and names "Name,Code", the loop builds "[B016001] as
                // [Name],[B016002] as [Code],". TrimEnd then removes the final comma.
                string fields = "";
                for (int i = 0; i < keys.Count(); i++)
                {
                    fields += QuoteIdentifier(keys[i]) + " as " + QuoteIdentifier(names[i]) + ",";
                }
                // Unlike the list query, this one has no NOLOCK hint and no UnionNameDB
                // replacement. The where string is appended after "from B016 " and must supply its
                // own WHERE.
                string sqlStr = "select " + fields.TrimEnd(',') + " from B016 " + where;
                // The non-generic SQLHelper overload returns a table object whose Rows are checked
                // below. The same parameters array, including @fieldKeys and @fieldNames, is
                // passed on to the query.
                var data = SQLHelper.sqlQueryString(context.Database, sqlStr, parameters);
                // A null or empty result returns an error before any file is created.
                if (data == null || data.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }
                // The names array is passed alongside the data, in the same order as the selected
                // aliases.
                Byte[] content = ExcelExportHelper.ExportExcel(data, "03030002",false, names);//导出Excel，文件
                //将返回的结果字节流转换成文件，并保存到ExportResult文件夹下面
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    // FileMode.Create replaces any existing file at excelExportFile.
                    fs.Write(content, 0, content.Length);
                    fs.Flush();
                    fs.Close();
                }
                //写入操作日志
                Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                // The URL keeps only the part of the path from "ExcelExport" onward and turns
                // backslashes into slashes. With path "D:\x\ExcelExport\a.xlsx" and webApiUrl "W",
                // the result is "W/ExcelExport/a.xlsx". A path without "ExcelExport" gives IndexOf
                // -1, and Substring then throws after the file and the log have already been
                // written.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace("\\", "/"));
            }
        }

        /// <summary>
        /// Trims the name, doubles every "]" and wraps the result in brackets, so SQL Server reads
        /// the whole text as one identifier. For example, " a]b " becomes "[a]]b]".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + name.Trim().Replace("]", "]]") + "]";
        }


        #region 获取授权设备点位的关联部门信息树
        /// <summary>
        /// Returns the C001 department tree for one B016 row. The roots are the rows whose C001004
        /// is '0', and ChildTreeData fills each node's children. IsCheck is the number of B020 rows
        /// that link this B016ID to the department, so 0 means not linked. ChildTreeData2 has the
        /// same code as ChildTreeData, so this method and GetAccreditDevicePointDepartInfoTree give
        /// the same result for the same B016ID.
        /// </summary>
        public string GetAccreditDevicePointRelatedDepartInfoTree(int B016ID)
        {
            using (NHDbContext context = new NHDbContext())
            {
                List<DepartInfoTreeResponseData> list = new List<DepartInfoTreeResponseData>();
                // Columns come from DepartInfoTreeResponseItem, but rows are read as
                // DepartInfoTreeResponseItem2, which also receives the IsCheck column added to the
                // SQL.
                string columns = ConvertModelHelper.GetModeColumns<DepartInfoTreeResponseItem>();
                // B016ID is an int, so the concatenated text can only contain digits and an
                // optional minus sign.
                string sql = @"select " + columns + ",(select count(*)  from B020 where B016ID=" + B016ID + " and C001ID=C001.ID) as IsCheck from dbo.C001 Where C001004='0'";//获取父节点为0的子节点信息
                // Only "dbo.C001" carries the prefix. B020 in the subquery is read from the
                // current database.
                sql = sql.Replace("dbo.", UnionNameDB);
                var departList = context.Database.SqlQuery<DepartInfoTreeResponseItem2>(sql).ToList();//查找公司下面的所有部门列表
                foreach (var item in departList)
                {
                    DepartInfoTreeResponseData node = new DepartInfoTreeResponseData();
                    node.ID = item.ID;
                    node.C001001 = item.C001001;
                    node.C001002 = item.C001002;
                    node.C001007 = item.C001007;
                    node.C001004 = item.C001004;
                    node.IsCheck = item.IsCheck;
                    // Issues one more query for each node. A tree with N departments costs N+1
                    // queries, and the recursion depth equals the tree depth. The C001004 codes
                    // must form a tree; a code that leads back to an ancestor would recurse until
                    // the stack overflows.
                    node.children = ChildTreeData(node.C001001, B016ID);//递归查询
                    list.Add(node);
                }
                #region 返回结果组合
                DepartInfoTreeResponseModel responseModel = new DepartInfoTreeResponseModel();
                responseModel.data = list;
                #endregion
                return JsonHelper.JsonConvertString<DepartInfoTreeResponseModel>(responseModel);
            }
        }
        /// <summary>
        /// 递归查询
        /// </summary>
        /// <param name="C001001">父节点编码</param>
        /// <param name="B016ID"></param>
        /// <returns></returns>
        private List<DepartInfoTreeResponseData> ChildTreeData(string C001001, int B016ID)
        {
            // Opens a new context at every level while the caller's context is still open. A tree
            // of depth d holds about d+1 contexts at once.
            using (NHDbContext context = new NHDbContext())
            {
                List<DepartInfoTreeResponseData> list = new List<DepartInfoTreeResponseData>();
                string columns = ConvertModelHelper.GetModeColumns<DepartInfoTreeResponseItem>();
                string sql = @"select " + columns + ",(select count(*)  from B020 where B016ID=" + B016ID + " and C001ID=C001.ID) as IsCheck from dbo.C001 Where C001004=@C001004";
                sql = sql.Replace("dbo.", UnionNameDB);
                // A null parent code is sent as an empty string, because a SqlParameter whose
                // Value is null is treated as not supplied and the command would fail.
                var departList = context.Database.SqlQuery<DepartInfoTreeResponseItem2>(sql, new SqlParameter("@C001004", C001001 ?? "")).ToList();
                foreach (var item in departList)
                {
                    DepartInfoTreeResponseData node = new DepartInfoTreeResponseData();
                    node.ID = item.ID;
                    node.C001001 = item.C001001;
                    node.C001002 = item.C001002;
                    node.C001007 = item.C001007;
                    node.C001004 = item.C001004;
                    node.IsCheck = item.IsCheck;
                    // The recursion ends at nodes whose C001001 is not used as any row's C001004,
                    // since the query then returns no rows.
                    node.children = ChildTreeData(node.C001001, B016ID);
                    list.Add(node);
                }
                return list;
            }
        }
        #endregion

        #region 获取授权设备点位的部门信息树
        /// <summary>
        /// Builds the same department tree as GetAccreditDevicePointRelatedDepartInfoTree, using
        /// ChildTreeData2 for the children.
        /// </summary>
        public string GetAccreditDevicePointDepartInfoTree(int B016ID)
        {
            using (NHDbContext context = new NHDbContext())
            {
                List<DepartInfoTreeResponseData> list = new List<DepartInfoTreeResponseData>();
                string columns = ConvertModelHelper.GetModeColumns<DepartInfoTreeResponseItem>();
                string sql = @"select " + columns + ",(select count(*)  from B020 where B016ID=" + B016ID + " and C001ID=C001.ID) as IsCheck from dbo.C001 Where C001004='0'";//获取父节点为0的子节点信息
                sql = sql.Replace("dbo.", UnionNameDB);
                var departList = context.Database.SqlQuery<DepartInfoTreeResponseItem2>(sql).ToList();//查找公司下面的所有部门列表
                foreach (var item in departList)
                {
                    DepartInfoTreeResponseData node = new DepartInfoTreeResponseData();
                    node.ID = item.ID;
                    node.C001001 = item.C001001;
                    node.C001002 = item.C001002;
                    node.C001007 = item.C001007;
                    node.C001004 = item.C001004;
                    node.IsCheck = item.IsCheck;
                    node.children = ChildTreeData2(node.C001001, B016ID);//递归查询
                    list.Add(node);
                }
                #region 返回结果组合
                DepartInfoTreeResponseModel responseModel = new DepartInfoTreeResponseModel();
                responseModel.data = list;
                #endregion
                return JsonHelper.JsonConvertString<DepartInfoTreeResponseModel>(responseModel);
            }
        }
        /// <summary>
        /// 递归查询
        /// </summary>
        /// <param name="C001001">父节点编码</param>
        /// <param name="B016ID"></param>
        /// <returns></returns>
        private List<DepartInfoTreeResponseData> ChildTreeData2(string C001001, int B016ID)
        {
            // Line for line the same as ChildTreeData, with the same one-query-per-node and
            // one-context-per-level behavior.
            using (NHDbContext context = new NHDbContext())
            {
                List<DepartInfoTreeResponseData> list = new List<DepartInfoTreeResponseData>();
                string columns = ConvertModelHelper.GetModeColumns<DepartInfoTreeResponseItem>();
                string sql = @"select " + columns + ",(select count(*)  from B020 where B016ID=" + B016ID + " and C001ID=C001.ID) as IsCheck from dbo.C001 Where C001004=@C001004";
                sql = sql.Replace("dbo.", UnionNameDB);
                var departList = context.Database.SqlQuery<DepartInfoTreeResponseItem2>(sql, new SqlParameter("@C001004", C001001 ?? "")).ToList();
                foreach (var item in departList)
                {
                    DepartInfoTreeResponseData node = new DepartInfoTreeResponseData();
                    node.ID = item.ID;
                    node.C001001 = item.C001001;
                    node.C001002 = item.C001002;
                    node.C001007 = item.C001007;
                    node.C001004 = item.C001004;
                    node.IsCheck = item.IsCheck;
                    node.children = ChildTreeData2(node.C001001, B016ID);
                    list.Add(node);
                }
                return list;
            }
        }
        #endregion
        #region 保存授权设备点位的关联部门信息
        /// <summary>
        /// Replaces the whole set of B020 department links for one B016 row with the IDs in ids. It
        /// compares the old and new sets to send "D" triggers for removed departments and "A"
        /// triggers for added ones. Any exception rolls back the delete, the insert and any work
        /// the triggers did through this context. An empty ids clears all links and sends only
        /// removals.
        /// </summary>
        public string SaveAccreditDevicePointDepartInfo(int B016ID, string ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        #region 授权设备所有人是否变更。
                        // A missing B016 row gives null and passes the state check, so links are
                        // still rewritten for an ID that has no B016 row.
                        var devicePoint = context.B016.Where(x => x.ID == B016ID).FirstOrDefault();
                        string olds = "";
                        // Returning here leaves the transaction uncommitted. Disposing it in the
                        // using block rolls it back, although nothing has been written yet at this
                        // point.
                        if (devicePoint != null && devicePoint.B016016 == 0)//授权设备  权限状态（0-未授权、1-已授权）
                        {
                            return CommonService.ResponseErrorInfo("03030008");
                        }
                        #endregion
                        //获取授权设备点位原来的关联部门列表
                        string sqlStr = string.Format(@"SELECT C001ID FROM B020 WHERE B016ID=" + B016ID);
                        // Captured before the delete, because the delete removes the only record
                        // of the previous set. For rows 4 and 9, olds becomes "4,9". With no rows
                        // it becomes "".
                        List<int> data = context.Database.SqlQuery<int>(sqlStr).ToList();
                        olds = string.Join(",", data);
                        //清空之前的关联关系
                        sqlStr = string.Format(@"DELETE FROM B020 WHERE B016ID=" + B016ID);
                        // All old links are removed first, so after the insert the table holds
                        // exactly the new selection.
                        context.Database.ExecuteSqlCommand(sqlStr);
                        //重新添加授权设备点位的关联部门信息
                        if (!string.IsNullOrEmpty(ids))
                        {
                            // Each ID goes through int.Parse, so only integers reach the SQL text.
                            // Surrounding spaces are allowed, but an empty entry such as in "1,,2"
                            // or a non-number throws FormatException and goes to the catch block.
                            // Only IDs that exist in C001 get a row, with B020001 set to 0.
                            sqlStr = string.Format(@"INSERT INTO B020(C001ID,B016ID,B020001,Creator,CreateTime)
                                              SELECT a.ID[C001ID],@B016ID[B016ID],0,@operators[Creator],GETDATE()[CreateTime] FROM dbo.C001(NOLOCK) a
                                              WHERE a.ID IN({0})", string.Join(",", Array.ConvertAll(ids.Split(','), int.Parse)));
                            // If none of the IDs exist in C001, zero rows are inserted and a fixed
                            // message is returned. The transaction is not committed, so the delete
                            // above is rolled back when it is disposed.
                            if (context.Database.ExecuteSqlCommand(sqlStr.Replace("dbo.", UnionNameDB), new List<SqlParameter>() {
                            new SqlParameter("@B016ID",B016ID),
                            new SqlParameter("@operators",Operator)}.ToArray()) <= 0)
                            {
                                LogHelper.Error("SaveDepartGroupRelatedDepart===》" + sqlStr, null);
                                return CommonService.ResponseErrorInfo("关联部门信息失败");
                            }
                        }
                        #region
                        // The difference is taken on the raw text of ids, not on the parsed or
                        // inserted values. With olds "4,9" and ids "9,12", department 4 gets "D"
                        // and 12 gets "A". An entry such as " 9" differs from "9" and would count
                        // as both removed and added. IDs missing from C001 still get "A".
                        string[] oldIds = olds.Split(',');
                        string[] newIds = (ids ?? "").Split(',');
                        // Splitting an empty olds gives one empty entry, and Convert.ToInt32("")
                        // would throw. This guard skips removals when there were no old links.
                        if (olds != "")
                        {
                            string[] removedIds = oldIds.Except(newIds).ToArray();//移除
                            foreach (string o in removedIds)
                            {
                                int departId = Convert.ToInt32(o);
                                // The department ID goes in the fifth argument; the person methods
                                // use the fourth. The trigger service receives this context, so
                                // whatever it does through that context falls inside this
                                // transaction.
                                DeviceTriggerService.RelatedDeviceTrigger(context, B016ID, 0, 0, departId, 0, "D", "", Operator);
                            }
                        }
                        // Guards against the single empty entry from splitting an empty ids, for
                        // the same reason as the olds check.
                        if (!string.IsNullOrEmpty(ids))
                        {
                            string[] addedIds = newIds.Except(oldIds).ToArray();//新增
                            foreach (string o in addedIds)
                            {
                                int departId = Convert.ToInt32(o);
                                DeviceTriggerService.RelatedDeviceTrigger(context, B016ID, 0, 0, departId, 0, "A", "", Operator);
                            }
                        }
#endregion
                        // The operation log is written only after a successful commit, so a logged
                        // save has been stored.
                        transaction.Commit();
                        //写入操作日志
                        Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        // Undoes the delete and the insert together, so the old links stay in
                        // place after any failure.
                        transaction.Rollback();
                        LogHelper.Error("SaveAccreditDevicePointDepartInfo===》" + ex.Message, null);
                        return CommonService.ResponseErrorInfo("03030003");
                    }
                }
            }
        }
        #endregion

        #region 授权设备点位关联人员信息
        /// <summary>
        /// 获取授权设备点位关联人员列表数据
        /// </summary>
        /// <param name="B016ID">逻辑设备点通行点位ID</param>
        /// <param name="where">查询条件</param>
        /// <param name="parameters">查询参数</param>
        /// <param name="pageIndex">当前第几页</param>
        /// <param name="pageSize">每页条数</param>
        /// <returns></returns>
        public string GetAccreditDevicePointPersonTable(int B016ID, string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            // Lists persons who are not yet linked to this B016 row in B019 and whose C003 row has
            // C003001=1. Those two conditions are appended to the caller's where string, which
            // must already contain WHERE.
            using (NHDbContext context = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<AccreditDevicePointPersonResponseTableData>();
                // a.ID is selected explicitly first, and the unqualified ID is removed from the
                // list because C002, C003 and C001 are all joined and each has an ID. Replace
                // removes every ",ID" substring, so a later column whose name starts with "ID"
                // would lose those letters too.
                columns = columns.Replace(",ID", "");
                where += string.Format(" AND b.C003001=1 AND a.ID NOT IN (SELECT C002ID FROM B019(NOLOCK) WHERE B016ID={0})", B016ID);
                int totalCount = 0;
                // The where text is added to the SQL and also passed on its own to SQLHelper,
                // which uses it alongside the full statement.
                string sqlStr = string.Format(@"SELECT a.ID,{0} FROM dbo.C002(NOLOCK) a 
                                                LEFT JOIN dbo.C003(NOLOCK) b ON a.ID=b.C002ID
                                                LEFT JOIN dbo.C001(NOLOCK) c ON a.C001ID=c.ID" + where, columns);
                sqlStr = sqlStr.Replace("dbo.", UnionNameDB);
                List<AccreditDevicePointPersonResponseTableData> list = SQLHelper<AccreditDevicePointPersonResponseTableData>.sqlQueryString(context, sqlStr, where, ref totalCount, parameters, false, "", "", false, "").ToList();
                #region 返回结果组合
                AccreditDevicePointPersonResponseTableModel responseModel = new AccreditDevicePointPersonResponseTableModel();
                responseModel.pageIndex = pageIndex;
                // Same rounded-up page count as in GetAccreditDevicePointTable; pageSize 0 throws.
                responseModel.totalPage = totalCount / pageSize + (totalCount % pageSize > 0 ? 1 : 0);
                responseModel.totalRecords = totalCount;
                responseModel.data = list;
                #endregion
                return JsonHelper.JsonConvertString<AccreditDevicePointPersonResponseTableModel>(responseModel);
            }
        }
        /// <summary>
        /// 获取授权设备点位已关联人员列表数据
        /// </summary>
        /// <param name="B016ID"></param>
        /// <param name="where">查询条件</param>
        /// <param name="parameters">查询参数</param>
        /// <param name="pageIndex">当前第几页</param>
        /// <param name="pageSize">每页条数</param>
        /// <returns></returns>
        public string GetHasAccreditDevicePointPersonTable(int B016ID, string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            // The reverse of GetAccreditDevicePointPersonTable: starts from the B019 rows for this
            // B016ID and joins each to its C002 person, C003 row and C001 department. Person
            // columns come through the LEFT JOINs, so a B019 row whose person no longer exists
            // still appears, with nulls.
            using (NHDbContext context = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<AccreditDevicePointPersonResponseTableData>();
                // b.ID, the person ID, is selected explicitly, so the bare ID is removed from the
                // generated list.
                columns = columns.Replace(",ID", "");
                where += string.Format(" AND a.B016ID={0}", B016ID);
                int totalCount = 0;
                string sqlStr = string.Format(@"SELECT b.ID,{0} FROM B019(NOLOCK) a
                                                LEFT JOIN dbo.C002 b ON a.C002ID=b.ID
                                                LEFT JOIN dbo.C003(NOLOCK) c ON b.ID=c.C002ID
                                                LEFT JOIN dbo.C001(NOLOCK) d ON b.C001ID=d.ID" + where, columns);
                sqlStr = sqlStr.Replace("dbo.", UnionNameDB);
                List<AccreditDevicePointPersonResponseTableData> list = SQLHelper<AccreditDevicePointPersonResponseTableData>.sqlQueryString(context, sqlStr, where, ref totalCount, parameters, false, "", "", false, "").ToList();
                #region 返回结果组合
                AccreditDevicePointPersonResponseTableModel responseModel = new AccreditDevicePointPersonResponseTableModel();
                responseModel.pageIndex = pageIndex;
                responseModel.totalPage = totalCount / pageSize + (totalCount % pageSize > 0 ? 1 : 0);
                responseModel.totalRecords = totalCount;
                responseModel.data = list;
                #endregion
                return JsonHelper.JsonConvertString<AccreditDevicePointPersonResponseTableModel>(responseModel);
            }
        }
        /// <summary>
        /// 保存授权设备点位关联人员信息
        /// </summary>
        /// <param name="B016ID">逻辑设备点通行点位ID</param>
        /// <param name="ids">选中的关联人员，人员ID为英文逗号分隔</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">逻辑设备点一体化更新接口日志文件夹</param>
        /// <returns></returns>
        public string SaveAccreditDevicePointPerson(int B016ID, string ids, string Operator, string OperatorIP, string interfacePath)
        {
            // Adds B019 links from one B016 row to the listed persons without removing existing
            // ones. It then sends an "A" trigger for every listed person. An empty ids, a B016016
            // value of 0, or no new rows at all each return an error without committing.
            using (NHDbContext context = new NHDbContext())
            {
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        // Returns before any write; the transaction is disposed uncommitted.
                        if (string.IsNullOrEmpty(ids))
                        {
                            return CommonService.ResponseErrorInfo("03030004");
                        }
                        #region 授权设备所有人是否变更。
                        var devicePoint = context.B016.Where(x => x.ID == B016ID).FirstOrDefault();
                        if (devicePoint != null && devicePoint.B016016 == 0)//授权设备  权限状态（0-未授权、1-已授权）
                        {
                            return CommonService.ResponseErrorInfo("03030008");
                        }
                        #endregion
                        // INSERT ... SELECT maps columns by position, so a.ID fills C002ID even
                        // though it is aliased [C001ID]. Persons already linked to this B016ID,
                        // and IDs not found in C002, are skipped.
                        string sqlStr = string.Format(@"INSERT INTO B019(C002ID,B016ID,B019001,B019002,Creator,CreateTime)
                                        SELECT a.ID[C001ID],@B016ID[B016ID],0,0,@operators[Creator],GETDATE()[CreateTime] FROM dbo.C002(NOLOCK) a
                                        WHERE a.ID IN({0}) AND a.ID NOT IN
                                        (
                                            SELECT C002ID FROM B019(NOLOCK) WHERE B016ID=@B016ID
                                        )", string.Join(",", Array.ConvertAll(ids.Split(','), int.Parse)));
                        // When every listed person is already linked or missing, zero rows are
                        // inserted and an error is returned. Re-saving an unchanged selection
                        // therefore reports a failure.
                        if (context.Database.ExecuteSqlCommand(sqlStr.Replace("dbo.", UnionNameDB), new List<SqlParameter>() {
                            new SqlParameter("@B016ID",B016ID),
                            new SqlParameter("@operators",Operator)}.ToArray()) <= 0)
                        {
                            LogHelper.Error("SaveAccreditDevicePointPerson===》" + sqlStr, null);
                            return CommonService.ResponseErrorInfo("03030005");
                        }
                        // Parsed again from the same text, so the triggers also fire for listed
                        // persons that the insert skipped because they were already linked.
                        var personIds = Array.ConvertAll(ids.Split(','), int.Parse);
                        foreach (var personId in personIds)
                        {
                            DeviceTriggerService.RelatedDeviceTrigger(context, B016ID, 0, personId, 0, 0, "A", "", Operator);
                        }
                        transaction.Commit();
                        //写入操作日志
                        Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        // Exception text is added to the returned message after the prefix code.
                        transaction.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// 删除授权设备点位单个已关联人员
        /// </summary>
        /// <param name="B016ID">逻辑设备点通行点位ID</param>
        /// <param name="C002ID">人员ID</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">逻辑设备点一体化更新接口日志文件夹</param>
        /// <returns></returns>
        public string DeleteAccreditDevicePointRelatedPersons(int B016ID, int C002ID, string Operator, string OperatorIP, string interfacePath)
        {
            // Removes one person's B019 link to one B016 row and sends a "D" trigger for that
            // person. It is refused when B016016 is 0, and it is an error when no row matched.
            using (NHDbContext context = new NHDbContext())
            {
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        #region 授权设备所有人是否变更。
                        var devicePoint = context.B016.Where(x => x.ID == B016ID).FirstOrDefault();
                        if (devicePoint != null && devicePoint.B016016 == 0)//授权设备  权限状态（0-未授权、1-已授权）
                        {
                            return CommonService.ResponseErrorInfo("03030008");
                        }
                        #endregion
                        string sqlStr = string.Format(@"DELETE FROM B019 WHERE B016ID={0} AND C002ID={1}", B016ID, C002ID);
                        // Zero deleted rows means the link did not exist. The method then returns
                        // before the trigger, so no "D" is sent for a missing link.
                        if (context.Database.ExecuteSqlCommand(sqlStr) <= 0)
                        {
                            LogHelper.Error("DeleteAccreditDevicePointRelatedPersons===》" + sqlStr, null);
                            return CommonService.ResponseErrorInfo("03030006");
                        }
                        DeviceTriggerService.RelatedDeviceTrigger(context, B016ID, 0, C002ID, 0, 0, "D", "", Operator);
                        transaction.Commit();
                        //写入操作日志
                        Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }
        #endregion

        #region 授权设备点位，给人员关联点位
        /// <summary>
        /// 获取授权设备点位已关联人员列表数据
        /// </summary>
        /// <param name="where">查询条件</param>
        /// <param name="parameters">查询参数</param>
        /// <param name="pageIndex">当前第几页</param>
        /// <param name="pageSize">每页条数</param>
        /// <returns></returns>
        public string GetAccreditDevicePointRelatedPersonTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            // Lists B024 rows with their person, C003, C001 and B001 details. B001 is matched on
            // B024002 = B001001. No B016ID filter is added here; which B024 rows appear depends
            // only on the caller's where string.
            using (NHDbContext context = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<AccreditDevicePointRelatedPersonResponseTableData>();
                // a.ID (the B024 ID) and a.C002ID are selected explicitly, so their generated
                // entries are removed to avoid a second, ambiguous copy.
                columns = columns.Replace(",ID", "");
                columns = columns.Replace("C002ID,", "");//这个字段名称和B001里面的字段有冲突，写的时候按照B024里面的为主
                columns = columns.Replace("B001001,", "ISNULL(B001001,0)[B001001],");//考虑到有人员未绑定卡片信息的情况
                int totalCount = 0;
                string sqlStr = string.Format(@"SELECT a.ID,a.C002ID,{0} FROM B024(NOLOCK) a 
                                                LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID=b.ID 
                                                LEFT JOIN dbo.C003(NOLOCK) c ON b.ID=c.C002ID
                                                LEFT JOIN dbo.C001(NOLOCK) d ON b.C001ID=d.ID
                                                LEFT JOIN dbo.B001(NOLOCK) e ON a.B024002=e.B001001" + where, columns);
                sqlStr = sqlStr.Replace("dbo.", UnionNameDB);
                List<AccreditDevicePointRelatedPersonResponseTableData> list = SQLHelper<AccreditDevicePointRelatedPersonResponseTableData>.sqlQueryString(context, sqlStr, where, ref totalCount, parameters, false, "", "", false, "").ToList();
                #region 返回结果组合
                AccreditDevicePointRelatedPersonResponseTableModel responseModel = new AccreditDevicePointRelatedPersonResponseTableModel();
                responseModel.pageIndex = pageIndex;
                responseModel.totalPage = totalCount / pageSize + (totalCount % pageSize > 0 ? 1 : 0);
                responseModel.totalRecords = totalCount;
                responseModel.data = list;
                #endregion
                return JsonHelper.JsonConvertString<AccreditDevicePointRelatedPersonResponseTableModel>(responseModel);
            }
        }
        /// <summary>
        /// 取消一个人关联的授权设备点位之间的关系
        /// </summary>
        /// <param name="ID">一个人关联的授权设备点位之间的关系ID（关联B024）</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">逻辑设备点一体化更新接口日志文件夹</param>
        /// <returns></returns>
        public string DeleteAccreditDevicePointRelatedPerson(int ID,int B024001, string Operator, string OperatorIP, string interfacePath)
        {
            // Does not delete anything. It sets B024001 on the B024 row with the given ID, then
            // sends a command for that row's person on every B002 linked to its B016 through B017.
            // With B024001 = 0 the flag is "A"; any other value gives "D".
            using (NHDbContext context = new NHDbContext())
            {
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        string sqlStr = string.Format(@"UPDATE B024 SET B024001={0} WHERE ID={1}", B024001,ID);
                        // Zero updated rows means no B024 row has this ID, so an error is returned
                        // before the row is read below.
                        if (context.Database.ExecuteSqlCommand(sqlStr) <= 0)
                        {
                            LogHelper.Error("DeleteAccreditDevicePointRelatedPerson===》" + sqlStr, null);
                            return CommonService.ResponseErrorInfo("03030006");
                        }
                        // Read after the update, inside the same transaction. The row is known to
                        // exist because the update touched at least one row.
                        var relation = context.B024.Where(x => x.ID == ID).FirstOrDefault();
                        // relation.B016ID is numeric, so the concatenated SQL holds only digits
                        // after the equals sign.
                        string sqls = "SELECT B002ID FROM B017 WHERE B016ID=" + relation.B016ID;
                        var list = context.Database.SqlQuery<int>(sqls).ToList();
                        List<int> personIds = new List<int>();
                        personIds.Add(relation.C002ID); string adFlag = B024001 == 0 ? "A" : "D";
                        foreach (int i in list)
                        {
                            // One call per B002ID, each with a list that holds only this one
                            // person.
                            DeviceTriggerService.right_command(context, 0, adFlag, Operator, i, personIds);
                        }
                        transaction.Commit();
                        //写入操作日志
                        Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }
        #endregion

        #region 授权设备点位，设置人员出入通行时长
        /// <summary>
        /// 根据ID获取授权设备点位关联人员-设置人员出入通行时长信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetDevicePointPersonInfoTimesByID(int ID)
        {
            // Follows B024 to B016ID, then to the first B017 row for that B016ID, then to its B002
            // row, and returns the B001 rows whose B001005 equals B002022. No B024 row returns an
            // error, and no B017 row returns a model whose data is null.
            using (NHDbContext context = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<TransitTimesResponseTableData>();
                var b024bll = context.B024.Where(x => x.ID == ID).FirstOrDefault();
                if (b024bll != null)
                {
                    // FirstOrDefault has no ordering, so when a point has several B017 rows only
                    // one of them decides which B001 rows are returned.
                    var b017bll = context.B017.Where(x => x.B016ID == b024bll.B016ID).FirstOrDefault();
                    if (b017bll != null)
                    {
                        var b002bll = context.B002.Where(x => x.ID == b017bll.B002ID).FirstOrDefault();
                        // If the B002ID matches no B002 row, b002bll is null and reading B002022
                        // throws; there is no catch here. "dbo.B001" is used as written, without
                        // the UnionNameDB replacement.
                        var list = context.Database.SqlQuery<TransitTimesResponseTableData>("SELECT " + columns + " FROM dbo.B001(NOLOCK) WHERE B001005=" + b002bll.B002022).ToList();
                        return JsonHelper.JsonConvertString<TransitTimesResponseTableModel>(new TransitTimesResponseTableModel() { data = list });
                    }
                    else
                    {
                        return JsonHelper.JsonConvertString<TransitTimesResponseTableModel>(new TransitTimesResponseTableModel() { data = null });
                    }
                }
                else
                {
                    return CommonService.ResponseErrorInfo("00000016");
                }
            }
        }
        /// <summary>
        /// 设置人员出入通行时长
        /// </summary>
        /// <param name="updateColumn">出入通行时长关联关系</param>
        /// <param name="where">查询条件</param>
        /// <param name="parameters">查询参数</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">逻辑设备点位关联人员接口日志文件夹</param>
        /// <returns></returns>
        public string ModifyDevicePointPersonInfoTimes(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            // Runs a caller-built SET clause against one B024 row, copies the row's new B024002
            // into B006003 for the same person on every B002 linked to the point, and then sends
            // "A" for that person to each of those B002. Both updates and the triggers share one
            // transaction.
            using (NHDbContext context = new NHDbContext())
            {
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        // updateColumn is inserted into the statement as given. The parameters
                        // array must bind every name it uses, plus the ID.
                        string sqlStr = @"UPDATE dbo.B024 SET " + updateColumn + " WHERE ID=@ID;";
                        // The number of affected rows is not checked; an ID that matches nothing
                        // still goes on to the lookup below.
                        context.Database.ExecuteSqlCommand(sqlStr, parameters);
                        // Looks the ID up under the exact name "@id". String == is case-sensitive,
                        // so an entry named only "@ID" is not found and the line throws.
                        int ID = Convert.ToInt32(parameters.FirstOrDefault(t => t.ParameterName == "@id").Value.ToString());
                        // Read after the update so that B024002 holds the new value. If no row has
                        // this ID, b024bll is null and building the parameters throws, which rolls
                        // everything back.
                        var b024bll = context.B024.Where(x => x.ID == ID).FirstOrDefault();
                        List<SqlParameter> b006Parameters = new List<SqlParameter>() {
                            new SqlParameter("@B006003",b024bll.B024002),
                            new SqlParameter("@B016ID",b024bll.B016ID),
                            new SqlParameter("@C002ID",b024bll.C002ID)};
                        // B006 rows are changed only where their B002ID belongs to a B017 row of
                        // the same B016ID; other points' B006 rows for this person are left alone.
                        sqlStr = @"UPDATE dbo.B006 SET B006003=@B006003 WHERE C002ID=@C002ID AND EXISTS (SELECT * FROM B017 a LEFT JOIN B002 b ON A.B002ID=B.ID WHERE a.B016ID=@B016ID AND B006.B002ID=B.ID)";
                        context.Database.ExecuteSqlCommand(sqlStr, b006Parameters.ToArray());
                        List<int> personIds = new List<int>();
                        // Always "A" here, because the person keeps the link and only its B024002
                        // value changed.
                        personIds.Add(b024bll.C002ID); string adFlag = "A";
                        var list = context.B017.Where(i => i.B016ID == b024bll.B016ID).Select(i => i.B002ID).ToList();
                        foreach (int i in list)
                        {
                            DeviceTriggerService.right_command(context, 0, adFlag, Operator, i, personIds);
                        }
                        transaction.Commit();
                        //写入操作日志
                        Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception)
                    {
                        // Rolls back both updates. The exception itself is dropped, and only the
                        // fixed error code is returned.
                        transaction.Rollback();
                        return CommonService.ResponseErrorInfo("03030007");
                    }
                }
            }
        }
        #endregion

        #region 授权设备点位，设置人员出入通行权限
        /// <summary>
        /// 获取授权设备点位未关联人员列表数据
        /// </summary>
        /// <param name="B016ID">逻辑设备点ID</param>
        /// <param name="where">查询条件</param>
        /// <param name="parameters">查询参数</param>
        /// <param name="pageIndex">当前第几页</param>
        /// <param name="pageSize">每页条数</param>
        /// <returns></returns>
        public string GetAccreditDevicePointPersonOneTable(int B016ID, string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            // Lists persons who have a B019 link to this B016 row but no B021 row for it. b.ID,
            // the C002 ID, comes first in the select.
            using (NHDbContext context = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<AccreditDevicePointPersonResponseTableData>();
                columns = columns.Replace(",ID", "");
                where += string.Format(" AND a.B016ID={0} AND a.C002ID NOT IN (SELECT distinct C002ID FROM B021(NOLOCK) WHERE B016ID={0})", B016ID);
                int totalCount = 0;
                string sqlStr = string.Format(@"SELECT b.ID,{0} FROM B019(NOLOCK) a
                                               LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID=b.ID
                                               LEFT JOIN dbo.C003(NOLOCK) c ON b.ID=c.C002ID
                                               LEFT JOIN dbo.C001(NOLOCK) d ON b.C001ID=d.ID " + where, columns);
                sqlStr = sqlStr.Replace("dbo.", UnionNameDB);
                List<AccreditDevicePointPersonResponseTableData> list = SQLHelper<AccreditDevicePointPersonResponseTableData>.sqlQueryString(context, sqlStr, where, ref totalCount, parameters, false, "", "", false, "").ToList();
                #region 返回结果组合
                AccreditDevicePointPersonResponseTableModel responseModel = new AccreditDevicePointPersonResponseTableModel();
                responseModel.pageIndex = pageIndex;
                responseModel.totalPage = totalCount / pageSize + (totalCount % pageSize > 0 ? 1 : 0);
                responseModel.totalRecords = totalCount;
                responseModel.data = list;
                #endregion
                return JsonHelper.JsonConvertString<AccreditDevicePointPersonResponseTableModel>(responseModel);
            }
        }
        /// <summary>
        /// 获取授权设备点位已关联人员列表数据（第二个列表）
        /// </summary>
        /// <param name="B016ID">逻辑设备点ID</param>
        /// <param name="where">查询条件</param>
        /// <param name="parameters">查询参数</param>
        /// <param name="pageIndex">当前第几页</param>
        /// <param name="pageSize">每页条数</param>
        /// <returns></returns>
        public string GetAccreditDevicePointPersonTwoTable(int B016ID, string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            // Lists persons who have at least one B021 row for this B016 row, starting from C002.
            // DISTINCT in the subquery keeps a person with several B021 rows to a single row.
            using (NHDbContext context = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<AccreditDevicePointPersonResponseTableData>();
                columns = columns.Replace(",ID", "");
                where += string.Format(" AND a.ID IN (SELECT distinct C002ID FROM B021(NOLOCK) WHERE B016ID={0})", B016ID);
                int totalCount = 0;
                string sqlStr = string.Format(@"SELECT a.ID,{0} FROM dbo.C002(NOLOCK) a
                                                LEFT JOIN dbo.C003(NOLOCK) b ON a.ID=b.C002ID
                                                LEFT JOIN dbo.C001(NOLOCK) c ON a.C001ID=c.ID " + where, columns);
                sqlStr = sqlStr.Replace("dbo.", UnionNameDB);
                List<AccreditDevicePointPersonResponseTableData> list = SQLHelper<AccreditDevicePointPersonResponseTableData>.sqlQueryString(context, sqlStr, where, ref totalCount, parameters, false, "", "", false, "").ToList();
                #region 返回结果组合
                AccreditDevicePointPersonResponseTableModel responseModel = new AccreditDevicePointPersonResponseTableModel();
                responseModel.pageIndex = pageIndex;
                responseModel.totalPage = totalCount / pageSize + (totalCount % pageSize > 0 ? 1 : 0);
                responseModel.totalRecords = totalCount;
                responseModel.data = list;
                #endregion
                return JsonHelper.JsonConvertString<AccreditDevicePointPersonResponseTableModel>(responseModel);
            }
        }
        /// <summary>
        /// 授权设备点位单个未关联人员
        /// </summary>
        /// <param name="B016ID">逻辑设备点ID</param>
        /// <param name="ids">选中人员的ID</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">人员关联授权设备点位逻辑接口日志文件夹</param>
        /// <returns></returns>
        public string AddAccreditDevicePointPersonTwoTable(int B016ID,string ids, string Operator, string OperatorIP, string interfacePath)
        {
            // Creates B021 rows for each listed person against every B002 linked to the point
            // through B017. It then sends "A" for the whole list to each of those B002. Unlike
            // SaveAccreditDevicePointPerson, it does not check how many rows were inserted.
            using (NHDbContext context = new NHDbContext())
            {
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        if (string.IsNullOrEmpty(ids))
                        {
                            return CommonService.ResponseErrorInfo("03030004");
                        }
                        // T holds the point's B017 rows and T1 the listed IDs that exist in C002.
                        // The comma join pairs each T row with each T1 row, so 2 B002 rows and 3
                        // new persons give 6 inserted rows. Persons who already have any B021 row
                        // for this point are left out entirely.
                        string sqlStr = string.Format(@";WITH T as
                                                (
                                                    SELECT B002ID,B016ID FROM B017(NOLOCK) WHERE B016ID=@B016ID
                                                ),
                                                T1 as
                                                (
                                                    SELECT ID[C002ID] FROM dbo.C002(NOLOCK) WHERE ID IN({0})
                                                )
                                                INSERT INTO B021(B002ID,B016ID,C002ID,Creator,CreateTime)
                                                SELECT a.B002ID,a.B016ID,b.C002ID,@operators,getdate() FROM T a,T1 b 
                                                WHERE b.C002ID NOT IN 
                                                (
                                                    SELECT distinct C002ID FROM B021(NOLOCK) WHERE B016ID=@B016ID
                                                )", string.Join(",", Array.ConvertAll(ids.Split(','), int.Parse)));
                        // Uses BaseGlobals.UnionNameDB directly instead of the field; both start
                        // from the same value.
                        sqlStr = sqlStr.Replace("dbo.", BaseGlobals.UnionNameDB);
                        context.Database.ExecuteSqlCommand(sqlStr, new List<SqlParameter>() {
                        new SqlParameter("@B016ID",B016ID),
                        new SqlParameter("@operators",Operator)}.ToArray());
                        // Parsed from the same ids text, so the trigger list includes persons the
                        // insert skipped because they already had B021 rows or were not found in
                        // C002.
                        var idArray = Array.ConvertAll(ids.Split(','), int.Parse);
                        List<int> personIds = new List<int>();
                        foreach (var v in idArray)
                        {
                            personIds.Add(v);
                        }
                        string adFlag = "A";
                        // A point with no B017 rows inserts nothing and sends no commands, yet
                        // still commits and returns success.
                        var list = context.B017.Where(i => i.B016ID == B016ID).Select(i => i.B002ID).ToList();
                        foreach (int i in list)
                        {
                            DeviceTriggerService.right_command(context, 0, adFlag, Operator, i, personIds);
                        }
                        transaction.Commit();
                        //写入操作日志
                        Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        return CommonService.ResponseSuccessInfo("00000003");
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
        /// 删除授权设备点位单个已关联人员
        /// </summary>
        /// <param name="B016ID">逻辑设备点ID</param>
        /// <param name="C002ID">人员ID</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">授权设备点位权限接口更新日志文件夹</param>
        /// <returns></returns>
        public string DeleteAccreditDevicePointPersonTwoTable(int B016ID, int C002ID, string Operator, string OperatorIP, string interfacePath)
        {
            // Deletes every B021 row for this person and point, one per B002, without checking how
            // many were removed. It then sends flag "A" for that single person to each B002 linked
            // to the point through B017.
            using (NHDbContext context = new NHDbContext())
            {
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        string sqlStr = string.Format(@"DELETE FROM B021 WHERE B016ID={0} AND C002ID={1}", B016ID, C002ID);
                        // A person with no B021 rows for this point deletes nothing, and the
                        // method still goes on to the commands and success.
                        context.Database.ExecuteSqlCommand(sqlStr);
                        List<int> personIds = new List<int>();
                        personIds.Add(C002ID); string adFlag = "A";
                        var list = context.B017.Where(i => i.B016ID == B016ID).Select(i => i.B002ID).ToList();
                        foreach (int i in list)
                        {
                            DeviceTriggerService.right_command(context, 0, adFlag, Operator, i, personIds);
                        }
                        transaction.Commit();
                        //写入操作日志
                        Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        // Unlike the other delete methods, this one also logs the exception
                        // message before returning it.
                        LogHelper.Error("DeleteAccreditDevicePointPersonTwoTable===》" + ex.Message, null);
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }
        #endregion
    }
}
