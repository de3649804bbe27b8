/*
 * Serves device records and their related rows (B003, B004, B005, B006, B008, B026, B027) as JSON
 * strings. Each public method opens its own NHDbContext and builds raw SQL from caller-supplied
 * column lists, where clauses and SqlParameter arrays. Results are wrapped in a response model or
 * in a CommonService success/error response, and most write methods add an operation log after
 * they succeed. Some queries rewrite the "dbo." prefix to the configured UnionNameDB, so tables
 * written with that prefix are read from that database and tables written without it are read from
 * the current one. AddDeviceInfo, ModifyDeviceInfo and SetRecordArchive use explicit transactions,
 * while the other writes run as separate statements.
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
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace SELVOLIN.MSS.Service.Device
{
    /// <summary>
    /// 设备管理
    /// </summary>
    public class DeviceInfoService : IDeviceInfoService
    {
        /// <summary>
        /// UnionNameDB
        /// </summary>
        private string UnionNameDB = BaseGlobals.UnionNameDB;

        #region 设备列表
        /// <summary>
        /// 获取设备列表
        /// </summary>
        /// <param name="where">搜索条件</param>
        /// <param name="parameters">搜索参数</param>
        /// <param name="pageIndex">起始页</param>
        /// <param name="pageSize">显示条数</param>
        /// <returns>JSON格式字符串</returns>
        public string GetDeviceInfoTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            // Builds a column list from the response type, replaces some names with SQL
            // expressions, refreshes the B002021 flags, runs the joined query, and wraps the rows
            // and page counts into the JSON response.
            using (NHDbContext db = new NHDbContext())
            {
                // The Replace calls below expect the generated list to be comma-joined, with each
                // replaced name preceded by a comma; a name at the very start of the list would
                // not match the ",Name" pattern and would pass through unchanged.
                string needColumn = ConvertModelHelper.GetModeColumns<DeviceInfoResponseTableData>();
                // ID is removed because the SELECT writes a.ID explicitly ahead of the generated
                // columns.
                needColumn = needColumn.Replace(",ID", "");
                // IsAuthorize is computed and not read from a column: a non-empty, non-null
                // B002005 gives 0, and an empty or null value gives 1. SetDeviceInfoAuthInfo
                // writes that column.
                needColumn = needColumn.Replace(",IsAuthorize", ",(case when a.b002005 !='' and a.b002005  is not null then 0 else 1 end)[IsAuthorize]");
                // WaitNum counts this device's B008 rows whose B008002 is 0. SetDeviceInfoReboot
                // inserts rows of exactly that kind, so each reboot request adds one until B008002
                // changes.
                needColumn = needColumn.Replace(",WaitNum", ",(select count(0) from B008(NOLOCK) where B002ID=a.ID AND B008002=0) as WaitNum");
                // AuthorizeNum counts every B006 row that points at the device, with no further
                // filter.
                needColumn = needColumn.Replace(",AuthorizeNum", ",(select count(0) from B006(NOLOCK) where B002ID=a.ID) as AuthorizeNum");
                // IsForAttendance is dropped from the list entirely, so that property is not
                // filled by this query.
                needColumn = needColumn.Replace(",IsForAttendance", "");

                // Sets B002021=1 on every row whose B002020 is more than 5 minutes old. Example:
                // B002020 at 10:00 and now 10:06 gives 10:05 < 10:06, so the row is not in the
                // subquery and is updated. A NULL B002020 never satisfies the comparison, so such
                // rows are updated too.
                string changeStatusSql = @" UPDATE B002 SET B002021=1 WHERE ID NOT IN (SELECT ID FROM B002 WHERE (dateadd(n, 5, B002020) >= GETDATE()))";
                // This runs on every list request, before the SELECT and outside any transaction,
                // so the page already shows the refreshed flags.
                db.Database.ExecuteSqlCommand(changeStatusSql);

                int records = 0;
                // The where text is appended to the format string before string.Format runs, so it
                // must carry its own WHERE keyword, and any literal '{' or '}' in it would make
                // Format throw.
                string selectSql = string.Format(@"SELECT 
		                                      a.ID,{0}
                                              FROM dbo.B002(NOLOCK) a
                                              LEFT JOIN dbo.B003(NOLOCK) b ON a.ID = b.B002ID  " + where, needColumn);

                // The helper gets both the full SQL and the bare where text and returns the record
                // count through ref. That count becomes totalRecords and drives the page
                // arithmetic below.
                List<DeviceInfoResponseTableData> allRecords = SQLHelper<DeviceInfoResponseTableData>.sqlQueryString(db, selectSql, where, ref records, parameters).ToList();

                DeviceInfoResponseTableModel responseModel = new DeviceInfoResponseTableModel();
                responseModel.pageIndex = pageIndex;
                // Ceiling division: 45 records with pageSize 20 gives 2 + 1 = 3 pages, and 40
                // records gives exactly 2. A pageSize of 0 throws DivideByZeroException.
                responseModel.totalPage = (records / pageSize) + ((records % pageSize) > 0 ? 1 : 0);
                responseModel.totalRecords = records;
                responseModel.data = allRecords;

                // The whole model, including paging fields and rows, is serialized to the returned
                // string.
                return responseModel.JsonConvertString<DeviceInfoResponseTableModel>();
            }
        }
        #endregion

        #region 导出设备列表
        /// <summary>
        /// 导出设备列表
        /// </summary>
        /// <param name="where">条件</param>
        /// <param name="parameters">参数</param>
        /// <param name="excelExportFile">导出目录</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口地址</param>
        /// <param name="webApiUrl">webapi</param>
        /// <returns>Json字符串</returns>
        public string ExportDeviceInfoTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            // Export builds its SELECT list from the @fieldKeys/@fieldNames parameters, writes the
            // rows to an Excel file at excelExportFile, and returns a URL to that file under
            // webApiUrl.
            using (NHDbContext db = new NHDbContext())
            {
                // FirstOrDefault followed by .Value means a missing @fieldKeys or @fieldNames
                // parameter throws NullReferenceException instead of returning an error code.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();

                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");//参数不完整
                }

                // Keys and names are paired by position, so the two comma lists must have the same
                // length and the same order.
                string[] keys = fieldKeys.Split(',');
                string[] names = fieldNames.Split(',');

                // Mismatched counts, for example three keys and two names, are rejected before any
                // SQL is built.
                if (keys.Count() != names.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");//参数不完整
                }

                string fields = "";
                for (int i = 0; i < keys.Count(); i++)
                {
                    // Each dotted key part and each name is bracketed by QuoteName. Example: keys
                    // "a.B002004,b.B003001" and names "X,Y" yield "[a].[B002004] as
                    // [X],[b].[B003001] as [Y]," before the trailing comma is trimmed.
                    fields += string.Join(".", keys[i].Split('.').Select(p => QuoteName(p.Trim()))) + " as " + QuoteName(names[i].Trim()) + ",";
                }
                // Keys must use the aliases a (B002) and b (B003) defined in this FROM clause.
                // Unlike the list query, this one reads without NOLOCK.
                string sql = "SELECT " + fields.TrimEnd(',') + " FROM B002 a LEFT JOIN  B003 b on a.ID=b.B002ID " + where;

                // The full parameter array is passed, including @fieldKeys and @fieldNames, which
                // the SQL does not reference.
                DataTable deviceInfoTable = SQLHelper.sqlQueryString(db.Database, sql, parameters);

                // A null table and a table with zero rows are both treated as no result, and in
                // that case no file is written.
                if (deviceInfoTable == null || deviceInfoTable.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006"); //无结果记录
                }

                // The names array becomes the sheet's header captions, in the same order as the
                // selected columns.
                byte[] resultBytes = ExcelExportHelper.ExportExcel(deviceInfoTable, "03010002", false, names);

                // FileMode.Create overwrites any existing file at that path.
                using (FileStream objFile = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    objFile.Write(resultBytes, 0, resultBytes.Length);
                    objFile.Flush();
                    objFile.Close();
                }

                OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty,string.Empty, interfacePath, OperatorIP);

                // The URL is the part of the path from "ExcelExport" onward, with backslashes
                // turned into slashes: "...\ExcelExport\d.xlsx" becomes webApiUrl +
                // "/ExcelExport/d.xlsx". A path without "ExcelExport" makes IndexOf return -1, and
                // Substring then throws.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace("\\", "/"));
            }
        }
        #endregion

        #region 新增设备
        /// <summary>
        /// 新增设备
        /// </summary>
        /// <param name="insertColumn_2">B002表插入字段</param>
        /// <param name="parameters_2">B002表参数</param>
        /// <param name="insertColumn_3">B003表插入字段</param>
        /// <param name="parameters_3">B003表参数</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口地址</param>
        /// <returns>Json字符串</returns>
        public string AddDeviceInfo(string insertColumn_2, SqlParameter[] parameters_2, string insertColumn_3, SqlParameter[] parameters_3, string Operator, string OperatorIP, string interfacePath)
        {
            // Inside one transaction, checks B002004 for duplicates, inserts the B002 row, derives
            // its B002001 number, inserts B003 with the new ID, and for type "1" adds two B004
            // rows. Every early return leaves the transaction uncommitted, so disposing it
            // discards the writes made so far.
            using (NHDbContext db = new NHDbContext())
            {
                using (DbContextTransaction transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        //B002004
                        string B002004 = parameters_2.FirstOrDefault(t => t.ParameterName == "@B002004").Value.ToString();
                        // The local B002006 string keeps the caller's original value even if the
                        // parameter object is changed below, and the B004 branch later tests this
                        // local string.
                        string B002006 = parameters_2.FirstOrDefault(t => t.ParameterName == "@B002006").Value.ToString();
                        string IsForAttendance = parameters_2.FirstOrDefault(x => x.ParameterName == "@IsForAttendance").Value.ToString();

                        // Type "1" combined with IsForAttendance "0" stores 2 instead. The local
                        // string stays "1", so that device still gets its two B004 rows.
                        if (B002006 == "1" && IsForAttendance == "0")//设备类型为门禁时，会有考勤设备0
                        {
                            parameters_2.FirstOrDefault(x => x.ParameterName == "@B002006").Value = 2;
                        }

                        // Any existing B002 row with the same B002004 stops the insert before
                        // anything is written.
                        int devCount = db.Database.SqlQuery<int>("SELECT COUNT(0)[obj] FROM dbo.B002(NOLOCK) WHERE B002004=@B002004", new SqlParameter("@B002004", B002004)).FirstOrDefault();
                        if (devCount > 0)
                        {
                            return CommonService.ResponseErrorInfo("03010003");
                        }
                        // Both the column name and its placeholder are removed from the insert
                        // text, so IsForAttendance only decides the B002006 value and is not
                        // written itself. insertColumn_2 must hold the column list and VALUES
                        // clause that follow "INSERT INTO dbo.B002".
                        insertColumn_2 = insertColumn_2.Replace(",IsForAttendance", "").Replace(",@IsForAttendance", "");
                        //生成设备主键ID
                        int id = db.Database.SqlQuery<int>("INSERT INTO dbo.B002 " + insertColumn_2 + ";SELECT CAST(scope_identity() AS INT)", parameters_2).FirstOrDefault();
                        // The ID comes from SCOPE_IDENTITY() in the same batch as the insert. A
                        // value of 0 or less, including no row, aborts with nothing committed.
                        if (id <= 0)
                        {
                            return CommonService.ResponseErrorInfo("00000009");
                        }
                        //生成编号
                        string sql = "Update B002 Set B002001='1'+CASE WHEN ID>9999 THEN CAST(ID as varchar) ELSE RIGHT('0000000'+CAST(ID as varchar),4) END WHERE ID=" + id;
                        // B002001 becomes '1' followed by the ID, padded to four digits up to
                        // 9999: ID 7 gives "10007", ID 123 gives "10123", and ID 12345 gives
                        // "112345".
                        db.Database.ExecuteSqlCommand(sql);

                        //将自动生成的主键ID赋值
                        parameters_3.FirstOrDefault(x => x.ParameterName == "@B002ID").Value = id;
                        //插入B003表
                        if (db.Database.ExecuteSqlCommand("INSERT INTO dbo.B003 " + insertColumn_3, parameters_3) > 0)//插入成功
                        {
                            // This tests the original type string, so it also runs when the stored
                            // type was changed to 2 above.
                            if (B002006 == "1")//如果为门禁设备，需要插入门禁设备做为多个门禁点，默认为远程开启，常开
                            {
                                // UNION ALL inserts exactly two rows, with B004001 set to 1 and 2,
                                // sharing the same creator, device ID and remaining constant
                                // values.
                                db.Database.ExecuteSqlCommand(@"INSERT INTO B004(Creator,CreateTime,B002ID,B004001,B004004,B004005,B004006,B004007,B004009,B004010) 
                                                                SELECT @Creator,Getdate(),@B002ID,1,1,0,'0',0,0,0 
                                                                UNION ALL
                                                                SELECT @Creator,Getdate(),@B002ID,2,1,0,'0',0,0,0 ",
                                                              new SqlParameter("@B002ID", id),
                                                              new SqlParameter("@Creator", Operator));
                            }
                        }
                        else
                        {
                            // A B003 insert that affects no rows returns an error, and the B002
                            // row and its number are rolled back when the transaction is disposed.
                            return CommonService.ResponseErrorInfo("00000009");
                        }
                        // The commit comes before the operation log, so the log write is not part
                        // of the transaction.
                        transaction.Commit();

                        OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty,string.Empty, interfacePath, OperatorIP);
                        //插入成功
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including a NullReferenceException from a missing
                        // expected parameter, rolls back every write and returns the generic error
                        // after logging the message.
                        transaction.Rollback();
                        LogHelper.Error("AddDeviceInfo===》" + ex.Message);//事务回滚
                        return CommonService.ResponseErrorInfo("00000009");

                    }
                }
            }
        }
        #endregion

        #region 根据主键编号获取设备信息
        /// <summary>
        /// 根据主键编号获取设备信息
        /// </summary>
        /// <param name="CodeID">主键编号</param>
        /// <returns>JSON字符串</returns>
        public string GetDeviceInfoByID(int CodeID)
        {
            // Reads one device with its B003 columns. CodeID is an int that is concatenated into
            // the SQL, and an unknown ID leaves data null in the response.
            using (NHDbContext db = new NHDbContext())
            {
                string needColumn = ConvertModelHelper.GetModeColumns<DeviceInfoResponseByIdData>();
                needColumn = needColumn.Replace(",ID", "");
                // IsForAttendance is derived from the stored type: B002006 = 2 gives 0, and any
                // other value, including 0, gives 1. This undoes the mapping applied by
                // AddDeviceInfo and ModifyDeviceInfo.
                needColumn = needColumn.Replace(",IsForAttendance", ",(case B002006 when 2 then 0 else 1 end) as IsForAttendance");
                string sql = string.Format(@"SELECT 
		                              a.ID,{0}
                                      FROM dbo.B002(NOLOCK) a
                                      LEFT JOIN dbo.B003(NOLOCK) b ON a.ID = b.B002ID WHERE a.ID=" + CodeID + "", needColumn);

                // Only the first matching row is used.
                var allRecords = db.Database.SqlQuery<DeviceInfoResponseByIdData>(sql).FirstOrDefault();

                DeviceInfoResponseByIdModel responseModel = new DeviceInfoResponseByIdModel();
                responseModel.data = allRecords;

                return responseModel.JsonConvertString<DeviceInfoResponseByIdModel>();
            }
        }
        #endregion

        #region 修改设备
        /// <summary>
        /// 修改设备
        /// </summary>
        /// <param name="updateColumn_2">B002表更新字段</param>
        /// <param name="parameters_2">B002表参数</param>
        /// <param name="where">更新B002条件</param>
        /// <param name="updateColumn_3">B003表更新字段</param>
        /// <param name="parameters_3">B003表参数</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口地址</param>
        /// <returns>Json字符串</returns>
        public string ModifyDeviceInfo(string updateColumn_2, SqlParameter[] parameters_2, string where, string updateColumn_3, SqlParameter[] parameters_3, string Operator, string OperatorIP, string interfacePath)
        {
            // Updates B002, then B003 for the same device, inside one transaction. A zero row
            // count on either update returns an error without committing, so the B002 change is
            // undone on dispose.
            using (NHDbContext db = new NHDbContext())
            {
                using (DbContextTransaction transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        // Both values are read with FirstOrDefault().Value, so either parameter
                        // being absent throws and ends in the catch block.
                        string B002006 = parameters_2.FirstOrDefault(x => x.ParameterName == "@B002006").Value.ToString();
                        //设备类型不为公共设备
                        string IsForAttendance = parameters_2.FirstOrDefault(x => x.ParameterName == "@IsForAttendance").Value.ToString();
                        // Type "0" is stored as sent. Any other type becomes 2 when
                        // IsForAttendance is "0" and 1 otherwise; for example type "2" with
                        // IsForAttendance "1" is stored as 1.
                        if (B002006 != "0")
                        {
                            if (IsForAttendance == "0")
                            {
                                parameters_2.FirstOrDefault(x => x.ParameterName == "@B002006").Value = 2;
                            }
                            else
                            {
                                parameters_2.FirstOrDefault(x => x.ParameterName == "@B002006").Value = 1;
                            }
                        }

                        // Only the exact text ",IsForAttendance=@IsForAttendance" is removed, so
                        // any other spacing or position would leave it in the SET clause. The row
                        // is chosen by @ID.
                        string sql = "UPDATE dbo.B002 SET " + updateColumn_2.Replace(",IsForAttendance=@IsForAttendance", "") + " WHERE ID=@ID";

                        if (db.Database.ExecuteSqlCommand(sql, parameters_2) == 0)
                        {
                            LogHelper.Error("ModifyDeviceInfo===》" + sql);//事务回滚
                            return CommonService.ResponseErrorInfo("00000010");
                        }

                        // The parameter lookup compares names with ordinal ==, so parameters_2
                        // must contain one named exactly "@id" in lowercase, or this line throws
                        // and the whole update rolls back.
                        parameters_3.FirstOrDefault(x => x.ParameterName == "@B002ID").Value = parameters_2.FirstOrDefault(x => x.ParameterName == "@id").Value;
                        sql = "UPDATE dbo.B003 SET " + updateColumn_3 + " WHERE B002ID=@B002ID";
                        // B003 is matched by its B002ID, so a device without a B003 row fails here
                        // and its B002 update is discarded.
                        if (db.Database.ExecuteSqlCommand(sql, parameters_3) == 0)
                        {
                            LogHelper.Error("ModifyDeviceInfo===》" + sql);//事务回滚
                            return CommonService.ResponseErrorInfo("00000010");
                        }
                        transaction.Commit();

                        OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty,string.Empty, interfacePath, OperatorIP);
                        //修改成功
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        // The exception message is appended to the error code in the returned
                        // text.
                        transaction.Rollback();//事务回滚
                        return CommonService.ResponseErrorInfo("00000010" + "：" + ex.Message);
                    }
                }
            }
        }
        #endregion

        #region 删除设备
        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="ids">主键编号字符串</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口地址</param>
        /// <returns>Json字符串</returns>
        public string DeleteDeviceInfo(string ids, string Operator, string OperatorIP, string interfacePath)
        {
            // Deletes the listed devices and their B003 rows, unless any of them is still
            // referenced from B017.
            using (NHDbContext db = new NHDbContext())
            {
                // Only integer tokens survive, so "3, x,5" becomes "3,5"; input with no valid ID
                // becomes empty and is rejected next.
                ids = ToSafeIds(ids);
                if (string.IsNullOrEmpty(ids))
                {
                    return CommonService.ResponseErrorInfo("00000007");//参数不完整
                }

                // A single B017 reference to any listed ID blocks the whole delete, including the
                // IDs that are not referenced.
                string sql = string.Format(@"SELECT COUNT(0) FROM dbo.B017(NOLOCK) WHERE B002ID IN ({0})", ids);
                var bindingCount = db.Database.SqlQuery<int>(sql).FirstOrDefault();
                if (bindingCount > 0)
                {
                    return CommonService.ResponseErrorInfo("03010004");
                }
                // Both deletes run in one batch, and the returned count is their combined total,
                // so success is reported if either statement removed a row.
                sql = string.Format(@"DELETE FROM dbo.B002 WHERE ID IN({0});DELETE FROM dbo.B003 WHERE B002ID IN({0})", ids);
                if (db.Database.ExecuteSqlCommand(sql) > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty,string.Empty, interfacePath, OperatorIP);

                    return CommonService.ResponseSuccessInfo("00000003"); //操作成功
                }
                else
                {
                    LogHelper.Error("DeleteDeviceInfo===》" + sql);
                    return CommonService.ResponseErrorInfo("00000013");
                }
            }
        }
        #endregion

        #region 获取授权设备
        /// <summary>
        /// 获取授权设备
        /// </summary>
        /// <param name="where">搜索条件</param>
        /// <param name="parameters">搜索参数</param>
        /// <param name="pageIndex">起始页</param>
        /// <param name="pageSize">显示条数</param>
        /// <returns>JSON格式字符串</returns>
        public string GetDeviceInfoAuthPersonTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            // Lists B006 rows joined to person data from the C tables and to the device in B002,
            // with an IsAdmin flag computed from B005.
            using (NHDbContext db = new NHDbContext())
            {
                string needColumn = ConvertModelHelper.GetModeColumns<DeviceInfoAuthPersonResponseTableData>();
                needColumn = needColumn.Replace(",ID", "");
                // IsAdmin is 1 when no B005 row exists for this person and device, and 0
                // otherwise. This pattern expects "IsAdmin," with a trailing comma, so it does not
                // match if IsAdmin is the last column.
                needColumn = needColumn.Replace("IsAdmin,", "(SELECT (CASE COUNT(0) WHEN 0 THEN 1 ELSE 0 end)[IsAdmin] FROM B005 WHERE C002ID=a.C002ID AND B002ID=a.B002ID) as IsAdmin,");

                int records = 0;
                // The row ID is B006's C002ID and not B006's own ID. Here the where text is a
                // format argument ({1}), so braces inside it are not interpreted.
                string selectSql = string.Format(@"SELECT a.C002ID[ID],{0}
                                              FROM B006(NOLOCK) a
                                              LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID = b.ID
                                              LEFT JOIN dbo.C003(NOLOCK) c ON c.C002ID = b.ID
                                              LEFT JOIN dbo.C001(NOLOCK) d ON c.C003015 = d.C001001
                                              LEFT JOIN B002(NOLOCK) e ON a.B002ID = e.ID{1}", needColumn, where);
                // C002, C003 and C001 carry the prefix and are read through UnionNameDB, while
                // B006 and B002 have no prefix and stay in the current database.
                selectSql = selectSql.Replace("dbo.", UnionNameDB);

                List<DeviceInfoAuthPersonResponseTableData> allRecords = SQLHelper<DeviceInfoAuthPersonResponseTableData>.sqlQueryString(db, selectSql, where, ref records, parameters).ToList();

                DeviceInfoAuthPersonResponseTableModel responseModel = new DeviceInfoAuthPersonResponseTableModel();
                responseModel.pageIndex = pageIndex;
                // Same ceiling division as the device list, for example 21 records at pageSize 10
                // gives 3 pages.
                responseModel.totalPage = (records / pageSize) + ((records % pageSize) > 0 ? 1 : 0);
                responseModel.totalRecords = records;
                responseModel.data = allRecords;

                return responseModel.JsonConvertString<DeviceInfoAuthPersonResponseTableModel>();
            }
        }
        #endregion

        #region 赋予设备管理员
        /// <summary>
        /// 赋予设备管理员
        /// </summary>
        /// <param name="B002ID">设备ID</param>
        /// <param name="ids">id集合</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口地址</param>
        /// <returns>JSON字符串</returns>
        public string AddDeviceInfoAuthPersonAdmin(int B002ID, string ids, string Operator, string OperatorIP, string interfacePath)
        {
            // Adds B005 rows for each listed person, copying the device's B002004 into B005001.
            using (NHDbContext db = new NHDbContext())
            {
                ids = ToSafeIds(ids);
                if (string.IsNullOrEmpty(ids))
                {
                    return CommonService.ResponseErrorInfo("03010005");//授权设备管理员的ID为空
                }

                //通过B002ID获取机器序列号
                var device = db.B002.Where(i => i.ID == B002ID).FirstOrDefault();

                // An unknown device ID returns before any insert.
                if (device == null || device.ID == 0)
                {
                    return CommonService.ResponseErrorInfo("03010006");//设备不存在
                }

                // INSERT…SELECT inserts only IDs that exist in C002 and are not yet in B005 for
                // this device, so duplicates and unknown IDs are skipped without an error.
                string sql = string.Format(@"INSERT INTO B005(Creator,CreateTime,B002ID,C002ID,B005001) 
                                             SELECT @Operator,GETDATE(),@B002ID,ID,@B005001 FROM dbo.C002 WHERE ID IN ({0}) 
                                             AND ID NOT IN (SELECT C002ID FROM B005 WHERE B002ID=@B002ID)", ids);
                // Only C002 is read through UnionNameDB; B005 has no prefix and is written in the
                // current database.
                sql = sql.Replace("dbo.", UnionNameDB);

                // Zero inserted rows, for example when every listed person already has a B005 row,
                // returns an error code instead of success.
                if (db.Database.ExecuteSqlCommand(sql, new SqlParameter("@Operator", Operator), new SqlParameter("@B002ID", device.ID), new SqlParameter("@B005001", device.B002004)) > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty,string.Empty, interfacePath, OperatorIP);

                    return CommonService.ResponseSuccessInfo("00000003"); //操作成功
                }
                else
                {
                    LogHelper.Error("AddDeviceInfoAuthPersonAdmin===》" + sql);
                    return CommonService.ResponseErrorInfo("03010007");
                }
            }
        }
        #endregion

        #region 取消设备管理员
        /// <summary>
        /// 取消设备管理员
        /// </summary>
        /// <param name="B002ID">设备ID</param>
        /// <param name="ids">ids集合</param>
        /// <returns>JSON字符串</returns>
        public string DeleteDeviceInfoAuthPersonAdmin(int B002ID, string ids, string Operator, string OperatorIP, string interfacePath)
        {
            // Removes B005 rows for the listed persons on one device after confirming the device
            // exists.
            using (NHDbContext db = new NHDbContext())
            {
                ids = ToSafeIds(ids);
                if (string.IsNullOrEmpty(ids))
                {
                    return CommonService.ResponseErrorInfo("03010008");//取消设备管理员的ID为空
                }

                //通过B002ID获取机器序列号
                var device = db.B002.Where(i => i.ID == B002ID).FirstOrDefault();

                if (device == null || device.ID <= 0)
                {
                    return CommonService.ResponseErrorInfo("03010006");//设备不存在
                }

                // The device ID is an int concatenated into the SQL. No prefix rewrite is applied,
                // so B005 stays in the current database, matching where the insert writes it.
                string sql = string.Format(@"DELETE FROM dbo.B005 WHERE C002ID IN({0}) and B002ID=" + B002ID + "", ids);

                // Deleting nothing, for example when none of the IDs had a B005 row for this
                // device, reports an error.
                if (db.Database.ExecuteSqlCommand(sql) > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty,string.Empty, interfacePath, OperatorIP);

                    return CommonService.ResponseSuccessInfo("00000003");//操作成功
                }
                else
                {
                    LogHelper.Error("DeleteDeviceInfoAuthPersonAdmin===》" + sql);
                    return CommonService.ResponseErrorInfo("03010009");
                }
            }
        }
        #endregion

        #region 获取命令记录
        /// <summary>
        /// 获取命令记录
        /// </summary>
        /// <param name="where">搜索条件</param>
        /// <param name="parameters">搜索参数</param>
        /// <param name="pageIndex">起始页</param>
        /// <param name="pageSize">显示条数</param>
        /// <returns>JSON格式字符串</returns>
        public string GetDeviceInfoCommandTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            // Lists B008 rows with person and C001 data, optionally limited by how B008013 is
            // filtered.
            using (NHDbContext db = new NHDbContext())
            {
                string needColumn = ConvertModelHelper.GetModeColumns<DeviceInfoCommandResponseTableData>();
                // ID and CreateTime are removed because the SELECT writes a.ID and a.CreateTime
                // itself.
                needColumn = needColumn.Replace(",ID", "");
                needColumn = needColumn.Replace(",CreateTime", "");
                //0：全部；1：没有成功的
                var B008013 = parameters.FirstOrDefault(x => x.ParameterName == "@B008013");
                // With "0" the B008013 condition becomes 1=1, which returns all rows. With "1" the
                // parameter becomes "success" and the test is flipped to !=, which keeps rows
                // whose B008013 is not "success". Any other value leaves the where text unchanged.
                // The text must match "B008013=@B008013" exactly.
                if (B008013 != null)
                {
                    if (B008013.Value.ToString() == "0")
                    {
                        where = where.Replace("B008013=@B008013", "1=1");
                    }
                    else if (B008013.Value.ToString() == "1")
                    {
                        parameters.FirstOrDefault(x => x.ParameterName == "@B008013").Value = "success";
                        where = where.Replace("B008013=@B008013", "B008013!=@B008013");
                    }
                }

                int records = 0;
                // The where text follows "c.ID" directly, so it must start with a space. Because
                // it sits inside the format string, it must not contain braces.
                string selectSql = string.Format(@"SELECT 
		                                          a.ID,a.CreateTime,{0}
                                                  FROM B008(NOLOCK) a
                                                  LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID = b.ID
                                                  LEFT JOIN dbo.C001(NOLOCK) c ON b.C001ID = c.ID" + where, needColumn);
                // C002 and C001 are read through UnionNameDB, and B008 stays in the current
                // database.
                selectSql = selectSql.Replace("dbo.", UnionNameDB);

                List<DeviceInfoCommandResponseTableData> allRecords = SQLHelper<DeviceInfoCommandResponseTableData>.sqlQueryString(db, selectSql, where, ref records, parameters).ToList();

                DeviceInfoCommandResponseTableModel responseModel = new DeviceInfoCommandResponseTableModel();
                responseModel.pageIndex = pageIndex;
                responseModel.totalPage = (records / pageSize) + ((records % pageSize) > 0 ? 1 : 0);
                responseModel.totalRecords = records;
                responseModel.data = allRecords;

                return responseModel.JsonConvertString<DeviceInfoCommandResponseTableModel>();
            }
        }
        #endregion

        #region 删除命令记录
        /// <summary>
        /// 删除命令记录
        /// </summary>
        /// <param name="ids">id集合</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口地址</param>
        /// <returns>JSON字符串</returns>
        public string DeleteDeviceInfoCommand(string ids, string Operator, string OperatorIP, string interfacePath)
        {
            // Deletes B008 rows by ID after reducing the list to integers.
            using (NHDbContext db = new NHDbContext())
            {
                ids = ToSafeIds(ids);
                if (string.IsNullOrEmpty(ids))
                {
                    return CommonService.ResponseErrorInfo("03010010");//删除命令的ID为空
                }

                // Unknown IDs are ignored, and only a result of zero deleted rows is treated as a
                // failure.
                string sql = string.Format(@"DELETE FROM dbo.B008 WHERE ID IN({0})", ids);

                if (db.Database.ExecuteSqlCommand(sql) > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty,string.Empty, interfacePath, OperatorIP);

                    return CommonService.ResponseSuccessInfo("00000003");//操作成功
                }
                else
                {
                    LogHelper.Error("DeleteDeviceInfoCommand===》" + sql);
                    return CommonService.ResponseErrorInfo("03010011");
                }
            }
        }
        #endregion

        #region 根据搜索条件删除命令记录
        /// <summary>
        /// 根据搜索条件删除命令记录
        /// </summary>
        /// <param name="where">搜索条件</param>
        /// <param name="parameters">参数</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口地址</param>
        /// <returns>JSON字符串</returns>
        public string DeleteDeviceInfoCommandSearch(string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // Only the exact text " where 1=1 " is refused. Any other spelling or spacing of
                // an unrestricted condition passes this check.
                if (where == " where 1=1 ")
                {
                    return CommonService.ResponseErrorInfo("03010012");//请输入删除区间
                }

                // The subquery joins C002 as alias b so the where text can filter on person
                // columns, and the outer DELETE acts on the local B008 by the IDs it returns.
                string sql = string.Format(@"DELETE FROM B008 WHERE ID IN (SELECT a.ID FROM B008(NOLOCK) a LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID = b.ID {0})", where);
                sql = sql.Replace("dbo.", UnionNameDB);

                // The caller's parameters are bound to the where text. If no row matches, the
                // result is an error and not an empty success.
                if (db.Database.ExecuteSqlCommand(sql, parameters) > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty,string.Empty, interfacePath, OperatorIP);

                    return CommonService.ResponseSuccessInfo("00000003");//操作成功
                }
                else
                {
                    LogHelper.Error("DeleteDeviceInfoCommand===》" + sql);
                    return CommonService.ResponseErrorInfo("00000013");//删除失败
                }
            }
        }
        #endregion

        #region 获取设备认证信息
        /// <summary>
        /// 获取设备认证信息
        /// </summary>
        /// <param name="CodeID">主键编号</param>
        /// <returns>JSON字符串</returns>
        public string GetDeviceInfoAuthInfoByID(int CodeID)
        {
            // Returns ID, B002004 and B002005 of one device, or null data when the ID is unknown.
            using (NHDbContext db = new NHDbContext())
            {
                // string.Format has no arguments here, so the ID is simply concatenated into the
                // text.
                string sql = string.Format(@"SELECT ID,B002004,B002005 FROM dbo.B002(NOLOCK)  WHERE ID=" + CodeID + "");

                var allRecords = db.Database.SqlQuery<DeviceInfoAuthInfoResponseTableData>(sql).FirstOrDefault();

                DeviceInfoAuthInfoResponseTableModel responseModel = new DeviceInfoAuthInfoResponseTableModel();
                responseModel.data = allRecords;

                return responseModel.JsonConvertString<DeviceInfoAuthInfoResponseTableModel>();
            }
        }
        #endregion

        #region 设置设备认证信息
        /// <summary>
        /// 设置设备认证信息
        /// </summary>
        /// <param name="B002ID">设备ID</param>
        /// <param name="B002005">认证信息</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口地址</param>
        /// <returns>JSON字符串</returns>
        public string SetDeviceInfoAuthInfo(int B002ID, string B002005, string Operator, string OperatorIP, string interfacePath)
        {
            // Overwrites B002005 for an existing device. An empty value makes the device list
            // report IsAuthorize 1, and a non-empty value makes it report 0.
            using (NHDbContext db = new NHDbContext())
            {
                //通过B002ID获取机器序列号
                var device = db.B002.Where(i => i.ID == B002ID).FirstOrDefault();

                if (device == null || device.ID <= 0)
                {
                    return CommonService.ResponseErrorInfo("03010006");//ID为空
                }

                // The device ID is an int concatenated into the SQL, and the new value is passed
                // as a parameter.
                string sql = string.Format(@"UPDATE dbo.B002 SET B002005=@B002005 WHERE ID=" + B002ID + "");

                if (db.Database.ExecuteSqlCommand(sql, new SqlParameter("B002005", B002005)) > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty,string.Empty, interfacePath, OperatorIP);

                    return CommonService.ResponseSuccessInfo("00000003");//操作成功
                }
                else
                {
                    LogHelper.Error("SetDeviceInfoAuthInfo===》" + sql);
                    return CommonService.ResponseErrorInfo("03010013");
                }
            }
        }
        #endregion

        #region 远程重启设备
        /// <summary>
        /// 远程重启设备
        /// </summary>
        /// <param name="B002ID">设备ID</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口地址</param>
        /// <returns>JSON字符串</returns>
        public string SetDeviceInfoReboot(int B002ID, string Operator, string OperatorIP, string interfacePath)
        {
            // Queues a reboot by inserting one B008 row for the device and reports success.
            using (NHDbContext db = new NHDbContext())
            {
                //通过B002ID获取机器序列号
                var device = db.B002.Where(i => i.ID == B002ID).FirstOrDefault();

                if (device == null || device.ID <= 0)
                {
                    return CommonService.ResponseErrorInfo("03010006");//ID为空
                }

                //插入命令记录重新启动
                string sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                                SELECT @Creator,GETDATE(),@B002ID,0,@B002004,0,'2',0,0,0,'','reboot',0,0,0");

                // The row carries B008002 0, B008003 '2', B008008 'reboot', C002ID 0 and the
                // device's B002004. The affected row count is not checked; success follows
                // whenever no exception is raised.
                db.Database.ExecuteSqlCommand(sql, new SqlParameter("@Creator", Operator), new SqlParameter("@B002ID", device.ID), new SqlParameter("@B002004", device.B002004));

                OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty, string.Empty, interfacePath, OperatorIP);

                return CommonService.ResponseSuccessInfo("00000003");//操作成功
            }
        }
        #endregion

        #region 根据主键编号获取设备高级设置
        /// <summary>
        /// 根据主键编号获取设备高级设置
        /// </summary>
        /// <param name="CodeID">主键编号</param>
        /// <returns>JSON字符串</returns>
        public string GetDeviceInfoAdvancedByID(int CodeID)
        {
            // Reads the first B026 row keyed by the device's B002ID, not by B026's own ID. No row
            // gives null data.
            using (NHDbContext db = new NHDbContext())
            {
                string sql = string.Format(@"SELECT ID,B026001,B026002,B026003,B026004,B026005 FROM dbo.B026(NOLOCK) WHERE B002ID=" + CodeID + "");

                var allRecords = db.Database.SqlQuery<RDeviceInfoAdvancedRequestData>(sql).FirstOrDefault();

                RDeviceInfoAdvancedRequestModel result = new RDeviceInfoAdvancedRequestModel();
                result.data = allRecords;

                return result.JsonConvertString<RDeviceInfoAdvancedRequestModel>();
            }
        }
        #endregion

        #region 设置设备高级设置
        /// <summary>
        /// 设置设备高级设置
        /// </summary>
        /// <param name="model">模型</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口地址</param>
        /// <returns>Json字符串</returns>
        public string SetRDeviceInfoAdvanced(RDeviceInfoAdvancedRequestData model, string Operator, string OperatorIP, string interfacePath)
        {
            // Inserts or updates the single B026 row of a device, depending on whether one already
            // exists.
            using (NHDbContext db = new NHDbContext())
            {
                string sql = string.Empty;
                // A B002ID of 0 or less skips all SQL and falls through to the error at the end;
                // the device's existence in B002 is not checked.
                if (model.B002ID > 0)
                {
                    // One parameter list serves both statements, and the insert and update text
                    // must use these exact names, including @Createtor.
                    List<SqlParameter> listpar = new List<SqlParameter>()
                        {
                        new SqlParameter("@B002ID",model.B002ID),
                        new SqlParameter("@Createtor",Operator),
                        new SqlParameter("@B026001",model.B026001),
                        new SqlParameter("@B026002",model.B026002),
                        new SqlParameter("@B026003",model.B026003),
                        new SqlParameter("@B026004",model.B026004),
                        new SqlParameter("@B026005",model.B026005)
                        };

                    // An existing B026 row for this device selects the UPDATE, which also sets
                    // Updater and UpdateTime; otherwise a new row is inserted with Creator and
                    // CreateTime.
                    if (db.B026.Where(i => i.B002ID == model.B002ID).FirstOrDefault() == null)
                    {
                        sql = @"INSERT INTO B026(Creator,CreateTime,B002ID,B026001,B026002,B026003,B026004,B026005) VALUES(@Createtor,Getdate(),@B002ID,@B026001,@B026002,@B026003,@B026004,@B026005)";
                    }
                    else
                    {
                        sql = @"UPDATE B026 SET UpdateTime=Getdate(),Updater=@Createtor,B026001=@B026001,B026002=@B026002,B026003=@B026003,B026004=@B026004,B026005=@B026005 WHERE B002ID=@B002ID";
                    }

                    if (db.Database.ExecuteSqlCommand(sql, listpar.ToArray()) > 0)
                    {
                        OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty,string.Empty, interfacePath, OperatorIP);

                        return CommonService.ResponseSuccessInfo("00000003");//设置成功
                    }
                    else
                    {
                        LogHelper.Error("SetDeviceInfoAuthInfo===》" + sql);
                        return CommonService.ResponseErrorInfo("03010013");
                    }
                }
                // Reached only when B002ID is 0 or less.
                return CommonService.ResponseErrorInfo("00000010");//设置失败
            }
        }
        #endregion

        #region 设置视频流设置
        /// <summary>
        /// 获取设备视频流信息
        /// </summary>
        /// <param name="B002ID">设备ID</param>
        /// <returns>Json字符串</returns>
        public string GetDeviceInfoVideoSourceInfo(string B002ID)
        {
            // Returns every B027 row of one device as a list. The B002 join adds no columns to the
            // result.
            using (NHDbContext db = new NHDbContext())
            {
                string sql = @"SELECT 
		                              a.ID,
                                      a.B002ID,
                                      a.B027001,
	                                  a.B027002,
                                      a.B027003,    
	                                  a.B027004,
	                                  a.B027005,
                                      a.B027006,
                                      a.B027007,
                                      a.B027008,
                                      a.B027009,
                                      a.B027010,
                                      a.B027011,
                                      a.B027012,
                                      a.B027013
                                  FROM dbo.B027(NOLOCK) a
                                  LEFT JOIN dbo.B002(NOLOCK) b ON b.ID = a.B002ID WHERE a.B002ID=@B002ID";

                // A null B002ID is sent as DBNull, and since "= NULL" matches nothing, the result
                // is an empty list.
                var allRecords = db.Database.SqlQuery<VideoSourceApplyResponseData>(sql, new SqlParameter("@B002ID", (object)B002ID ?? DBNull.Value)).ToList();

                VideoSourceApplyResponseModel result = new VideoSourceApplyResponseModel();
                result.data = allRecords;

                return result.JsonConvertString<VideoSourceApplyResponseModel>();
            }
        }
        /// <summary>
        /// 设置设备视频流设置
        /// </summary>
        /// <param name="model">设备信息</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口地址</param>
        /// <returns>Json字符串</returns>
        public string SaveDeviceInfoVideoSourceInfo(List<DeviceInfoVideoSourceInfo> model, string Operator, string OperatorIP, string interfacePath)
        {
            // Processes the items in order with no transaction. The first failure returns at once,
            // and any earlier items stay written. A single operation log is written after all
            // items succeed, and an empty list succeeds with just that log.
            using (NHDbContext db = new NHDbContext())
            {
                // A null model throws here before anything is written.
                foreach (var item in model)
                {
                    //通过B002ID获取机器序列号
                    var device = db.B002.Where(i => i.ID == item.B002ID).FirstOrDefault();

                    // An unknown device on any item aborts the loop at that item.
                    if (device == null || device.ID <= 0)
                    {
                        return CommonService.ResponseErrorInfo("03010006");//设备不存在
                    }

                    // The existence check matches on the device plus B027013, but the updates
                    // below select the row by item.ID, so the caller's ID must refer to that same
                    // row.
                    if (db.Database.SqlQuery<int>("SELECT COUNT(0)[obj] FROM dbo.B027(NOLOCK) WHERE B002ID=@B002ID AND B027013=@B027013",
                                   new List<SqlParameter>() 
                                   { 
                                       new SqlParameter("@B002ID",device.ID),
                                       new SqlParameter("@B027013",item.B027013)
                                   }.ToArray()).FirstOrDefault() > 0)
                    {
                        // For an existing row, B027002 = 0 changes only that column to 0, and the
                        // row stays in place.
                        if (item.B027002 == 0)
                        {
                            var del = db.Database.ExecuteSqlCommand(@"UPDATE dbo.B027 SET B027002=0,Updater=@Operator,UpdateTime=GETDATE() WHERE ID=@ID", GetVideoSourceParameters(item, Operator));
                            if (del <= 0)
                            {
                                LogHelper.Error("SaveDeviceInfoVideoSourceInfo===》" + del);
                                return CommonService.ResponseErrorInfo("00000010");//设置失败
                            }
                            // continue skips the full update for this item.
                            continue;
                        }

                        // Every B027 column is rewritten from the item. A row count of 0, for
                        // example when item.ID matches no row, ends the method with an error.
                        var up = db.Database.ExecuteSqlCommand(@"UPDATE dbo.B027 SET B027001=@B027001,B027002=@B027002,B027003=@B027003,B027004=@B027004,B027005=@B027005,B027006=@B027006,B027007=@B027007,B027008=@B027008,B027009=@B027009,B027010=@B027010,B027011=@B027011,B027012=@B027012,B027013=@B027013,Updater=@Operator,UpdateTime=GETDATE() WHERE ID=@ID", GetVideoSourceParameters(item, Operator));
                        if (up <= 0)
                        {
                            LogHelper.Error("SaveDeviceInfoVideoSourceInfo===》" + up);
                            return CommonService.ResponseErrorInfo("00000010");//设置失败
                        }
                    }
                    else if (item.B027002 != 0)//插入
                    {
                        // A new item whose B027002 is 0 is skipped without an insert and without
                        // an error.
                        var add = db.Database.ExecuteSqlCommand(@"INSERT INTO dbo.B027(B002ID,B027001,B027002,B027003,B027004,B027005,B027006,B027007,B027008,B027009,B027010,B027011,B027012,B027013,Creator,CreateTime)VALUES(@B002ID,@B027001,@B027002,@B027003,@B027004,@B027005,@B027006,@B027007,@B027008,@B027009,@B027010,@B027011,@B027012,@B027013,@Operator,GETDATE())", GetVideoSourceParameters(item, Operator));
                        if (add <= 0)
                        {
                            LogHelper.Error("SaveDeviceInfoVideoSourceInfo===》" + add);
                            return CommonService.ResponseErrorInfo("00000010");//设置失败
                        }
                    }
                }
                // The log is written once for the whole batch and not once per item.
                OperationLogService.AddOperationLog(Operator, 0, string.Empty, string.Empty,string.Empty, interfacePath, OperatorIP);

                return CommonService.ResponseSuccessInfo("00000003");//设置成功
            }
        }

        /// <summary>
        /// 生成视频流设置参数
        /// </summary>
        /// <param name="item">视频流信息</param>
        /// <param name="Operator">操作人</param>
        /// <returns>参数集合</returns>
        private static object[] GetVideoSourceParameters(DeviceInfoVideoSourceInfo item, string Operator)
        {
            // A fresh array is built for every statement, because a SqlParameter cannot belong to
            // two command parameter collections. Every statement gets all 16 parameters, whether
            // or not its SQL references them. Null members become DBNull, except B027003, B027005,
            // B027006, B027007, B027011 and Operator, which become empty strings.
            return new object[]
            {
                new SqlParameter("@ID", (object)item.ID ?? DBNull.Value),
                new SqlParameter("@B002ID", (object)item.B002ID ?? DBNull.Value),
                new SqlParameter("@B027001", (object)item.B027001 ?? DBNull.Value),
                new SqlParameter("@B027002", (object)item.B027002 ?? DBNull.Value),
                new SqlParameter("@B027003", (object)item.B027003 ?? string.Empty),
                new SqlParameter("@B027004", (object)item.B027004 ?? DBNull.Value),
                new SqlParameter("@B027005", (object)item.B027005 ?? string.Empty),
                new SqlParameter("@B027006", (object)item.B027006 ?? string.Empty),
                new SqlParameter("@B027007", (object)item.B027007 ?? string.Empty),
                new SqlParameter("@B027008", (object)item.B027008 ?? DBNull.Value),
                new SqlParameter("@B027009", (object)item.B027009 ?? DBNull.Value),
                new SqlParameter("@B027010", (object)item.B027010 ?? DBNull.Value),
                new SqlParameter("@B027011", (object)item.B027011 ?? string.Empty),
                new SqlParameter("@B027012", (object)item.B027012 ?? DBNull.Value),
                new SqlParameter("@B027013", (object)item.B027013 ?? DBNull.Value),
                new SqlParameter("@Operator", (object)Operator ?? string.Empty)
            };
        }
        #endregion

        #region 旧的事件归档
        /// <summary>
        /// 旧的事件归档
        /// </summary>
        public void SetRecordArchive()
        {
            // Moves the B010 rows up to the current maximum ID into B011 and then deletes them, in
            // one transaction. It returns nothing, and failures are only logged.
            using (NHDbContext db = new NHDbContext())
            {
                using (DbContextTransaction transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        //归档表B011
                        int maxId = db.Database.SqlQuery<int?>("SELECT MAX(ID) FROM B010").FirstOrDefault() ?? 0;
                        // Columns are copied by position from B010xxx to B011xxx. The maxId
                        // snapshot means rows added to B010 after the MAX query are neither copied
                        // nor deleted.
                        string sql = @"INSERT INTO B011(Creator,CreateTime,B002ID,C002ID,B011001,B011002,B011003,B011004,B011005,B011006,B011007,B011008,B011009,B011010,B011011,B011012) 
                                          SELECT Creator,CreateTime,B002ID,C002ID,B010001,B010002,B010003,B010004,B010005,B010006,B010007,B010008,B010009,B010010,B010011,B010012 FROM B010(NOLOCK) WHERE ID<=@maxId";
                        // The delete runs only when the copy inserted rows. An empty B010 gives
                        // maxId 0, copies nothing and commits without changes.
                        if (db.Database.ExecuteSqlCommand(sql, new SqlParameter("@maxId", maxId)) > 0)
                        {
                            sql = @"DELETE FROM dbo.B010 WHERE ID<=@maxId";
                            db.Database.ExecuteSqlCommand(sql, new SqlParameter("@maxId", maxId));
                        }
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // On any exception both the copy and the delete are undone, and only the
                        // message is logged.
                        transaction.Rollback();
                        LogHelper.Error("QuartzJob===》SetRecordArchive===》" + ex.Message);//事务回滚
                    }
                }
            }

        }

        #endregion

        /// <summary>
        /// 将名称括为SQL标识符
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>带方括号的标识符</returns>
        private static string QuoteName(string name)
        {
            // Closing brackets are doubled, as in SQL Server bracket quoting: "a]b" becomes
            // "[a]]b]".
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 过滤主键编号字符串，只保留整数编号
        /// </summary>
        /// <param name="ids">主键编号字符串</param>
        /// <returns>逗号分隔的编号</returns>
        private static string ToSafeIds(string ids)
        {
            // Null and empty input are returned unchanged, and callers test for both with
            // IsNullOrEmpty.
            if (string.IsNullOrEmpty(ids))
            {
                return ids;
            }
            List<string> list = new List<string>();
            // Each token is parsed as a long and written back in canonical form, so " 12, abc,-3,
            // 007" gives "12,-3,7". Tokens that do not parse are dropped.
            foreach (string item in ids.Split(','))
            {
                long id;
                if (long.TryParse(item.Trim(), out id))
                {
                    list.Add(id.ToString());
                }
            }
            // Input with no parseable token yields an empty string, which callers reject as a
            // missing ID list.
            return string.Join(",", list);
        }
    }
}
