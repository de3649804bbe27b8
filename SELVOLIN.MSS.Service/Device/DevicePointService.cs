/*
 * Reads and maintains point records in table B016, the devices bound to them through B017, their
 * administrator links in B018 and per-device settings in B002 and B006, returning every result as
 * a JSON string. Each public method opens its own NHDbContext and builds SQL text from
 * caller-supplied column, set and where fragments, run with the caller's SqlParameter array.
 * Callers must therefore pass fragments in the exact text shapes the Replace and IndexOf calls
 * look for. Most write methods work inside one database transaction, call DeviceTriggerService for
 * linked trigger records, commit, and only then write an operation log. SafeIdList and
 * QuoteIdentifier normalise ID lists and column names before they are placed into SQL text.
 * UnionNameDB supplies the prefix that replaces "dbo." in the queries that call Replace on it.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Common.Security;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.IService.Device;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Model.System;
using SELVOLIN.MSS.Service.System;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace SELVOLIN.MSS.Service.Device
{
    /// <summary>
    /// Holds no state besides UnionNameDB, so calls are independent of each other; where fragments
    /// passed in are appended straight after a table or alias, so they must start with a space and
    /// their own WHERE keyword.
    /// </summary>
    public class DevicePointService : IDevicePointService
    {
        #region 点位信息
        /// <summary>
        /// 获取点位列表分页数据
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页记录数</param>
        /// <returns></returns>
        public string GetDevicePointTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext db = new NHDbContext())
            {

                // Filled by SQLHelper through ref with the total row count, which drives totalPage
                // and totalRecords below.
                int recordCount = 0;
                #region 表字段处理
                // GetModeColumns yields a comma-separated column list built from the model type;
                // the replacements below match exact pieces of that text.
                string columns = ConvertModelHelper.GetModeColumns<DevicePointResponseTableData>();
                // Swaps the stored B016007 for a correlated count of B024 rows per point. The
                // match needs the trailing comma, so if B016007 were the last column the stored
                // value would be returned instead.
                columns = columns.Replace("B016007,", "(select count(0) from B024(NOLOCK) where B016ID=a.ID) as B016007,");
                #endregion

                #region parms

                // Narrows by building only when the filter has this exact clause. It swaps in the
                // IDs of the chosen A009 node and all its descendants, matched on B016005.
                if (where.IndexOf("B016011 in") > -1)
                {
                    // Reads the A009001 code of the starting node from @B016011_1. If that parameter
                    // is absent, the Value access throws.
                    string ID = parameters.FirstOrDefault(x => x.ParameterName == "@B016011_1").Value.ToString();
                    // The recursive step follows children: a row is a child when its A009007
                    // equals the parent's A009001. STUFF with FOR XML PATH joins all IDs into
                    // one comma list, e.g. 10,11,12.
                    string parmSql = string.Format(@";WITH T AS
                                    (       
                                         SELECT a.ID, a.A009001, a.A009002, a.A009007 FROM dbo.A009(NOLOCK) a where a.A009001=@ID
                                         UNION ALL
                                         SELECT c.ID, c.A009001, c.A009002, c.A009007 FROM T b
                                         INNER JOIN dbo.A009(NOLOCK) c ON b.A009001 = c.A009007
                                    )
                                    SELECT STUFF((SELECT ','+CONVERT(NVARCHAR(10),ID) FROM T for xml path('')),1,1,'') ");
                    // IDs is null when no A009 row has the starting code; the clause then becomes
                    // "B016005 in (NULL)", which matches no points. The Replace below needs the
                    // exact text "and B016011 in (@B016011_1)", otherwise the where is left as it
                    // was.
                    string IDs = db.Database.SqlQuery<string>(parmSql, new SqlParameter("@ID", ID)).FirstOrDefault();
                    where = where.Replace("and B016011 in (@B016011_1)", "and B016005 in (" + (IDs ?? "NULL") + ")");
                }

                // @Operator must be present or the Value access throws. The comparison is
                // case-insensitive through ToUpper, so "nhsys" and "NHSYS" both see all points.
                // Anyone else only sees points bound to them through B018 rows whose A004 row has
                // A004001 equal to @Operator.
                if (parameters.FirstOrDefault(x => x.ParameterName == "@Operator").Value.ToString().ToUpper() != "NHSYS")
                {
                    where += " and ID IN (SELECT B016ID FROM B018 a LEFT JOIN A004 b ON a.B018001=b.ID WHERE A004001=@Operator)";
                }
                #endregion

                // The where text follows the alias a directly, so conditions may refer to B016
                // columns through a.
                string sqlText = $"SELECT {columns} FROM B016(NOLOCK) a" + where;

                // SQLHelper receives the where text separately from the full statement and reports
                // the total through recordCount.
                var realData =
              SQLHelper<DevicePointResponseTableData>
              .sqlQueryString(db, sqlText, where, ref recordCount, parameters).ToList();

                // totalPage is a ceiling division: 25 records at pageSize 10 gives 2 + 1 = 3, and
                // 20 records gives exactly 2. A pageSize of 0 throws DivideByZeroException.
                DevicePointResponseTableModel dto = new DevicePointResponseTableModel()
                {
                    pageIndex = pageIndex,
                    totalPage = (recordCount / pageSize) + ((recordCount % pageSize) > 0 ? 1 : 0),
                    totalRecords = recordCount,
                    data = realData
                };

                // The page model is serialised whole, including the current pageIndex echoed back.
                return JsonHelper.JsonConvertString(dto);
            }
        }

        /// <summary>
        /// 导出点位列表Excel
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ExportDevicePointTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // @fieldKeys holds comma-separated source columns and @fieldNames the matching
                // header texts, paired by position; both parameters must exist or the Value access
                // throws.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                string[] keys = fieldKeys.Split(',');
                string[] names = fieldNames.Split(',');
                // Both lists must have the same length: "B016001,B016002" with "Code" alone gives
                // 2 against 1 and returns 00000005 before any query runs.
                if (keys.Count() != names.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }
                string columns = "";

                // For keys "B016001,B016002" and names "Code,Name" this builds "[B016001] as
                // [Code],[B016002] as [Name],"; the trailing comma is trimmed when the statement
                // is assembled.
                for (int i = 0; i < keys.Count(); i++)
                {
                    columns += QuoteIdentifier(keys[i]) + " as " + QuoteIdentifier(names[i]) + ",";
                }

                // There is no table alias here, so the where text must refer to B016 columns
                // without a prefix.
                string sql = "select " + columns.TrimEnd(',') + " from B016 " + where;

                DataTable dt = SQLHelper.sqlQueryString(db.Database, sql, parameters);
                // An empty result returns 00000006 and writes no file.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }
                // names is passed again so the sheet uses the same header texts as the SQL
                // aliases.
                byte[] buffer = ExcelExportHelper.ExportExcel(dt, "03020002", false, names);

                // FileMode.Create overwrites any existing file at excelExportFile.
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Flush();
                    fs.Close();
                }

                // The log entry is written only after the file is on disk.
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                // The URL keeps the part of the path from "ExcelExport" on, with backslashes
                // turned into slashes. For example, D:\site\ExcelExport\a.xlsx becomes webApiUrl +
                // "/ExcelExport/a.xlsx". A path without "ExcelExport" makes IndexOf return -1, and
                // Substring then throws.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace("\\", "/"));
            }
        }

        /// <summary>
        /// 添加点位
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string AddDevicePoint(string insertColumn, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // Everything up to Commit, including the code update, the admin bindings and the
                // trigger call, is undone by the Rollback in the catch.
                using (var trans = db.Database.BeginTransaction())
                {
                    try
                    {
                        //获取楼宇楼层对应层级数据点位
                        var B016005 = parameters.FirstOrDefault(x => x.ParameterName == "@B016005").Value;
                        // When a node ID is given in @B016005, its chain of A009 ancestors
                        // supplies the four level fields B016011 to B016014 written by the insert.
                        if (B016005 != null && !string.IsNullOrEmpty(B016005.ToString()))
                        {
                            // The CTE walks upward: it starts at the row whose ID is @ID and then
                            // adds the row whose A009001 equals the current row's A009007. Rows
                            // come back sorted by ID, not by depth.
                            string sql = string.Format(@";WITH
                                                           T1 AS
                                                           (
                                                             SELECT a.ID, a.A009001, a.A009002, a.A009007 FROM dbo.A009(NOLOCK) a WHERE a.ID=@ID
                                                             UNION ALL
                                                             SELECT c.ID, c.A009001, c.A009002, c.A009007 FROM T1 b
                                                             INNER JOIN dbo.A009(NOLOCK) c ON b.A009007 = c.A009001
                                                           )
                                                           SELECT * FROM T1 order by ID");
                            // Points A009 at the table prefix held in UnionNameDB.
                            sql = sql.Replace("dbo.", UnionNameDB);
                            var list = db.Database.SqlQuery<BuildingFloorDataRequestModifyData>(sql, new SqlParameter("@ID", B016005.ToString())).ToList();
                            // A chain of three nodes sets B016011, B016012 and B016013 from their
                            // A009002 values and leaves B016014 as the caller sent it. Nodes past
                            // the fourth are ignored. A missing named parameter makes
                            // FirstOrDefault return null, and the assignment throws.
                            if (list.Count > 0)
                            {
                                parameters.FirstOrDefault(x => x.ParameterName == "@B016011").Value = list[0].A009002;
                            }
                            if (list.Count > 1)
                            {
                                parameters.FirstOrDefault(x => x.ParameterName == "@B016012").Value = list[1].A009002;
                            }
                            if (list.Count > 2)
                            {
                                parameters.FirstOrDefault(x => x.ParameterName == "@B016013").Value = list[2].A009002;
                            }
                            if (list.Count > 3)
                            {
                                parameters.FirstOrDefault(x => x.ParameterName == "@B016014").Value = list[3].A009002;
                            }
                        }

                        // Admin IDs are stored as B018 rows rather than in B016, so the column and
                        // its parameter are stripped from the insert text; the match needs the
                        // leading comma.
                        insertColumn = insertColumn.Replace(",B018001", "").Replace(",@B018001", "");
                        // scope_identity returns the identity created by this INSERT in the same
                        // batch, so ID is the new point's key; FirstOrDefault gives 0 if nothing
                        // comes back.
                        int ID = db.Database.SqlQuery<int>("INSERT INTO dbo.B016 " + insertColumn + ";SELECT CAST(scope_identity() AS INT)", parameters.ToArray()).FirstOrDefault();
                        if (ID > 0)
                        {
                            //生成唯一编码
                            if (parameters.FirstOrDefault(x => x.ParameterName == "@B016003").Value.ToString() == "1")
                            {
                                // B016001 is the type digit followed by the ID padded to four
                                // digits. Type 1 with ID 37 gives "10037"; any other type gives
                                // "20037". A longer ID is kept whole, so ID 12345 yields "112345"
                                // for type 1.
                                string sql = "Update B016 Set B016001='1'+CASE WHEN ID>9999 THEN CAST(ID as varchar) ELSE RIGHT('0000'+CAST(ID as varchar),4) END WHERE ID=" + ID;
                                db.Database.ExecuteSqlCommand(sql);
                            }
                            else
                            {
                                // Same padding rule as above, with the type digit 2.
                                string sql = "Update B016 Set B016001='2'+CASE WHEN ID>9999 THEN CAST(ID as varchar) ELSE RIGHT('0000'+CAST(ID as varchar),4) END WHERE ID=" + ID;
                                db.Database.ExecuteSqlCommand(sql);
                            }

                            //批量绑定管理员
                            string B018001 = parameters.FirstOrDefault(x => x.ParameterName == "@B018001").Value.ToString();
                            // B018001 is a comma list of A004 IDs; SafeIdList drops entries that
                            // are not integers, so "3,x,5" becomes "3,5".
                            if (!string.IsNullOrEmpty(B018001))
                            {
                                B018001 = SafeIdList(B018001);
                                // One B018 row is inserted for each listed ID that exists in A004;
                                // IDs without an A004 row add nothing. B018002 and B018003 start
                                // at 0.
                                string sql = string.Format(@"INSERT INTO B018(Creator,CreateTime,B016ID,B018001,B018002,B018003) 
                                                     SELECT @Operator,GETDATE(),@B016ID,ID,0,0 FROM dbo.A004 WHERE ID IN ({0})", B018001);
                                sql = sql.Replace("dbo.", UnionNameDB);
                                db.Database.ExecuteSqlCommand(sql, new SqlParameter("@Operator", Operator),
                                                                   new SqlParameter("@B016ID", ID));
                            }


                            // @B016016 must parse as an integer, or Convert throws and the insert
                            // is rolled back. Only the value 0 creates the linked trigger records.
                            if (Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@B016016").Value.ToString()) == 0)
                            {
                                DeviceTriggerService.RelatedDeviceTrigger(db, ID, 0, 0, 0, 0, "A", "T", Operator);
                            }
                        }
                        else
                        {
                            // Returning here skips Commit; disposing the uncommitted transaction
                            // rolls it back.
                            return CommonService.ResponseErrorInfo("00000009");
                        }

                        // The operation log is written after the commit, outside the transaction.
                        trans.Commit();

                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        // The exception message is appended to the code after a full-width colon.
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 根据ID获取点位
        /// </summary>
        /// <param name="CodeID"></param>
        /// <returns></returns>
        public string GetDevicePointByID(int CodeID)
        {
            using (NHDbContext db = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<DevicePointResponseByIdData>();
                // CodeID is an int, so only digits reach the SQL text.
                string parmSql = $"SELECT B018001 FROM B018 WHERE B016ID={CodeID}";
                var B018001s = db.Database.SqlQuery<int>(parmSql).ToList();
                string B018001 = "";
                // Admin IDs [4, 9] become "4,9"; a point with no B018 rows gives an empty string.
                B018001s.ForEach(x => B018001 += x + ",");
                B018001 = B018001.TrimEnd(',');
                // The admin list is returned as a string literal in the B018001 column. The match
                // needs ",B018001", so the column must not come first in the list.
                columns = columns.Replace(",B018001", ",'" + B018001 + "' as B018001");
                // No matching point leaves data null, and the response still serialises with a
                // null data field.
                DevicePointResponseByIdData data = db.Database.SqlQuery<DevicePointResponseByIdData>($"select {columns} from B016 Where ID={CodeID}").FirstOrDefault();

                DevicePointResponseByIdModel dto = new DevicePointResponseByIdModel()
                {
                    data = data
                };

                return JsonHelper.JsonConvertString(dto);
            }
        }

        /// <summary>
        /// 修改点位
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ModifyDevicePoint(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                using (var trans = db.Database.BeginTransaction())
                {
                    try
                    {
                        // The code in @B016001 must be unique across points: another row with the
                        // same code and a different ID returns 03020003 before anything is
                        // written.
                        string B016001 = parameters.FirstOrDefault(x => x.ParameterName == "@B016001").Value.ToString();
                        // The point key is read from a parameter named exactly "@id".
                        int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@id").Value.ToString());
                        if (db.B016.Where(i => i.B016001 == B016001 && i.ID != ID).Count() > 0)
                        {
                            return CommonService.ResponseErrorInfo("03020003");
                        }
                        //获取楼宇楼层对应层级数据点位
                        var B016005 = parameters.FirstOrDefault(x => x.ParameterName == "@B016005").Value;
                        if (B016005 != null && !string.IsNullOrEmpty(B016005.ToString()))
                        {
                            // Same ancestor walk and level assignment as in AddDevicePoint; the
                            // line starting with -- is an SQL comment and filters nothing.
                            string sql = string.Format(@";WITH
                                                           T1 AS
                                                           (
                                                             SELECT a.ID, a.A009001, a.A009002, a.A009007 FROM dbo.A009(NOLOCK) a WHERE a.ID=@ID
                                                             UNION ALL
                                                             SELECT c.ID, c.A009001, c.A009002, c.A009007 FROM T1 b
                                                             INNER JOIN dbo.A009(NOLOCK) c ON b.A009007 = c.A009001
                                                             --WHERE c.C001005 = 1
                                                           )
                                                           SELECT * FROM T1 order by ID");
                            sql = sql.Replace("dbo.", UnionNameDB);
                            var list = db.Database.SqlQuery<BuildingFloorDataRequestModifyData>(sql, new SqlParameter("@ID", B016005.ToString())).ToList();
                            if (list.Count > 0)
                            {
                                parameters.FirstOrDefault(x => x.ParameterName == "@B016011").Value = list[0].A009002;
                            }
                            if (list.Count > 1)
                            {
                                parameters.FirstOrDefault(x => x.ParameterName == "@B016012").Value = list[1].A009002;
                            }
                            if (list.Count > 2)
                            {
                                parameters.FirstOrDefault(x => x.ParameterName == "@B016013").Value = list[2].A009002;
                            }
                            if (list.Count > 3)
                            {
                                parameters.FirstOrDefault(x => x.ParameterName == "@B016014").Value = list[3].A009002;
                            }
                        }

                        // The new B016016 is read before the update so that it can be compared
                        // with the stored value.
                        int B016016 = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@B016016").Value.ToString());

                        // Read before the UPDATE, so it still holds the previous B016016. If no
                        // row has this ID, oldPoint is null, and the comparison below throws and
                        // rolls back.
                        B016 oldPoint = db.B016.Where(x => x.ID == ID).FirstOrDefault();//旧的Point

                        //修改
                        updateColumn = updateColumn.Replace(",B018001=@B018001", "");
                        // updateColumn is a "col=@col,..." list with the admin entry removed; the
                        // where text follows directly and must start with its own WHERE.
                        string sql1 = "UPDATE dbo.B016 SET " + updateColumn + where;
                        db.Database.ExecuteSqlCommand(sql1, parameters.ToArray());

                        // Admin bindings are replaced wholesale: all B018 rows of the point are
                        // deleted, then the submitted list is inserted, so an empty list leaves
                        // the point with no admins.
                        sql1 = "DELETE FROM dbo.B018 WHERE B016ID=@B016ID";
                        db.Database.ExecuteSqlCommand(sql1, new SqlParameter("@B016ID", ID));


                        //批量绑定管理员
                        string B018001 = parameters.FirstOrDefault(x => x.ParameterName == "@B018001").Value.ToString();
                        if (!string.IsNullOrEmpty(B018001))
                        {
                            // Non-integer entries are dropped from the admin list as in
                            // AddDevicePoint.
                            B018001 = SafeIdList(B018001);
                            sql1 = string.Format(@"INSERT INTO B018(Creator,CreateTime,B016ID,B018001,B018002,B018003) 
                                                     SELECT @Operator,GETDATE(),@B016ID,ID,0,0 FROM dbo.A004 WHERE ID IN ({0})", B018001);
                            sql1 = sql1.Replace("dbo.", UnionNameDB);
                            db.Database.ExecuteSqlCommand(sql1,
                                                new SqlParameter("@Operator", Operator),
                                                new SqlParameter("@B016ID", ID));
                        }

                        string Operate = "";
                        //联动处理
                        if (oldPoint.B016016 != B016016)
                        {
                            // A change to 0 adds trigger records ("A") and any other change
                            // removes them ("D"): old 1 and new 0 gives "A", old 0 and new 2 gives
                            // "D". An unchanged value calls nothing.
                            Operate = B016016 == 0 ? "A" : "D";
                            DeviceTriggerService.RelatedDeviceTrigger(db, ID, 0, 0, 0, 0, Operate, "T", Operator);
                        }

                        trans.Commit();

                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        return CommonService.ResponseSuccessInfo("00000003");

                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        // The exception message is appended to the code after a full-width colon.
                        return CommonService.ResponseErrorInfo("00000010：" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 批量删除点位
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string DeleteDevicePoint(string ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // An empty ids value is rejected before any query runs.
                if (string.IsNullOrEmpty(ids))
                {
                    return CommonService.ResponseErrorInfo("00000007");
                }
                ids = SafeIdList(ids);
                // UNION ALL keeps one count per table in this order: B017, B019, B020, B024. The
                // checks below test them in that order and return the first non-zero one, so a
                // point still referenced anywhere blocks the whole batch.
                string sql = string.Format(@"SELECT COUNT(0) FROM B017(NOLOCK) WHERE B016ID IN ({0})
                                          UNION ALL
                                          SELECT COUNT(0) FROM B019(NOLOCK) WHERE B016ID IN ({0})
                                          UNION ALL
                                          SELECT COUNT(0) FROM B020(NOLOCK) WHERE B016ID IN ({0})
                                          UNION ALL
                                          SELECT COUNT(0) FROM B024(NOLOCK) WHERE B016ID IN ({0})", ids);
                var countlist = db.Database.SqlQuery<int>(sql).ToList();
                if (countlist != null)
                {
                    if (countlist[0] > 0)
                    {
                        return CommonService.ResponseErrorInfo("03020004");
                    }
                    if (countlist[1] > 0)
                    {
                        return CommonService.ResponseErrorInfo("03020005");
                    }
                    if (countlist[2] > 0)
                    {
                        return CommonService.ResponseErrorInfo("03020006");
                    }
                    if (countlist[3] > 0)
                    {
                        return CommonService.ResponseErrorInfo("03020007");
                    }
                }

                // No transaction wraps the reference check and this delete; they run as separate
                // statements.
                sql = string.Format("DELETE FROM dbo.B016 WHERE ID IN({0})", ids);
                // Success needs at least one deleted row, so a list where only some IDs exist
                // still reports success. When nothing is deleted, the SQL is logged and 00000013
                // is returned.
                if (db.Database.ExecuteSqlCommand(sql) > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo("00000003");
                }
                else
                {
                    LogHelper.Error("DeleteDevicePoint===》" + sql, null);
                    return CommonService.ResponseErrorInfo("00000013");
                }
            }
        }
        #endregion

        #region 点位设备绑定
        /// <summary>
        /// 获取点位绑定设备列表分页数据
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页记录数</param>
        /// <returns></returns>
        public string GetDevicePointDeviceInfoTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext db = new NHDbContext())
            {

                int recordCount = 0;
                #region 表字段处理
                // Column list for the device picker. The replacements below drop ID, which the
                // inner query selects itself, and compute IsAuthorize.
                string columns = ConvertModelHelper.GetModeColumns<DevicePointDeviceInfoResponseTableData>();
                columns = columns.Replace(",ID", "");
                // IsAuthorize is 0 when b002005 is non-empty and not null, and 1 otherwise.
                columns = columns.Replace(",IsAuthorize", ",(case when a.b002005 !='' and a.b002005  is not null then 0 else 1 end)[IsAuthorize]");

                #endregion

                #region parms
                where += " and B002019=0 AND a.ID NOT IN (SELECT B002ID FROM B017)";
                // IsAuthorize is not a stored column, so a caller filter on it is rewritten to the
                // same b002005 test: "0" means set, "1" means empty or null. Any other value
                // leaves the placeholder text in the where.
                if (where.IndexOf("IsAuthorize=@IsAuthorize") > -1)
                {
                    string IsAuthorize = parameters.FirstOrDefault(x => x.ParameterName == "@IsAuthorize").Value.ToString();
                    if (IsAuthorize == "0")
                    {
                        where = where.Replace("IsAuthorize=@IsAuthorize", "a.b002005 !='' and a.b002005 is not null");
                    }
                    else if (IsAuthorize == "1")
                    {
                        where = where.Replace("IsAuthorize=@IsAuthorize", "(a.b002005 ='' or a.b002005 is null)");
                    }
                }

                #endregion

                // The where, which also keeps only B002019=0 devices that have no B017 binding,
                // sits inside the derived table. row_number partitioned by B002004 keeps one row
                // per B002004 value, so a device joined to several B003 rows appears once. Which
                // of those rows survives is not fixed by the ordering.
                string sqlText =
                    string.Format(@"SELECT s.*  
                                               FROM (
                                                    SELECT a.ID,{0},row_number() over (partition by [B002004] order by [B002004]) as group_idx 
                                                    FROM B002(NOLOCK) a 
                                                    LEFT JOIN dbo.B003(NOLOCK) b ON a.ID = b.B002ID {1}) s
                                               WHERE s.group_idx = 1", columns, where);

                // The same paged helper as the point list, given the full statement and the where
                // text.
                var realData =
              SQLHelper<DevicePointDeviceInfoResponseTableData>
              .sqlQueryString(db, sqlText, where, ref recordCount, parameters).ToList();

                // Same ceiling division for totalPage as in the point list.
                DevicePointDeviceInfoResponseTableModel dto = new DevicePointDeviceInfoResponseTableModel()
                {
                    pageIndex = pageIndex,
                    totalPage = (recordCount / pageSize) + ((recordCount % pageSize) > 0 ? 1 : 0),
                    totalRecords = recordCount,
                    data = realData
                };

                return JsonHelper.JsonConvertString(dto);
            }
        }

        /// <summary>
        /// 点位绑定设备
        /// </summary>
        /// <param name="B016ID">点位ID</param>
        /// <param name="ids">设备ID列表 逗号分隔</param>
        /// <returns></returns>
        public string SaveDevicePointDeviceInfo(int B016ID, string ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                using (var trans = db.Database.BeginTransaction())
                {
                    try
                    {
                        // An empty ids value returns 03020008 before anything is written.
                        if (string.IsNullOrEmpty(ids))
                        {
                            return CommonService.ResponseErrorInfo("03020008");
                        }
                        ids = SafeIdList(ids);
                        // Stays "0" unless the point's B016003 is 1 or 2. It is written to B002024
                        // and B017003 and passed to the trigger call.
                        string firmwareversion = "0";
                        //验证操作类型是否一致
                        var bindPoint = db.B016.Where(i => i.ID == B016ID).FirstOrDefault();
                        // A missing point returns 03020009 without writing anything.
                        if (bindPoint == null || bindPoint.ID == 0)
                        {
                            return CommonService.ResponseErrorInfo("03020009");
                        }
                        //开门或布防
                        if (bindPoint.B016003 == 1 || bindPoint.B016003 == 2)
                        {
                            // Collects the distinct B002022 values across devices already bound to
                            // the point and the new ones; more than one value returns 03020014.
                            string sql = string.Format(@";WITH T AS
                                                            (
                                                                SELECT b.B002022 FROM B017(NOLOCK) a LEFT JOIN B002(NOLOCK) b on a.B002ID=b.ID where a.B016ID=@B016ID
                                                                UNION ALL
                                                                SELECT B002022 FROM B002(NOLOCK) WHERE ID IN ({0})
                                                            )
                                                            SELECT B002022 FROM T Group by B002022", ids);
                            // If no device yields a value, the list is empty, B002022List[0]
                            // throws, and the catch rolls back with 00000009.
                            List<int> B002022List = db.Database.SqlQuery<int>(sql, new SqlParameter("@B016ID", B016ID)).ToList();
                            if (B002022List != null)
                            {
                                if (B002022List.Count > 1)
                                {
                                    return CommonService.ResponseErrorInfo("03020014");
                                }
                                //通道类别的设备与非通道类别的设备不能混合绑定
                                if (B002022List[0] == 5)
                                {
                                    // When the shared B002022 is 5, the bound and new devices must
                                    // also share a single B002025 value, or 03020018 is returned.
                                    sql = string.Format(@";WITH T AS
                                                            (
                                                                SELECT b.B002025 FROM B017(NOLOCK) a LEFT JOIN B002(NOLOCK) b on a.B002ID=b.ID where a.B016ID=@B016ID
                                                                UNION ALL
                                                                SELECT B002025 FROM B002(NOLOCK) WHERE ID IN ({0})
                                                            )
                                                            SELECT B002025 FROM T Group by B002025", ids);
                                    List<int> B002025s = db.Database.SqlQuery<int>(sql, new SqlParameter("@B016ID", B016ID)).ToList();
                                    if (B002025s != null && B002025s.Count > 1)
                                    {
                                        return CommonService.ResponseErrorInfo("03020018");
                                    }
                                }
                            }
                            // The first B001001 from B001 rows whose B001005 equals the shared
                            // B002022 becomes firmwareversion; no such row returns 03020015.
                            var FirmwareVersions = db.Database.SqlQuery<string>("SELECT B001001 FROM B001(NOLOCK) WHERE B001005=" + B002022List[0] ?? "").ToList();
                            if (FirmwareVersions == null || FirmwareVersions.Count == 0)
                            {
                                return CommonService.ResponseErrorInfo("03020015");
                            }
                            firmwareversion = FirmwareVersions[0].ToString();
                        }
                        // Sets B002024 on every new device, to "0" for point types other than 1
                        // and 2.
                        db.Database.ExecuteSqlCommand(string.Format("UPDATE B002 SET B002024=@B002024 WHERE ID IN({0})", ids), new SqlParameter("@B002024", firmwareversion));

                        //批量绑定
                        string sql1 = string.Format(@"INSERT INTO B017(Creator,CreateTime,B016ID,B002ID,B017001,B017002,B017003,B017004) 
                                                     SELECT @Operator,GETDATE(),@B016ID,ID,B002001,0,@B017003,1 FROM B002(NOLOCK) WHERE ID IN ({0})", ids);
                        // Inserts one B017 row for each listed ID that exists in B002. B017001 is
                        // copied from B002001, B017003 holds firmwareversion, B017002 starts at 0
                        // and B017004 at 1.
                        db.Database.ExecuteSqlCommand(sql1, new SqlParameter("@Operator", Operator),
                                                            new SqlParameter("@B016ID", B016ID),
                                                            new SqlParameter("@B017003", firmwareversion));

                        // int.Parse here only sees entries that SafeIdList already accepted as
                        // integers.
                        int[] Ids = Array.ConvertAll(ids.Split(','), int.Parse);
                        for (int i = 0; i < Ids.Length; i++)
                        {
                            string authCode;
                            int B002ID = Ids[i];
                            //更新授权码
                            var B002 = db.B002.Where(x => x.ID == B002ID).FirstOrDefault();
                            // The code is an MD5 of B002004, B002005 and a fixed suffix. A device
                            // ID with no B002 row leaves B002 null and throws, which rolls back.
                            authCode = MD5Helper.MD5(B002.B002004 + B002.B002005 + "AUTH_CODE_SALT_PLACEHOLDER");
                            // Runs after earlier devices in this loop have their codes stored. Two
                            // new devices with the same B002004 and B002005, or a device already
                            // carrying a code on another binding, return 03020017 and undo the
                            // whole binding.
                            if (db.B017.Where(x => x.B017005 == authCode).Count() > 0)
                            {
                                return CommonService.ResponseErrorInfo("03020017");
                            }
                            // Sets the code on every B017 row of the device, including bindings to
                            // other points.
                            db.Database.ExecuteSqlCommand(string.Format("UPDATE B017 SET B017005=@B017005 WHERE B002ID=@B002ID"),
                           new SqlParameter("@B017005", authCode),
                           new SqlParameter("@B002ID", B002ID));
                        }

                        foreach (int _B002ID in Ids)
                        {
                            // Convert.ToInt32 needs firmwareversion to be an integer string; a
                            // non-numeric B001001 throws and rolls everything back.
                            DeviceTriggerService.RelatedDeviceTrigger(db, B016ID, _B002ID, 0, 0, Convert.ToInt32(firmwareversion), "A", "", Operator);
                            //如果捆绑的点位有微信通知，则要绑定微信通知。（点位-》设备-》设备管理员）
                            if (db.Database.SqlQuery<int>("SELECT COUNT(0) FROM B021 WHERE B016ID=@B016ID", new SqlParameter("@B016ID", B016ID)).FirstOrDefault() > 0)
                            {
                                // If the point already has B021 rows, the new device receives one
                                // B021 row per C002 ID already linked to the point, with Creator
                                // set to 'nhsys'. Rows inserted for earlier devices keep the count
                                // positive for later ones.
                                string sql3 = string.Format(@"INSERT INTO B021(B002ID,B016ID,C002ID,Creator,CreateTime)
                                                                SELECT @B002ID,@B016ID,ID,'nhsys',getdate() FROM dbo.C002
                                                                WHERE ID IN 
                                                                (
                                                                    SELECT C002ID FROM dbo.B021 WHERE B016ID=@B016ID
                                                                )", ""); ;
                                // Both the C002 and the inner B021 references get the UnionNameDB
                                // prefix.
                                sql3 = sql3.Replace("dbo.", UnionNameDB);
                                db.Database.ExecuteSqlCommand(sql3, new SqlParameter("@B016ID", B016ID),
                                                                    new SqlParameter("@B002ID", _B002ID));
                            }
                        }

                        trans.Commit();

                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        return CommonService.ResponseSuccessInfo("00000003");

                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        // Only the message is logged; the caller gets the bare 00000009 code.
                        LogHelper.Error("SaveDevicePointDeviceInfo===》" + ex.Message, null);
                        return CommonService.ResponseErrorInfo("00000009");
                    }
                }
            }
        }

        /// <summary>
        /// 获取点位绑定设备列表分页数据
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页记录数</param>
        /// <returns></returns>
        public string GetDevicePointDeviceInfoBindTable(int B016ID, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext db = new NHDbContext())
            {
                #region 表字段处理
                string columns = ConvertModelHelper.GetModeColumns<DevicePointDeviceInfoBindResponseTableData>();
                // ID, B002ID and PendingTask are adjusted because b.ID is selected explicitly and
                // B002ID would be ambiguous across the joins. PendingTask counts B008 rows of the
                // device with B008002=0.
                columns = columns.Replace(",ID", "");
                columns = columns.Replace("B002ID,", "a.B002ID,");
                columns = columns.Replace("PendingTask,", "(SELECT COUNT(0) FROM B008 WHERE B002ID=b.ID AND B008002=0) as PendingTask,");
                #endregion

                int recordCount = 0;
                // Every bound row is loaded in one query. pageIndex and pageSize only feed the
                // paging fields of the response, and the left joins to B003 and B001 can repeat a
                // device once per matching row.
                string sql = $@"SELECT b.ID,{columns}
                                              FROM dbo.B017(NOLOCK) a
                                              LEFT JOIN dbo.B002(NOLOCK) b on a.B002ID=b.ID
                                              LEFT JOIN dbo.B003(NOLOCK) c ON b.ID = c.B002ID 
                                              LEFT JOIN dbo.B001(NOLOCK) d ON b.B002024=d.B001001 WHERE a.B016ID={B016ID}";
                var realData = db.Database.SqlQuery<DevicePointDeviceInfoBindResponseTableData>(sql).ToList();
                // The total is the count of rows returned, so it includes any rows repeated by the
                // joins.
                recordCount = realData.Count;

                DevicePointDeviceInfoBindResponseTableModel dto = new DevicePointDeviceInfoBindResponseTableModel()
                {
                    pageIndex = pageIndex,
                    totalPage = (recordCount / pageSize) + ((recordCount % pageSize) > 0 ? 1 : 0),
                    totalRecords = realData == null ? 0 : realData.Count,
                    data = realData
                };

                return JsonHelper.JsonConvertString(dto);
            }
        }

        /// <summary>
        /// 设备下发权限
        /// </summary>
        /// <param name="B002ID"></param>
        /// <param name="Operator"></param>
        /// <returns></returns>
        public string SetDevicePointAuthPerson(int B002ID, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                using (var trans = db.Database.BeginTransaction())
                {
                    try
                    {
                        // B002ID is an int, so only digits enter the SQL; the C002 IDs come from
                        // the device's B006 rows.
                        string sql3 = string.Format(@"SELECT C002ID FROM B006 WHERE B002ID=" + B002ID);
                        List<int> C002IDs = db.Database.SqlQuery<int>(sql3).ToList();
                        // Issues the "A" command for every C002 ID linked to the device; an empty
                        // list is passed as-is.
                        DeviceTriggerService.right_command(db, 0, "A", Operator, B002ID, C002IDs);

                        trans.Commit();

                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }


        /// <summary>
        /// 解绑点位设备
        /// </summary>
        /// <param name="B016ID">点位ID</param>
        /// <param name="B002ID">设备ID</param>
        /// <returns></returns>
        public string DeleteDevicePointDeviceInfoBind(int B016ID, int B002ID, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                using (var trans = db.Database.BeginTransaction())
                {
                    try
                    {
                        // Called first, while the B017 binding row still exists; the deletes below
                        // run afterwards in the same transaction.
                        DeviceTriggerService.RelatedDeviceTrigger(db, B016ID, B002ID, 0, 0, 0, "D", "", Operator); //连动删除
                        string sql = string.Format(@"DELETE FROM dbo.B017 WHERE B002ID=@B002ID AND B016ID=@B016ID");
                        db.Database.ExecuteSqlCommand(sql, new SqlParameter("@B002ID", B002ID), new SqlParameter("@B016ID", B016ID));

                        // Resets the device's B002024 to 0 once it is unbound.
                        db.Database.ExecuteSqlCommand("UPDATE B002 SET B002024=0 WHERE ID=@B002ID",
                            new SqlParameter("@B002ID", B002ID));

                        // Removes only the B021 rows for this device and point pair; other points'
                        // notification links for the device stay.
                        string sql3 = string.Format(@"DELETE B021 WHERE B002ID=@B002ID AND B016ID=@B016ID");
                        db.Database.ExecuteSqlCommand(sql3, new SqlParameter("@B002ID", B002ID), new SqlParameter("@B016ID", B016ID));

                        trans.Commit();

                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        return CommonService.ResponseSuccessInfo("00000003");

                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        LogHelper.Error("DeleteDevicePointDeviceInfoBind===》" + ex.Message, null);
                        // Only the message is logged; the caller gets the bare 00000009 code.
                        return CommonService.ResponseErrorInfo("00000009");
                    }
                }
            }
        }

        /// <summary>
        /// 设备次数上下限配置数据
        /// </summary>
        /// <param name="B002ID"></param>
        /// <returns></returns>
        public string GetDevicePointDeviceInfoTimesByID(int B002ID)
        {
            using (NHDbContext db = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<TransitTimesResponseTableData>();

                // An unknown device is not an error: the response carries a null data field.
                var entity = db.B002.Where(x => x.ID == B002ID).FirstOrDefault();
                if (entity != null)
                {
                    // Returns every B001 row whose B001005 equals the device's B002022.
                    var list = db.Database.SqlQuery<TransitTimesResponseTableData>($@"SELECT {columns} FROM dbo.B001(NOLOCK) WHERE B001005={entity.B002022}").ToList();
                    if (list == null)
                    {
                        return CommonService.ResponseErrorInfo("00000016");
                    }

                    TransitTimesResponseTableModel dto = new TransitTimesResponseTableModel()
                    {
                        data = list
                    };

                    return JsonHelper.JsonConvertString(dto);
                }
                else
                {
                    TransitTimesResponseTableModel dto = new TransitTimesResponseTableModel()
                    {
                        data = null
                    };

                    return JsonHelper.JsonConvertString(dto);
                }
            }
        }

        /// <summary>
        /// 设备次数上下限配置修改
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ModifyDevicePointDeviceInfoTimes(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // updateColumn is applied to the single B002 row identified by @ID.
                string sql = "UPDATE dbo.B002 SET " + updateColumn + " WHERE ID=@ID";
                // Zero affected rows returns 03020012 and skips the B006 copy, the command and the
                // log.
                if (db.Database.ExecuteSqlCommand(sql, parameters.ToArray()) > 0)
                {
                    // The device key is read from a parameter named exactly "@id"; the Value
                    // access throws if it is missing.
                    int ID = Convert.ToInt32(parameters.FirstOrDefault(t => t.ParameterName == "@id").Value.ToString());
                    var b002 = db.B002.Where(x => x.ID == ID).FirstOrDefault();//设备
                    if (b002 != null)
                    {
                        List<SqlParameter> parm = new List<SqlParameter>()
                        {
                            new SqlParameter("@B006003",b002.B002024),
                            new SqlParameter("@B002ID",b002.ID)
                        };
                        // Copies the device's current B002024 into B006003 on all of its B006
                        // rows.
                        sql = "UPDATE dbo.B006 SET B006003=@B006003 WHERE B002ID=@B002ID";
                        db.Database.ExecuteSqlCommand(sql, parm.ToArray());
                    }
                    // There is no transaction here, so each statement stands on its own; the C002
                    // IDs of the device's B006 rows receive the "A" command.
                    List<int> C002Ids = db.B006.Where(x => x.B002ID == ID).Select(x => x.C002ID).ToList();
                    //固件升级下发权限
                    DeviceTriggerService.right_command(db, 0, "A", Operator, ID, C002Ids);

                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo("00000003");
                }
                else
                {
                    return CommonService.ResponseErrorInfo("03020012");
                }
            }

        }
        #endregion

        /// <summary>
        /// Read from BaseGlobals when the service is created. It replaces "dbo." only in the
        /// queries that call Replace on it: A009, A004, C002 and B021.
        /// </summary>
        private string UnionNameDB = BaseGlobals.UnionNameDB;

        /// <summary>
        /// 只保留逗号分隔列表中的整数ID
        /// </summary>
        private static string SafeIdList(string ids)
        {
            int id;
            // int.TryParse with default settings accepts surrounding spaces and a sign, so "12,
            // 7,abc,,-3" becomes "12,7,-3". Input with no integers gives an empty string.
            return string.Join(",", ids.Split(',').Where(x => int.TryParse(x, out id)).Select(x => int.Parse(x)));
        }

        /// <summary>
        /// 将列名或别名作为带分隔符的SQL标识符输出
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            // Trims the name and doubles any closing bracket: "B016001" becomes "[B016001]" and
            // "a]b" becomes "[a]]b]". A dotted key such as "a.B016001" becomes one identifier,
            // "[a.B016001]".
            return "[" + name.Trim().Replace("]", "]]") + "]";
        }
    }
}
