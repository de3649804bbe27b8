/*
 * Handles list, export, add, read-by-ID, edit and delete for table B001, and each public method
 * opens its own context and returns a string response. Callers pass SQL fragments (where clauses,
 * column lists, SET lists) with a SqlParameter array, and several methods look parameters up by
 * name, so those names must be present. Add and edit reject a duplicate B001002 code, then write,
 * reload the row's B001001 value and pass it to DeviceTriggerService inside one transaction before
 * committing. Delete refuses rows still referenced from B002 or B024. Successful writes and
 * exports are then recorded through OperationLogService.
 */
using System;
using System.Linq;
using System.Web;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Context;
using System.Data.SqlClient;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.IService.Device;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.Service.System;

namespace SELVOLIN.MSS.Service.Device
{
    /// <summary>
    /// 渡次配置服务
    /// </summary>
    public class TransitTimesService : ITransitTimesService
    {
        string UnionNameDB = BaseGlobals.UnionNameDB;
        #region 渡次配置列表查询
        /// <summary>
        /// 渡次配置列表
        /// </summary>
        /// <param name="where">查询条件</param>
        /// <param name="parameters">sql参数</param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public string GetTransitTimesTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext db = new NHDbContext())
            {
                int totalRecords = 0;
                // The helper reports the full match count through the ref argument and returns the
                // rows. No Skip/Take is applied here, so the data is whatever the helper returns,
                // and pageIndex is only echoed back.
                var table = SQLHelper<TransitTimesResponseTableData>.sqlQueryString(db, "dbo.B001", where, ref totalRecords, parameters);

                TransitTimesResponseTableModel responseTable = new TransitTimesResponseTableModel();
                responseTable.pageIndex = pageIndex;
                // This uses the same ceiling division: 45 records at pageSize 20 give 2 + 1 = 3
                // pages. pageSize must be nonzero.
                responseTable.totalPage = totalRecords / pageSize + (totalRecords % pageSize > 0 ? 1 : 0);
                responseTable.totalRecords = totalRecords;
                responseTable.data = table != null ? table.ToList() : null;

                return JsonHelper.JsonConvertString(responseTable);
            }
        }
        #endregion

        #region 导出渡次配置列表

        /// <summary>
        /// 导出渡次配置列表
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="excelExportFile"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <param name="webApiUrl"></param>
        /// <returns></returns>
        public string ExportTransitTimesTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // Both named parameters must be in the array. There is no try block, so a missing
                // one throws a NullReferenceException to the caller.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();

                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                string[] fields = fieldKeys.Split(',');
                // Keys and display names pair by position, so the two comma-separated lists must
                // have the same number of entries.
                if (fields.Count() != fieldNames.Split(',').Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }

                string columns = "";
                // This builds aliased columns. For example, keys "B001002,B001005" with names
                // "Code,Name" give "[B001002] as [Code],[B001005] as [Name]" once the trailing
                // comma is trimmed.
                for (int i = 0; i < fields.Count(); i++)
                {
                    columns += QuoteName(fields[i]) + " as " + QuoteName(fieldNames.Split(',')[i]) + ",";
                }

                // The where fragment is appended straight after the table name, so it must carry
                // its own WHERE keyword or be empty. The same parameter array goes to the query.
                string strSql = "select " + columns.TrimEnd(',') + " from dbo.B001 " + where;
                global::System.Data.DataTable dt = SQLHelper.sqlQueryString(db.Database, strSql, parameters);
                // An empty result returns an error, and no file is written.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }

                // The display names are passed in the same order as the selected columns.
                byte[] fileBuffer = ExcelExportHelper.ExportExcel(dt, "03110001", false, fieldNames.Split(','));
                // FileMode.Create overwrites any existing file at that path.
                using (global::System.IO.FileStream fs = new global::System.IO.FileStream(excelExportFile, global::System.IO.FileMode.Create, global::System.IO.FileAccess.Write))
                {
                    fs.Write(fileBuffer, 0, fileBuffer.Length);
                    fs.Flush();
                    fs.Close();
                }

                //插入操作日志
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                // The result is webApiUrl plus the path from the ExcelExport segment onward, with
                // backslashes turned into slashes. For example, …\ExcelExport\a.xlsx becomes
                // webApiUrl + "/ExcelExport/a.xlsx". A path without that segment makes IndexOf
                // return -1, and Substring then throws.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace("\\", "/"));
            }
        }

        /// <summary>
        /// 以方括号包裹SQL标识符
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string QuoteName(string name)
        {
            // This trims the name and doubles every closing bracket so the name stays inside the
            // brackets. For example, " a]b " becomes "[a]]b]".
            return "[" + name.Trim().Replace("]", "]]") + "]";
        }
        #endregion

        #region 新增渡次配置

        /// <summary>
        /// 新增渡次配置
        /// </summary>
        /// <param name="insertColumn">添加列名</param>
        /// <param name="parameters">参数列表</param>
        /// <param name="Operator"></param>
        /// <returns></returns>
        public string AddTransitTimes(string insertColumn,SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                using (global::System.Data.Entity.DbContextTransaction trans = db.Database.BeginTransaction())
                {
                    try
                    {
                        //判断编码是否重复
                        string code = parameters.FirstOrDefault(x => x.ParameterName == "@B001002").Value.ToString();
                        // Any existing row with the same B001002 code blocks the insert. Returning
                        // here disposes the transaction uncommitted, before anything has been
                        // written.
                        int numCode = db.B001.Count(i => i.B001002 == code);
                        if (numCode > 0)
                        {
                            return CommonService.ResponseErrorInfo("03110002");
                        }

                        // Both of these parameters must be present in the array. Their values are
                        // replaced with fixed values, whatever the caller sent.
                        parameters.FirstOrDefault(x => x.ParameterName == "@B001003").Value = "2010-01-01";
                        parameters.FirstOrDefault(x => x.ParameterName == "@B001004").Value = "2099-12-31";

                        //插入后返回记录ID
                        int recordID = db.Database.SqlQuery<int>("INSERT INTO dbo.B001 " + insertColumn + "; SELECT CAST(scope_identity() AS INT);", parameters).FirstOrDefault();
                        // insertColumn must hold everything after the table name, meaning the
                        // column list and VALUES. The batch's SCOPE_IDENTITY select yields the new
                        // row's ID, and any value below 1 is treated as a failed insert.
                        if (recordID < 1)
                        {
                            LogHelper.Error("AddTransitTimes===》INSERT INTO dbo.B001 " + insertColumn);
                            return CommonService.ResponseErrorInfo("00000009");
                        }
                        //更新内码
                        db.Database.ExecuteSqlCommand("UPDATE B001 SET B001001=ID WHERE ID=" + recordID + "");

                        // The UPDATE just above copies the identity into B001001. The row is then
                        // read back so the trigger step gets that value, which is 0 if the row
                        // cannot be found.
                        int outId = 0;
                        B001 b001 = db.B001.Where(x => x.ID == recordID).FirstOrDefault();
                        outId = b001 == null ? 0 : Convert.ToInt32(b001.B001001);

                        //渡次相关的
                        DeviceTriggerService.RelatedDeviceTrigger(db, 0, 0, 0, 0, outId, "A", "", Operator);

                        // Commit comes after the trigger call, so an exception thrown there also
                        // rolls back the insert and the update.
                        trans.Commit();

                        //插入操作日志
                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        // Any exception ends here with every write made in this transaction
                        // undone, including one from a named parameter missing from the array.
                        trans.Rollback();
                        LogHelper.Error("AddDeviceInfo===》" + ex.Message);
                        return CommonService.ResponseErrorInfo("00000009");
                    }
                }
            }
        }
        #endregion

        #region 根据ID返回渡次配置信息
        /// <summary>
        /// 根据ID返回渡次配置信息
        /// </summary>
        /// <param name="CodeID"></param>
        /// <returns></returns>
        public string GetTransitTimesById(int CodeID)
        {
            using (NHDbContext db = new NHDbContext())
            {
                string fieldKeys = ConvertModelHelper.GetModeColumns<TransitTimesResponseByIdData>();
                string strSql = "select " + fieldKeys + " from B001 Where ID=" + CodeID + "";
                // FirstOrDefault leaves data null when no row has that ID, so the caller receives
                // a response with empty data rather than an error.
                var row = db.Database.SqlQuery<TransitTimesResponseByIdData>(strSql).FirstOrDefault();

                TransitTimesResponseByIdModel response = new TransitTimesResponseByIdModel() { data = row };
                return JsonHelper.JsonConvertString(response);
            }
        }
        #endregion

        #region 修改渡次配置
        /// <summary>
        /// 修改渡次配置
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="Operator"></param>
        /// <returns></returns>
        public string ModifyTransitTimes(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                using (global::System.Data.Entity.DbContextTransaction trans = db.Database.BeginTransaction())
                {
                    try
                    {
                        //判断编码是否重复
                        string code = parameters.FirstOrDefault(x => x.ParameterName == "@B001002").Value.ToString();
                        int Id = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@id").Value.ToString());
                        // The duplicate check leaves out the row being edited, so a row may keep
                        // its own code. @id must be present and parse as an int.
                        int numCode = db.B001.Count(i => i.B001002 == code && i.ID != Id);
                        if (numCode > 0)
                        {
                            return CommonService.ResponseErrorInfo("03110002");
                        }

                        // No separator is added between updateColumn and where, so the where
                        // fragment must begin with whitespace and its own WHERE keyword.
                        string strSql = "UPDATE dbo.B001 SET " + updateColumn + where;
                        // If no rows are affected, for example when no row has that ID, the commit
                        // is skipped and an error is returned. The transaction is then disposed
                        // uncommitted.
                        if (db.Database.ExecuteSqlCommand(strSql, parameters) > 0)
                        {
                            int B001001 = 0;
                            B001 b001 = db.B001.Where(x => x.ID == Id).FirstOrDefault();
                            B001001 = b001 == null ? 0 : Convert.ToInt32(b001.B001001);

                            //渡次相关的
                            DeviceTriggerService.RelatedDeviceTrigger(db, 0, 0, 0, 0, B001001, "A", "", Operator);

                            trans.Commit();
                            //插入操作日志
                            OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                            return CommonService.ResponseSuccessInfo("00000003");
                        }
                        LogHelper.Error("ModifyTransitTimes===》" + strSql);
                        return CommonService.ResponseErrorInfo("00000010");
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        LogHelper.Error("AddDeviceInfo===》" + ex.Message);
                        return CommonService.ResponseErrorInfo("00000009");
                    }
                }
            }
        }
        #endregion

        #region 删除渡次配置
        /// <summary>
        /// 删除渡次配置
        /// </summary>
        /// <param name="ID">记录ID</param>
        /// <returns></returns>
        public string DeleteTransitTimes(string ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                //验证ID是否为空
                if (string.IsNullOrEmpty(ids))
                {
                    return CommonService.ResponseErrorInfo("00000007");
                }

                //验证ID是否均为整数
                foreach (string idText in ids.Split(','))
                {
                    // Every comma-separated entry must parse as an int, so only integers reach the
                    // IN lists below. An empty entry, as in "1,,2", fails this check.
                    int idValue;
                    if (!int.TryParse(idText, out idValue))
                    {
                        return CommonService.ResponseErrorInfo("00000007");
                    }
                }

                //设备采集中存在，不能删除
                string strSql = @";WITH T0 AS
                            (
	                            SELECT B001001 FROM dbo.B001(NOLOCK) WHERE ID IN({0})
                            ),T AS
                            (
	                            SELECT COUNT(0)[obj1] FROM dbo.B002(NOLOCK) WHERE B002024 IN(SELECT B001001 FROM T0)
                            ),T1 AS
                            (
	                            SELECT COUNT(0)[obj2] FROM dbo.B024(NOLOCK) WHERE B024002 IN(SELECT B001001 FROM T0)
                            )
                            SELECT (ISNULL(T.obj1,0)+ISNULL(T1.obj2,0)) FROM T,T1";
                // T0 takes the B001001 values of the chosen rows. T and T1 count references to
                // those values in B002.B002024 and B024.B024002, and each yields exactly one row,
                // so the cross join returns one sum. Any single reference blocks the whole delete.
                if (db.Database.SqlQuery<int>(string.Format(strSql, ids)).FirstOrDefault() > 0)
                {
                    return CommonService.ResponseErrorInfo("03110003");
                }

                strSql = string.Format("DELETE FROM dbo.B001 WHERE ID IN({0})", ids);
                // All listed rows are deleted in one statement, with no transaction around the
                // earlier check. Zero affected rows, when none of the IDs exist, returns an error
                // without a log entry.
                if (db.Database.ExecuteSqlCommand(strSql) > 0)
                {
                    //插入操作日志
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo("00000003");
                }
                LogHelper.Error("DeleteTransitTimes===》" + strSql);

                return CommonService.ResponseErrorInfo("00000013");
            }
        }
        #endregion
    }
}
