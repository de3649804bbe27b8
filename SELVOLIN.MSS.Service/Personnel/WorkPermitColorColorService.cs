/*
 * Maintains dbo.C026 rows and answers with JSON strings: a full listing, one row by ID, and add,
 * modify and delete. Add, modify and delete reply with CommonService response codes and write an
 * operation log on success. Add and modify run caller-built SQL fragments and parameters, and
 * refuse a C026001 value that another row already uses. Only add runs inside an explicit
 * transaction.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.IService.Personnel;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Personnel;
using SELVOLIN.MSS.Service.System;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace SELVOLIN.MSS.Service.Personnel
{
    public class WorkPermitColorColorService : IWorkPermitColorService
    {
        public string GetWorkPermitColorTable()
        {
            using (var db = new NHDbContext())
            {
                // Every C026 row goes into the response model's data list.
                var dataSource = db.Database.SqlQuery<WorkPermitColorResponseTableData>("SELECT * FROM dbo.C026").ToList();

                return JsonHelper.JsonConvertString(new WorkPermitColorResponseTableModel()
                {
                    data = dataSource
                });
            }

        }

        public string AddWorkPermitColor(string insertColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                using (var ts = db.Database.BeginTransaction())
                {
                    try
                    {
                        // The count gets the original parameters and the insert gets clones, since
                        // a SqlParameter added to one command's collection cannot join another. An
                        // early return leaves the transaction uncommitted, so disposal rolls it
                        // back.
                        if (db.Database.SqlQuery<int>("SELECT COUNT(0)[obj] FROM dbo.C026(NOLOCK) WHERE C026001=@C026001", parameters).FirstOrDefault() > 0)
                            return CommonService.ResponseErrorInfo("02100001");
                        // With no format arguments the text passes through unchanged, but a single
                        // brace in insertColumn makes string.Format throw, which the catch
                        // reports.
                        var sql = string.Format("INSERT INTO dbo.C026 " + insertColumn);
                        if (db.Database.ExecuteSqlCommand(sql, parameters.Select(x => ((ICloneable)x).Clone()).ToArray()) <= 0)
                        {
                            LogHelper.Error("AddWorkPermitColor===》" + sql);
                            return CommonService.ResponseErrorInfo("00000009");
                        }
                        // Reached only when the insert affected at least one row, and before
                        // Commit.
                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        ts.Commit();
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        ts.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }

        public string GetWorkPermitColorByID(Int32 ID)
        {
            using (var db = new NHDbContext())
            {
                string tableColumns = ConvertModelHelper.GetModeColumns<WorkPermitColorResponseGetData>();

                // ID is an Int32, so the appended text is digits with at most a minus sign. No
                // matching row gives "02100002".
                var dataSource = db.Database.SqlQuery<WorkPermitColorResponseGetData>("SELECT " + tableColumns + " FROM dbo.C026 WHERE ID=" + ID).FirstOrDefault();
                if (dataSource == null)
                {
                    return CommonService.ResponseErrorInfo("02100002");
                }
                return JsonHelper.JsonConvertString(new WorkPermitColorResponseGetModel()
                {
                    data = dataSource
                });
            }
        }

        public string ModifyWorkPermitColor(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                // parameters must contain @ID with a non-null integer value, or this line throws.
                var id = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@ID").Value.ToString());
                if (db.C026.SingleOrDefault(x => x.ID == id) == null)
                {
                    return CommonService.ResponseErrorInfo("02100002");
                }
                // ID<>@ID lets a row keep its own C026001 while blocking a value any other row
                // holds.
                if (db.Database.SqlQuery<int>("SELECT COUNT(0)[obj] FROM dbo.C026(NOLOCK) WHERE C026001=@C026001 AND ID<>@ID", parameters).FirstOrDefault() > 0)
                    return CommonService.ResponseErrorInfo("02100001");

                // updateColumn and where are joined with no separator, so where must start with
                // whitespace. Unlike add, these steps share no transaction.
                int result = db.Database.ExecuteSqlCommand("UPDATE dbo.C026 SET " + updateColumn + where, parameters.Select(x => ((ICloneable)x).Clone()).ToArray());
                if (result <= 0)
                {
                    LogHelper.Error("ModifyWorkPermitColor===》" + result);
                    return CommonService.ResponseErrorInfo("00000010");
                }
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }

        public string DeleteWorkPermitColor(string Ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                if (String.IsNullOrEmpty(Ids))
                {
                    return CommonService.ResponseErrorInfo("00000007");
                }
                List<SqlParameter> idParas = new List<SqlParameter>();
                int idValue;
                // Empty items are dropped, so "3,,7" is two IDs. Any item that is not an integer
                // after trimming rejects the whole request before anything is deleted.
                foreach (string idText in Ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!int.TryParse(idText.Trim(), out idValue))
                    {
                        return CommonService.ResponseErrorInfo("00000007");
                    }
                    // Each ID gets its own parameter: "3,7" gives @ID0=3, @ID1=7 and DELETE FROM
                    // dbo.C026 WHERE ID IN(@ID0,@ID1).
                    idParas.Add(new SqlParameter("@ID" + idParas.Count, idValue));
                }
                // Reached when Ids holds only commas, such as ",,".
                if (idParas.Count == 0)
                {
                    return CommonService.ResponseErrorInfo("00000007");
                }
                string sql = string.Format("DELETE FROM dbo.C026 WHERE ID IN({0})", string.Join(",", idParas.Select(x => x.ParameterName)));
                int result = db.Database.ExecuteSqlCommand(sql, idParas.ToArray());
                // One deleted row is enough, so a list where only some IDs exist still succeeds.
                if (result <= 0)
                {
                    LogHelper.Error("DeleteWorkPermitColor===》" + sql);
                    return CommonService.ResponseErrorInfo("00000013");
                }
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }
    }
}
