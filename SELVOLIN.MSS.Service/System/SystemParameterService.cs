/*
 * Reads and updates the system parameter row kept in table A011, returning JSON strings to the
 * caller. GetSysParameter reads the first row and, if the table is empty, seeds a row of zeros and
 * reads again. SaveSysParameter runs an UPDATE built from caller-supplied SET and WHERE fragments,
 * and writes an edit entry to the operation log only when a row changes.
 */
using System.Linq;
using SELVOLIN.MSS.IService.System;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.System;

using SELVOLIN.MSS.Entity.System;
using System.Data.SqlClient;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Service.System
{
	/// <summary>
	/// 系统参数
	/// </summary>
	public class SystemParameterService : ISystemParameterService
	{
		public string GetSysParameter(string token)
		{
			using (NHDbContext _context = new NHDbContext())
			{
				// The column list is taken from the response model, so the query returns exactly
				// the fields that model maps, and only the first row is used.
				string columns = ConvertModelHelper.GetModeColumns<SystemParameterResponseGetData>();

				string sql = "select " + columns + " from A011";

				var data = _context.Database.SqlQuery<SystemParameterResponseGetData>(sql).FirstOrDefault();

				if (data == null)
				{
					// The seeded row sets every listed parameter column to 0 and stamps the
					// creation time, so later reads find a row; if the re-read still finds
					// nothing, E01030001 is returned.
					string sqlInsert = "INSERT INTO A011(A011001,A011002,A011003,A011004,A011005,A011006,A011015,A011016,A011017,CreateTime,Creator) "+
										"SELECT 0,0,0,0,0,0,0,0,0,GETDATE(),'nhsys'";
					_context.Database.ExecuteSqlCommand(sqlInsert);

					data = _context.Database.SqlQuery<SystemParameterResponseGetData>(sql).FirstOrDefault();

					if (data == null)
					{
						return CommonService.ResponseErrorInfo(BaseErrorCode.E01030001);
					}
                    else
                    {
						SystemParameterResponseTableModel responseModel = new SystemParameterResponseTableModel();

						responseModel.data = data;

						return JsonHelper.JsonConvertString<SystemParameterResponseTableModel>(responseModel);
					}
				}
				else
				{
					SystemParameterResponseTableModel responseModel = new SystemParameterResponseTableModel();

					responseModel.data = data;

					return JsonHelper.JsonConvertString<SystemParameterResponseTableModel>(responseModel);
				}

			}
		}

		public string SaveSysParameter(string updateColumn, string where, SqlParameter[] parameters,string Operator,string OperatorIP,string interfacePath)
		{
			using (NHDbContext _context = new NHDbContext())
			{
				// The fragments are joined with no separator, so a non-empty where must begin with
				// its own whitespace.
				string strSql = @"UPDATE dbo.A011 SET "+ updateColumn + where;

				int intResult = _context.Database.ExecuteSqlCommand(strSql, parameters);

				// Zero affected rows counts as failure: the SQL text is logged and E01030002
				// returned.
				if (intResult <= 0)
				{
					LogHelper.Error("SaveSysParameter===》" + strSql);

					return CommonService.ResponseErrorInfo(BaseErrorCode.E01030002);
				}
				else
				{
					OperationLogService.AddOperationLog(Operator, OperationLogType.Edit, "", "", "", interfacePath, OperatorIP);

					return CommonService.ResponseSuccessInfo(BaseSuccessCode.S00000003);
				}

			}
		}

	}
}
