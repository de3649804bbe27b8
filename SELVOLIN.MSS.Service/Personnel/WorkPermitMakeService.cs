/*
 * Returns a paged-style JSON list of C002 rows joined to their C003 and C001 rows, filtered by
 * caller-supplied where text and parameters. The total count is set by SQLHelper and turned into a
 * page count.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.IService.Personnel;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Personnel;
using System.Data.SqlClient;
using System.Linq;

namespace SELVOLIN.MSS.Service.Personnel
{
    /// <summary>
    /// 工作票制作人业务实体类
    /// </summary>
    public class WorkPermitMakeService : IWorkPermitMakeService
    {
        #region 工作票制作人列表信息
        /// <summary>
        /// 工作票制作人列表信息
        /// </summary>
        /// <param name="where">查询条件</param>
        /// <param name="parameters">SqlParameters</param>
        /// <param name="pageIndex">分页号</param>
        /// <param name="pageSize">分页条数</param>
        /// <returns></returns>
        public string GetWorkPermitMakeTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext context = new NHDbContext())
            {
                int totalRecords = 0;
                // The LEFT JOINs keep C002 rows that lack C003 or C001 matches, and a C002 row
                // with several C003 rows appears once per C003 row. The where text is appended
                // right after "c.ID", so it must start with whitespace.
                string sql = @"SELECT 
		                              a.ID,
                                      a.C002001,
	                                  a.C002002,
                                      a.C002027,    
	                                  b.C003004,
	                                  b.C003012,
                                      c.C001001,
                                      c.C001002
                                  FROM dbo.C002(NOLOCK) a
                                  LEFT JOIN dbo.C003(NOLOCK) b ON b.C002ID = a.ID 
                                  LEFT JOIN dbo.C001(NOLOCK) c ON a.C001ID = c.ID" + where;

                // totalRecords is passed by ref and set by the helper; the caller's parameters are
                // passed unchanged.
                var data = SQLHelper<WorkPermitMakeResponseTableData>.sqlQueryString(context, sql, where, ref totalRecords, parameters, false, "", "", false).ToList();
                WorkPermitMakeResponseTableModel responseModel = new WorkPermitMakeResponseTableModel();
                responseModel.pageIndex = pageIndex;
                // Ceiling division, for example 21 records with pageSize 20 gives 2 pages; a
                // pageSize of 0 throws.
                responseModel.totalPage = totalRecords / pageSize + (totalRecords % pageSize > 0 ? 1 : 0);
                responseModel.totalRecords = totalRecords;
                responseModel.data = data;
                return JsonHelper.JsonConvertString(responseModel);
            }
        }
        #endregion
    }
}
