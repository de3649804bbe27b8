/*
 * Lists, links and unlinks device points (B016 rows) for the team given by C001ID, with the links
 * stored as B020 rows, and lists the teams already linked to a point. The list methods start from
 * a column string derived from a response model, swap some columns for correlated count
 * subqueries, and append the caller's where text. They then pass the query to SQLHelper, which
 * sets the total count, and wrap the rows with page figures as JSON. Save and delete change B020
 * inside a transaction and record a device trigger on the same context, so both commit or roll
 * back together. The operation log is written only after that.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.IService.Device;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using SELVOLIN.MSS.Service.System;

namespace SELVOLIN.MSS.Service.Device
{
    /// <summary>
    /// 检修班组业务实体类
    /// </summary>
    public class AccreditDepartService : IAccreditDepartService
    {
        /// <summary>
        /// Read from BaseGlobals when the service is constructed; in this class it only replaces
        /// the "dbo." prefix in the bind-table query.
        /// </summary>
        string UnionNameDB = BaseGlobals.UnionNameDB;

        #region 授权班组绑定设备点信息列表信息
        /// <summary>
        /// 授权班组绑定设备点信息列表信息
        /// </summary>
        /// <param name="C001ID">班组ID</param>
        /// <param name="where">查询条件</param>
        /// <param name="parameters">SqlParameters</param>
        /// <param name="pageIndex">分页号</param>
        /// <param name="pageSize">分页条数</param>
        /// <returns></returns>
        public string GetAccreditDepartRelatedDevicePointTable(int C001ID, string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // The Replace calls below rely on this being a comma-separated column list in
                // which ID is not the first entry.
                string columns = ConvertModelHelper.GetModeColumns<AccreditDepartRelatedDevicePointResponseTableData>();
                #region 获取无关联关系的字段重新组成，减少不必要的查询，提升查询速度
                // The SELECT already emits b.ID as its first column, so ID is removed here to keep
                // it from appearing twice.
                columns = columns.Replace(",ID", "");
                // Only matches "B016007," with a trailing comma, so B016007 must not be the last
                // column for the count of B024 rows sharing the row's B016ID to replace it.
                columns = columns.Replace("B016007,", "(select count(0) from B024(NOLOCK) where B016ID=a.B016ID) as B016007,");
                // DeviceCount becomes a count of B017 rows for the same B016ID, correlated on the
                // B020 alias a.
                columns = columns.Replace("DeviceCount,", "(select count(0) from B017(NOLOCK) where B016ID=a.B016ID) as DeviceCount,");

                // When the filter targets a department list, it is rewritten so that a department
                // also matches all of its descendant departments.
                if (where.IndexOf("B016011 in") > -1)
                {
                    //上级部门包含下级部门
                    string B016011_1 = parameters.FirstOrDefault(x => x.ParameterName == "@B016011_1").Value.ToString();
                    // The recursive CTE starts from A009 rows whose A009001 equals the parameter,
                    // then adds rows whose A009007 equals a found row's A009001. FOR XML PATH
                    // joins the IDs as ",3,7,9", and STUFF drops the first character to give
                    // "3,7,9". SQL Server's default recursion limit of 100 levels applies.
                    string StrSqlA009 = @";WITH T AS
                                    (       
                                         SELECT a.ID, a.A009001, a.A009002, a.A009007 FROM dbo.A009(NOLOCK) a where a.A009001=@B016011_1
                                         UNION ALL
                                         SELECT c.ID, c.A009001, c.A009002, c.A009007 FROM T b
                                         INNER JOIN dbo.A009(NOLOCK) c ON b.A009001 = c.A009007
                                    )
                                    SELECT STUFF((SELECT ','+CONVERT(NVARCHAR(10),ID) FROM T for xml path('')),1,1,'') ";
                    // With no matching department, the result is null and the filter becomes
                    // "B016005 in (NULL)", which matches no rows. The Replace only takes effect if
                    // the where text contains exactly "and B016011 in (@B016011_1)".
                    string arrDepart = context.Database.SqlQuery<string>(StrSqlA009, new SqlParameter("@B016011_1", B016011_1)).FirstOrDefault();
                    where = where.Replace(@"and B016011 in (@B016011_1)", @"and B016005 in (" + (arrDepart ?? "NULL") + ")");
                }
                #endregion
                where = where + " AND a.C001ID=" + C001ID;
                // Passed by ref below; the helper sets it to the record count used for the page
                // figures.
                int totalRecords = 0;
                // The caller's where text must open a WHERE clause, because " AND a.C001ID=" has
                // already been appended to it. Here a is B020 and b is B016.
                string sql = string.Format(@"SELECT 
		                                      b.ID,{0}
                                              FROM B020(NOLOCK) a
                                              LEFT JOIN B016(NOLOCK) b on a.B016ID=b.ID " + where + "", columns);

                // Receives both the full SQL and the where text, together with the caller's
                // parameters.
                var data = SQLHelper<AccreditDepartRelatedDevicePointResponseTableData>.sqlQueryString(context, sql, where, ref totalRecords, parameters, false, "", "", false).ToList();
                AccreditDepartRelatedDevicePointResponseTableModel responseModel = new AccreditDepartRelatedDevicePointResponseTableModel();
                responseModel.pageIndex = pageIndex;
                // Ceiling division, for example 25 records with pageSize 10 gives 2 + 1 = 3 pages;
                // a pageSize of 0 throws DivideByZeroException.
                responseModel.totalPage = totalRecords / pageSize + (totalRecords % pageSize > 0 ? 1 : 0);
                responseModel.totalRecords = totalRecords;
                responseModel.data = data;
                return JsonHelper.JsonConvertString(responseModel);
            }
        }
        #endregion

        #region 删除班组设备点（解除绑定）
        /// <summary>
        /// 删除班组设备点（解除绑定）
        /// </summary>
        /// <param name="C001ID">班组ID</param>
        /// <param name="B016ID">设备点ID</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口Url路径</param>
        /// <returns></returns>
        public string DeleteAccreditDepartDevicePoint(int C001ID, int B016ID, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // The B020 delete and the trigger record share this transaction, so a failure in
                // either undoes both.
                using (var trans = context.Database.BeginTransaction())
                {
                    try
                    {
                        // string.Format with no arguments returns the text unchanged.
                        string StrSql = string.Format("DELETE FROM dbo.B020 WHERE C001ID=@C001ID AND B016ID=@B016ID");
                        // Continues only when at least one link row for this team and point was
                        // removed.
                        if (context.Database.ExecuteSqlCommand(StrSql, new SqlParameter("@C001ID", C001ID), new SqlParameter("@B016ID", B016ID)) > 0)
                        {
                            #region 记录设备点触发信息

                            // Records a "D" trigger for the point on the same context, so it is
                            // rolled back with the delete on error.
                            DeviceTriggerService.RelatedDeviceTrigger(context, B016ID, 0, 0, C001ID, 0, "D", "", Operator);

                            #endregion
                            trans.Commit();

                            #region 记录操作日志

                            // Runs after Commit, so the log entry is outside the transaction.
                            OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                            #endregion
                            return CommonService.ResponseSuccessInfo("00000003");
                        }
                        else
                        {
                            // No row matched, meaning the link did not exist. The SQL is logged
                            // and the transaction is disposed uncommitted.
                            LogHelper.Error("DeleteAccreditDepartDevicePoint===》" + StrSql, null);
                            return CommonService.ResponseErrorInfo("03050002");

                        }
                    }
                    catch (Exception ex)
                    {
                        // Undoes the delete and any trigger writes; the exception message is
                        // appended to the error code text.
                        trans.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }
        #endregion

        #region 班组绑定设备信息列表信息
        /// <summary>
        /// 班组绑定设备信息列表信息
        /// </summary>
        /// <param name="C001ID">班组ID</param>
        /// <param name="where">查询条件</param>
        /// <param name="parameters">SqlParameters</param>
        /// <param name="pageIndex">分页号</param>
        /// <param name="pageSize">分页条数</param>
        /// <returns></returns>
        public string GetAccreditDepartDevicePointTable(int C001ID, string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // Uses the person-device-point model here, so the column list differs from the
                // linked-points list above.
                string columns = ConvertModelHelper.GetModeColumns<AccreditPersonDevicePointResponseTableData>();
                #region 获取无关联关系的字段重新组成，减少不必要的查询，提升查询速度
                columns = columns.Replace(",ID", "");
                // Here a is B016 itself, so the count subqueries correlate on a.ID rather than
                // a.B016ID.
                columns = columns.Replace("DeviceCount,", "(select count(0) from B017(NOLOCK) where B016ID=a.ID) as DeviceCount,");
                columns = columns.Replace("B016007,", "(select count(0) from B024(NOLOCK) where B016ID=a.ID) as B016007,");

                // @Operator must be present in parameters. Unless it equals "NHSYS" ignoring case,
                // rows are limited to B016 IDs tied through B018 to the A004 row whose A004001 is
                // the operator. The next line keeps only B016016=1 points not yet linked to this
                // C001ID, which are the candidates for SaveAccreditDepartDevicePoint.
                if (parameters.FirstOrDefault(x => x.ParameterName == "@Operator").Value.ToString().ToUpper() != "NHSYS")
                {
                    where += " and ID IN (SELECT B016ID FROM B018 a LEFT JOIN A004 b ON a.B018001=b.ID WHERE A004001=@Operator)";
                }
                where += string.Format(" AND a.B016016=1 AND a.ID NOT IN (SELECT B016ID FROM B020(NOLOCK) WHERE C001ID={0})", C001ID);

                #endregion

                int totalRecords = 0;
                // The where text is appended directly after the alias a, so it must begin with
                // whitespace and a WHERE clause, since it is later extended with AND.
                string sql = string.Format(@"SELECT 
		                                      a.ID,{0}
                                              FROM dbo.B016(NOLOCK) a" + where + "", columns);

                var data = SQLHelper<AccreditPersonDevicePointResponseTableData>.sqlQueryString(context, sql, where, ref totalRecords, parameters, false, "", "", false).ToList();
                AccreditPersonDevicePointResponseTableModel responseModel = new AccreditPersonDevicePointResponseTableModel();
                responseModel.pageIndex = pageIndex;
                // Same ceiling division as the linked-points list, for example 10 records with
                // pageSize 10 gives exactly 1 page.
                responseModel.totalPage = totalRecords / pageSize + (totalRecords % pageSize > 0 ? 1 : 0);
                responseModel.totalRecords = totalRecords;
                responseModel.data = data;
                return JsonHelper.JsonConvertString(responseModel);
            }
        }
        #endregion

        #region 保存班组设备点
        /// <summary>
        ///保存班组设备点
        /// </summary>
        /// <param name="C001ID">班组ID</param>
        /// <param name="ids">设备点ID集合</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口Url路径</param>
        /// <returns></returns>
        public string SaveAccreditDepartDevicePoint(int C001ID, string ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                using (var trans = context.Database.BeginTransaction())
                {
                    try
                    {
                        // An empty or non-numeric entry, such as "1,,2", makes int.Parse throw
                        // FormatException, which the catch turns into a rollback. Since the parsed
                        // values are ints, the joined IN list contains only numbers.
                        var idList = Array.ConvertAll(ids.Split(','), int.Parse).ToList();
                        //保存班组设备点信息
                        string strSql = string.Format(@"INSERT INTO B020(C001ID,B016ID,B020001,Creator,CreateTime)
                                          SELECT @C001ID[C001ID],a.ID[B016ID],0,@operators[Creator],GETDATE()[CreateTime] FROM B016(NOLOCK) a
                                          WHERE a.ID IN({0}) AND a.ID NOT IN
                                          (
                                              SELECT B016ID FROM B020(NOLOCK) WHERE C001ID=@C001ID
                                          )", string.Join(",", idList));
                        // Inserts only IDs that exist in B016 and are not yet linked to this team;
                        // for example, ids "4,5" with 4 already linked inserts one row. If nothing
                        // is inserted, the method returns an error code and the transaction is
                        // left uncommitted.
                        if (context.Database.ExecuteSqlCommand(strSql, new List<SqlParameter>() { new SqlParameter("@C001ID", C001ID), new SqlParameter("@operators", Operator) }.ToArray()) <= 0)
                        {
                            LogHelper.Error("SaveAccreditDepartDevicePoint===》" + strSql, null);
                            return CommonService.ResponseErrorInfo("03050003");
                        }
                        #region 记录班组设备点触发信息
                        // Writes an "A" trigger for each parsed ID, not only for the rows inserted
                        // above, inside the same transaction.
                        idList.ForEach(x =>
                        {
                            DeviceTriggerService.RelatedDeviceTrigger(context, x, 0, 0, C001ID, 0, "A", "", Operator);
                        });
                        #endregion

                        // Commit comes before the operation log, so the log entry is not covered
                        // by the transaction.
                        trans.Commit();
                        #region 记录操作日志

                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        #endregion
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
        #endregion

        #region 获取获取已经绑定该设备点的检修班组
        /// <summary>
        /// 获取获取已经绑定该设备点的检修班组
        /// </summary>
        /// <param name="B016003">设备点ID</param>
        /// <returns></returns>
        public string GetAccreditDepartRelatedDevicePointBindTable(int B016003)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // The condition b.ID>0 drops teams without a link row, which makes the LEFT JOINs
                // act as inner joins. GROUP BY returns a team once even when several linked points
                // share this B016003 value. The int argument is formatted straight into the SQL.
                string strSql = string.Format(@"SELECT a.ID,a.C001001,a.C001002 FROM dbo.C001(NOLOCK) a 
                                                LEFT JOIN B020(NOLOCK) b on a.ID=b.C001ID 
                                                LEFT JOIN B016(NOLOCK) c ON b.B016ID=c.ID
                                                WHERE b.ID>0 AND c.B016003={0} group by a.ID,a.C001001,a.C001002 ", B016003);
                // Only the C001 reference carries the "dbo." prefix, so only that table name is
                // redirected to UnionNameDB.
                strSql = strSql.Replace("dbo.", UnionNameDB);
                List<AccreditDepartRelatedDevicePointBindResponseTableData> TableData = context.Database.SqlQuery<AccreditDepartRelatedDevicePointBindResponseTableData>(strSql).ToList();
                // All rows are returned as a single page, with pageIndex fixed at 10000 and
                // totalPage at 1.
                var ResultModel = new AccreditDepartRelatedDevicePointBindResponseTableModel()
                {
                    pageIndex = 10000,
                    totalPage = 1,
                    totalRecords = TableData == null ? 0 : TableData.Count,
                    data = TableData
                };
                return JsonHelper.JsonConvertString(ResultModel);
            }
        }
        #endregion



    }
}
