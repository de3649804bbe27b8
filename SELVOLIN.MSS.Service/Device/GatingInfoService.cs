/*
 * Reads and replaces the per-device rows of table B004 keyed by B002ID. The list query fetches
 * every matching row, counts it, and pages it in memory before serialising it to JSON. The save
 * replaces the whole set in one transaction: it deletes the existing rows, inserts the posted list
 * numbered from 1, and writes the operation log only after commit.
 */
using System;
using System.Linq;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Context;
using System.Data.SqlClient;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.IService.Device;
using SELVOLIN.MSS.Service.System;

namespace SELVOLIN.MSS.Service.Device
{
    /// <summary>
    /// 机座信息服务
    /// </summary>
    public class GatingInfoService : IGatingInfoService
    {
        #region 机座信息列表查询
        /// <summary>
        /// 机座信息列表
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="B002ID">设备ID</param>
        /// <returns></returns>
        public string GetGatingInfo(int B002ID, int pageIndex, int pageSize)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // The column list is built from the response type, so the selected columns map by
                // name onto GatingInfoResponseTableData.
                string fieldKeys = ConvertModelHelper.GetModeColumns<GatingInfoResponseTableData>();
                int totalRecords = 0;
                string strSql = "SELECT " + fieldKeys + " FROM B004 WHERE B002ID=" + B002ID + "";

                var table = db.Database.SqlQuery<GatingInfoResponseTableData>(strSql).ToList();
                totalRecords = table.Count;

                GatingInfoResponseTableModel responseTable = new GatingInfoResponseTableModel();
                responseTable.pageIndex = pageIndex;
                // This is ceiling division, so pageSize must not be zero. For example, 23 rows at
                // pageSize 10 give 23/10 = 2, and the remainder 3 adds one, for 3 pages.
                responseTable.totalPage = totalRecords / pageSize + (totalRecords % pageSize > 0 ? 1 : 0);
                responseTable.totalRecords = totalRecords;
                // pageIndex is 1-based: page 3 of the example skips 20 rows and takes the last 3.
                // A page past the end yields an empty list rather than an error.
                responseTable.data = table != null ? table.Skip((pageIndex - 1) * pageSize).Take(pageSize).ToList() : null;

                return JsonHelper.JsonConvertString(responseTable);
            }
        }

        #endregion

        #region 区分机座信息

        /// <summary>
        /// 保存机座信息
        /// （先物理删除再新增）
        /// </summary>
        /// <param name="B002ID"></param>
        /// <param name="model"></param>
        /// <param name="Operator"></param>
        /// <returns></returns>
        public string SaveGatingInfo(int B002ID, global::System.Collections.Generic.List<GatingInfoRequestAddDataDetails> model,string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // The raw DELETE and the entity inserts share this transaction, so a failure in
                // any insert also brings back the deleted rows.
                using (global::System.Data.Entity.DbContextTransaction trans = db.Database.BeginTransaction())
                {
                    try
                    {
                        //物理删除
                        db.Database.ExecuteSqlCommand("DELETE B004 WHERE B002ID=@B002ID", new SqlParameter("@B002ID", B002ID));


                        // B004001 numbers the rows 1, 2, 3… in list order and starts again on
                        // every save, because the old rows are gone. An empty list leaves the
                        // device with no rows and still succeeds. A null list throws and ends in
                        // the catch.
                        int n = 1;
                        foreach (GatingInfoRequestAddDataDetails details in model)
                        {
                            SELVOLIN.MSS.Entity.Device.B004 entity = new SELVOLIN.MSS.Entity.Device.B004()
                            {
                                Creator = Operator,
                                CreateTime = DateTime.Now,
                                B002ID = B002ID,
                                B004001 = n,
                                B004004 = details.B004004,
                                B004005 = details.B004005,
                                B004006 = details.B004006,
                                B004007 = details.B004007,
                                B004008 = details.B004008,
                                B004009 = details.B004009,
                            };
                            db.B004.Add(entity);
                            n += 1;
                        }
                        // One SaveChanges sends all inserts, and none of them is visible to other
                        // connections until Commit.
                        db.SaveChanges();
                        trans.Commit();
                        //插入操作日志
                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        // Rollback undoes the delete as well, so the device keeps its previous
                        // rows. The caller gets only the error code, and the exception message
                        // goes to the log.
                        trans.Rollback();
                        LogHelper.Error("SaveGatingInfo===》" + ex.Message);
                        return CommonService.ResponseErrorInfo("03100002");
                    }
                }
            }
        }
        #endregion
    }
}
