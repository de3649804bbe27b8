/*
 * Reads and updates company information stored in table A010 and returns JSON strings.
 * GetCompanyInfo returns the first row the query yields, or an error when the table is empty;
 * SaveCompanyInfo runs an update built from caller fragments and parameters and logs the operation
 * only when a row changes.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.IService;
using SELVOLIN.MSS.IService.System;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.System;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Data.SqlClient;

namespace SELVOLIN.MSS.Service.System
{
    public class CompanyInfoService: ICompanyInfoService
    {
        /// <summary>
        /// 获取公司信息
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public string GetCompanyInfo(string token)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<CompanyInfoResponseGetData>();
                // No WHERE or ORDER BY is given, so the row returned is whichever one the server
                // yields first.
                CompanyInfoResponseGetData data = dbContext.Database.SqlQuery<CompanyInfoResponseGetData>("select " + columns + " from A010").FirstOrDefault();
                if (data == null)
                {
                    return CommonService.ResponseErrorInfo("01010001");
                }
                CompanyInfoResponseGetModel responseModel = new CompanyInfoResponseGetModel();
                responseModel.data = data;           
                return JsonHelper.JsonConvertString(responseModel);
            }
        }

        /// <summary>
        /// 保存公司信息
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string SaveCompanyInfo(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                // updateColumn and where are joined directly, so where must be empty or begin with
                // a space and its own WHERE keyword.
                string updateSql = "UPDATE dbo.A010 SET " + updateColumn + where;
                // Zero affected rows logs the full SQL and returns an error without writing an
                // operation log.
                if (dbContext.Database.ExecuteSqlCommand(updateSql, parameters) <= 0)
                {
                    LogHelper.Error("SaveCompanyInfo===》" + "UPDATE dbo.A010 SET " + updateColumn + where);
                    return CommonService.ResponseErrorInfo("01010002");
                }
                // The operation log entry is written only after a successful update.
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }
    }
}
