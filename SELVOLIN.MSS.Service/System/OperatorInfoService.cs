/*
 * Manages the operator records in table A004 and the permissions attached to them. It provides
 * paged listing joined to A002, Excel export, add, fetch by ID, modify, delete and password
 * resets, and it builds and saves two permission trees: menu entries from A001 linked through
 * A005, and departments from C001 linked through A025. Each public method opens its own
 * NHDbContext, runs raw SQL or LINQ, and returns a JSON string from JsonHelper or from
 * CommonService's success and error helpers instead of throwing for expected failures. Successful
 * writes then call OperationLogService.AddOperationLog with the caller's operator, IP and
 * interface path. Tree builders query one level and recurse through private helpers, each of which
 * opens a fresh context per node. The literal account codes "NHSYS" and "admin" in A004001 gate
 * several of the operations.
 */
namespace SELVOLIN.MSS.Service.System
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Web;
    using SELVOLIN.MSS.Model;
    using global::System.Data;
    using global::System.Collections;
    using global::System.IO;
    using SELVOLIN.MSS.Entity;
    using global::System.Data.SqlClient;
    using global::System.Configuration;
    using SELVOLIN.MSS.Common;
    using SELVOLIN.MSS.IService.System;
    using SELVOLIN.MSS.Model.System;
    using SELVOLIN.MSS.Entity.System;
    using SELVOLIN.MSS.Context;
    using SELVOLIN.MSS.Common.Security;

    /// <summary>
    /// 操作员信息服务接口实现类
    /// </summary>
    public class OperatorInfoService : IOperatorInfoService
    {
        /// <summary>
        /// Builds a SELECT over A004 left-joined to A002 with the caller's where text appended.
        /// SQLHelper.sqlQueryString takes that text together with the parameters, returns the rows
        /// and sets totalRecord through the ref argument. The rows and paging figures are then
        /// wrapped into a JSON table model. pageSize must be nonzero because it is used as a
        /// divisor below.
        /// </summary>
        public string GetOperatorInfoTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext context = new NHDbContext())
            {
                int totalRecord = 0;
                // A004012 comes back as A004012 + " -- " + A004015, with a null A004015 replaced
                // by an empty string first. The verbatim string already ends in whitespace after
                // the join, so the where text can start directly with its keyword. The where text
                // is also passed separately to the helper.
                string sqlQuery = @"SELECT 
		                              a.ID,
                                      a.A004001,
                                      a.A004002,
	                                  a.A004005,
	                                  a.A004006,
	                                  b.A002001,
	                                  a.A004008,
                                      a.A004009,
                                      CONCAT(a.A004012,' -- ', ISNULL(a.A004015,'')) as A004012, 
                                      a.A004010,
                                      a.A004011,
                                      a.A004007
                                  FROM dbo.A004(NOLOCK) a
                                  LEFT JOIN dbo.A002(NOLOCK) b ON a.A002ID = b.ID 
                                      " + where;

                // 查询列表信息
                List<OperatorInfoResponseTableData> OperatorInfoData = SQLHelper<OperatorInfoResponseTableData>
                    .sqlQueryString(context, sqlQuery, where, ref totalRecord, parameters).ToList();

                OperatorInfoResponseTableModel responseData = new OperatorInfoResponseTableModel();
                responseData.pageIndex = pageIndex;
                // totalPage is the ceiling of totalRecord / pageSize. For example, 45 records with
                // pageSize 20 give 2 + 1 = 3 pages, 40 records give exactly 2 pages, and 0 records
                // give 0 pages.
                responseData.totalPage = totalRecord / pageSize + (totalRecord % pageSize > 0 ? 1 : 0);
                responseData.totalRecords = totalRecord;
                responseData.data = OperatorInfoData;

                return JsonHelper.JsonConvertString<OperatorInfoResponseTableModel>(responseData);
            }

        }

        public string ExportOperatorInfoTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        { 
            using (NHDbContext context = new NHDbContext())
            {
                // 设置导出字段
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                // An empty key list or heading list ends the export with ERR00000004 before any
                // query is run.
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR00000004);
                }

                string[] fields = fieldKeys.Split(',');
                string[] headers = fieldNames.Split(',');

                // Keys and headings are paired by index. For example, keys "a.ID,b.A002001" with
                // the heading "Id" give counts of 2 and 1, so the method returns ERR00000005.
                if (fields.Count() != headers.Count())
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR00000005);
                }

                string exportFields = "";
                for (int i=0;i< fields.Count();i++)
                {
                    // Each key is split on dots, and every part is trimmed and bracket-quoted; the
                    // heading becomes the bracket-quoted alias. For example, key "a.A004001" with
                    // heading "Name" appends "[a].[A004001] as [Name],". The trailing comma is
                    // removed when the query is assembled.
                    exportFields += string.Join(".", fields[i].Split('.').Select(p => QuoteSqlName(p.Trim()))) + " as " + QuoteSqlName(headers[i]) + ",";
                }   
                // Unlike the listing query, this FROM clause ends right at "b.ID" with no space.
                // The where text must therefore begin with its own whitespace.
                string sqlQuery = @"SELECT " + exportFields.TrimEnd(',')
                + " FROM A004 a LEFT JOIN dbo.A002(NOLOCK) b ON a.A002ID = b.ID" + where;

                // The whole parameters array, including @fieldKeys and @fieldNames, is passed to
                // the query.
                DataTable dt = SQLHelper.sqlQueryString(context.Database, sqlQuery, parameters);
                // A null table or a table with no rows returns ERR00000006, and no file is
                // written.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR00000006);
                }

                // 获取导出数据
                byte[] data = ExcelExportHelper.ExportExcel(dt, "01040001", false, headers);

                // FileMode.Create replaces any existing file at the same path.
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(data, 0, data.Length);
                    fs.Flush();
                    fs.Close();
                }

                // 保存日志
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                // The returned address keeps the path from its first "ExcelExport" onward and
                // turns backslashes into slashes. For example, a path ending in
                // "\ExcelExport\op.xlsx" becomes webApiUrl + "/ExcelExport/op.xlsx". The path must
                // contain "ExcelExport", because IndexOf returns -1 otherwise and Substring(-1)
                // throws.
                return CommonService.ResponseSuccessInfo(webApiUrl + @"/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace(@"\", @"/"));
            }
        }

        /// <summary>
        /// Wraps a SQL Server identifier in square brackets and doubles any closing bracket inside
        /// it. For example, "a]b" becomes "[a]]b]", and null becomes "[]".
        /// </summary>
        private static string QuoteSqlName(string name)
        {
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }
        /// <summary>
        /// 添加操作员信息
        /// </summary>
        public string AddOperatorInfo(string insertColumn, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // The @A004001 entry must be present in parameters. A004001 is kept unique here:
                // if any existing row has the same value, the method returns ERR01040002 and
                // inserts nothing.
                string A004001 = parameters.FirstOrDefault(x => x.ParameterName == "@A004001").Value.ToString();
                if (context.A004.Count(x=>x.A004001== A004001) > 0)
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040002);
                }
                string encryptPassword = SHAHelper.EncryptPassword("123456");
                // Adds A004003 right after A004002 and fills it with the hash of a fixed literal
                // password. Trace with "(A004001,A004002,A004005)
                // values(@A004001,@A004002,@A004005)": the first Replace also hits the "A004002,"
                // inside "@A004002,", which gives "values(@A004001,@A004002,A004003,@A004005)".
                // The second Replace gives "@A004002,@A004003,A004003,". The third Replace turns
                // that into "@A004002,'hash',". A004002 must not be the last column, since every
                // pattern needs its trailing comma.
                insertColumn = insertColumn.Replace("A004002,", "A004002,A004003,").Replace("@A004002,", "@A004002,@A004003,").Replace("@A004003,A004003,", "'" + encryptPassword + "',");
                
                    // Each SqlParameter is cloned so the insert command gets its own instances. A
                    // SqlParameter can belong to only one SqlParameterCollection at a time.
                    int contextCount = context.Database.ExecuteSqlCommand("INSERT INTO dbo.A004 " + insertColumn, parameters.Select(x => ((ICloneable)x).Clone()).ToArray());
                // A positive row count logs the operation and returns success code ERR00000003.
                // Zero rows returns ERR00000009.
                if (contextCount > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo(ErrorCode.ERR00000003);
                }
                return CommonService.ResponseErrorInfo(ErrorCode.ERR00000009);
            }
        }
        /// <summary>
        /// 根据操作员ID获取操作员信息
        /// </summary>
        public string GetOperatorInfoById(int CodeID)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // The column list is derived from OperatorInfoResponseByIdData, so the SELECT
                // matches that type's properties. CodeID is an int, so only digits are
                // concatenated into the query. If no row matches, data is null in the JSON.
                string modelcolumns = ConvertModelHelper.GetModeColumns<OperatorInfoResponseByIdData>();
                OperatorInfoResponseByIdData OperatorInfoData = context.Database.SqlQuery<OperatorInfoResponseByIdData>("select " + modelcolumns + " from A004 Where ID=" + CodeID + "").FirstOrDefault();

                OperatorInfoResponseByIdModel responseData = new OperatorInfoResponseByIdModel();
                responseData.data = OperatorInfoData;

                return JsonHelper.JsonConvertString<OperatorInfoResponseByIdModel>(responseData);
            }
        }
        /// <summary>
        /// 修改操作员信息
        /// </summary>
        public string ModifyOperatorInfo(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // The @id entry must be present and its value must parse as an int. An unknown ID
                // returns ERR01040003.
                int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@id").Value.ToString());
                var oldModel=context.A004.Where(i => i.ID == ID).FirstOrDefault();
                if (oldModel == null)
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040003);
                }
                var userCode = parameters.FirstOrDefault(x => x.ParameterName == "@A004001").Value.ToString();
                // The stored A004001 cannot be changed through this method. If the submitted
                // @A004001 differs from the stored value, the method returns ERR01040004 before
                // any update is run.
                if (oldModel.A004001 != userCode)
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040004);
                }
                // updateColumn and where are caller-built fragments joined with no separator.
                // Between them they must supply the spacing and the WHERE keyword.
                string queryStr = "UPDATE dbo.A004 SET "
                   + updateColumn + where;

                int contextCount = context.Database.ExecuteSqlCommand(queryStr, parameters);
                if (contextCount > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo(ErrorCode.ERR00000003);
                }

                // When the update touches no rows, the full query text is logged and ERR00000010
                // is returned.
                LogHelper.Error("ModifyBuildingFloor===》" + queryStr, null);
                return CommonService.ResponseErrorInfo(ErrorCode.ERR00000010);
            }
        }

        /// <summary>
        /// 删除操作员信息
        /// </summary>
        public string DeleteOperatorInfo(string ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                if (string.IsNullOrEmpty(ids))
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR00000007);
                }
                // ids must be a comma-separated list of integers. int.Parse accepts surrounding
                // spaces, as in "3, 4", but an empty element such as "3,,4" throws FormatException
                // before any SQL runs.
                int[] arr = Array.ConvertAll(ids.Split(','), int.Parse);
                // Refuses the whole request with ERR01040005 if the list contains the ID of the
                // A004 row whose A004001 is "NHSYS" or "admin". Both rows must exist, because .ID
                // is read directly from FirstOrDefault.
                if (Array.IndexOf(arr, context.A004.Where(i => i.A004001 == "NHSYS").FirstOrDefault().ID) >= 0
                    || Array.IndexOf(arr, context.A004.Where(i => i.A004001 == "admin").FirstOrDefault().ID) >= 0)
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040005);
                }
                // The original ids text, not the parsed array, is placed inside IN(...). Each
                // element has already passed int.Parse.
                string queryStr = string.Format("DELETE FROM dbo.A004 WHERE ID IN({0})", ids);
                int contextCount = context.Database.ExecuteSqlCommand(queryStr);
                if (contextCount > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo(ErrorCode.ERR00000003);
                }

                // When no rows are deleted, the method logs the statement and returns ERR00000013.
                LogHelper.Error("DeleteOperatorInfo===》" + queryStr, null);
                return CommonService.ResponseErrorInfo(ErrorCode.ERR00000013);
            }
        }
        /// <summary>
        /// 设置操作员密码
        /// </summary>
        public string SetOperatorInfoPassword(string ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                if (string.IsNullOrEmpty(ids))
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040006);
                }
                // Normalises ids by parsing and rejoining each element, so " 5,6" becomes "5,6".
                // Non-integer text throws at this point, before any SQL runs.
                ids = string.Join(",", Array.ConvertAll(ids.Split(','), int.Parse));
                // Counts the "NHSYS" row among the targets. If it is included, the method returns
                // ERR01040007 and no row is reset. Only "NHSYS" is checked here.
                var adminCount= context.Database.SqlQuery<int>("select count(*) from A004 where A004001='NHSYS' and ID in(" + ids + ")").FirstOrDefault();
                if (adminCount > 0)
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040007);
                }
                // Every listed row gets A004003 set to the hash of the same fixed literal used by
                // AddOperatorInfo, with Updater taken from @Operator and UpdateTime from the
                // database server's clock.
                string encryptPassword = SHAHelper.EncryptPassword("123456");
                int result = 0;
                string queryStr = string.Format("UPDATE dbo.A004 SET A004003 = '" + encryptPassword + "',Updater=@Operator,UpdateTime=GETDATE() WHERE ID IN({0})", ids);
                result = context.Database.ExecuteSqlCommand(queryStr, new SqlParameter("@Operator", Operator ?? ""));

                if (result > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo(ErrorCode.ERR00000003);
                }

                // When no rows match, the method logs the result count (zero) and returns
                // ERR00000010.
                LogHelper.Error("SetPersonnelMonthFileLock===》" + result, null);
                return CommonService.ResponseErrorInfo(ErrorCode.ERR00000010);
            }
        }
        /// <summary>
        /// 设置登录用户密码
        /// </summary>
        public string SetLoginUserPassword(LoginUserPasswordRequestTableData loginUser, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {

                // The user is found by A004001 from the request, not by ID. A missing row, or a
                // row with an empty A004001, is rejected with a plain-text message.
                var userModel = context.A004.Where(x => x.A004001 == loginUser.A004001).FirstOrDefault();
                if (userModel == null || string.IsNullOrEmpty(userModel.A004001))
                {
                    return CommonService.ResponseErrorInfo("用户不存在");
                }

                // A null or empty old password is compared as "". SHAHelper.CheckPasswordMatch
                // checks it against the stored hash in A004003, and the new password is hashed
                // only after this check passes.
                if (!SHAHelper.CheckPasswordMatch(string.IsNullOrEmpty(loginUser.oldPdw) ? "" : loginUser.oldPdw, userModel.A004003))
                {
                    return CommonService.ResponseErrorInfo("原密码错误");
                }
                string encryptPassword = SHAHelper.EncryptPassword(loginUser.newPdw);
                int result = 0;
                // The hash and the integer ID are formatted straight into the statement, and only
                // the operator name is passed as a parameter.
                string queryStr = string.Format("UPDATE dbo.A004 SET A004003='{0}',Updater=@Operator,UpdateTime=GETDATE() WHERE ID = {1}", encryptPassword, userModel.ID);
                result = context.Database.ExecuteSqlCommand(queryStr, new SqlParameter("@Operator", Operator ?? ""));

                if (result > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo(ErrorCode.ERR00000003);
                }

                LogHelper.Error("SetLoginUserPassword===》" + result, null);
                return CommonService.ResponseErrorInfo("修改密码失败");
            }
        }

        /// <summary>
        /// Refreshes an existing cache entry but never creates one. If the key "LoginUser:" +
        /// upper-cased A004001 is absent, the method returns false without writing. If the key is
        /// present, it is overwritten with the current A004 row serialised by JsonHelper.ToJson,
        /// and the method returns false only when StringSet fails.
        /// </summary>
        public bool updateLoginUserRedis(LoginUserPasswordRequestTableData loginUser)
        {
            RedisHelper redisHelper = new RedisHelper(1);
            if (redisHelper.KeyExists("LoginUser:" + loginUser.A004001.ToUpper()))
            {
                string loginUserJson;
                using (NHDbContext context = new NHDbContext())
                {
                    loginUserJson = JsonHelper.ToJson(context.A004.Where(x => x.A004001 == loginUser.A004001).FirstOrDefault());
                }
                if (!redisHelper.StringSet("LoginUser:" + loginUser.A004001.ToUpper(), loginUserJson))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取操作员菜单功能权限树
        /// </summary>
        /// <param name="A004ID">操作员Id</param>
        /// <param name="A001002">1操作员权限2微信权限</param>
        public string GetOperatorInfoMenuFunctionTree(int A004ID, string Operator,int A001002 = 0)
        {
            // Operator is the caller's A004001, and A004ID is the operator whose menu tree is
            // shown. Either one being unknown returns its own error code (ERR01040008 for the
            // caller, ERR01040009 for the target).
            using (NHDbContext context = new NHDbContext())
            {

                var userModel = context.A004.Where(i => i.A004001 == Operator).FirstOrDefault();
                if (userModel == null)
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040008);
                }
                var rModel = context.A004.Where(i => i.ID == A004ID).FirstOrDefault();
                if (rModel == null)
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040009);
                }

                List<OperatorInfoMenuTreeResponseData> responseData = new List<OperatorInfoMenuTreeResponseData>();
                string modelcolumns = ConvertModelHelper.GetModeColumns<OperatorInfoMenuTreeResponseItem>();
                string queryStr = "";

                // For "NHSYS" or "admin" callers, the target must have a nonzero A004013,
                // otherwise the method returns ERR01040010. The top level is then every A001 row
                // whose A001002 equals the argument, and IsCheck counts the target's A005 links to
                // each row.
                if (Operator == "NHSYS" || Operator == "admin")
                {
                    if (rModel.A004013 == 0)
                    {
                        return CommonService.ResponseErrorInfo(ErrorCode.ERR01040010);
                    }
                    queryStr = "select " + modelcolumns + ",(select count(*)  from A005 where A004ID=" + A004ID + " and A001ID=A001.ID) as IsCheck from A001 Where A001002=" + A001002 + " order by A001009";
                }
                else if (userModel.A004013 == 1)
                {
                    // Replace changes every occurrence of "ID" in the column list, for example
                    // "ID,A001001" becomes "A001.ID as ID,A001001". This qualifies the ID column,
                    // which would otherwise be ambiguous after the join with A005, and any other
                    // column name containing "ID" is rewritten as well.
                    modelcolumns = modelcolumns.Replace("ID", "A001.ID as ID");
                    queryStr = "select " + modelcolumns + ",(select count(*)  from A005 where A004ID=" + A004ID + " and A001ID=A001.ID) as IsCheck  from A005 left join A001 on A005.A001ID=A001.ID Where A005001=1 and A004ID=" + userModel.ID + " and A001002=" + A001002 + "  order by A001009";
                }
                else
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040011);
                }

                // Rows map into OperatorInfoMenuTreeResponseItem2, while the column list comes
                // from OperatorInfoMenuTreeResponseItem plus the extra IsCheck column.
                var data = context.Database.SqlQuery<OperatorInfoMenuTreeResponseItem2>(queryStr).ToList();
                foreach (var item in data)
                {
                    OperatorInfoMenuTreeResponseData temp = new OperatorInfoMenuTreeResponseData();

                    temp.ID = item.ID;
                    temp.label = item.A001001;
                    temp.A001001_EN = item.A001001_EN;
                    temp.A001001_ZH_TW = item.A001001_ZH_TW;
                    temp.A001008 = item.A001008;
                    temp.A001002 = item.A001002;
                    temp.A001006 = item.A001006;
                    temp.IsCheck = item.IsCheck;
                    //递归遍历子数据
                    temp.children = MenuChildTreeData(A004ID, temp.A001008, Operator, userModel.ID, userModel.A004013);

                    responseData.Add(temp);
                }

                OperatorInfoMenuTreeResponseModel result = new OperatorInfoMenuTreeResponseModel();
                result.data = responseData;
                return JsonHelper.JsonConvertString<OperatorInfoMenuTreeResponseModel>(result);
            }
        }
        /// <summary>
        /// Loads one level of child menus and recurses into each child, opening a new context and
        /// running one query per node. A tree of n nodes costs n + 1 queries in total. Recursion
        /// ends only at nodes with no child rows, so the A001008 and A001002 values must form a
        /// tree.
        /// </summary>
        private List<OperatorInfoMenuTreeResponseData> MenuChildTreeData(int A004ID, int A001008, string Operator, int opID, int opA004013)
        {
            using (NHDbContext context = new NHDbContext())
            {
                List<OperatorInfoMenuTreeResponseData> responseData = new List<OperatorInfoMenuTreeResponseData>();
                string modelcolumns = ConvertModelHelper.GetModeColumns<OperatorInfoMenuTreeResponseItem>();
                string queryStr = "";

                // The A004013 check on the target is done only at the top level, not here.
                if (Operator == "NHSYS" || Operator == "admin")
                {
                    queryStr = "select " + modelcolumns + ",(select count(*)  from A005 where A004ID=" + A004ID + " and A001ID=A001.ID) as IsCheck from A001 Where A001002=" + A001008 + "  order by A001009";
                }
                else if (opA004013 == 1)
                {
                    modelcolumns = modelcolumns.Replace("ID", "A001.ID as ID");
                    queryStr = "select " + modelcolumns + ",(select count(*)  from A005 where A004ID=" + A004ID + " and A001ID=A001.ID) as IsCheck  from A005 left join A001 on A005.A001ID=A001.ID Where A005001=1 and A004ID=" + opID + " and A001002=" + A001008 + "  order by A001009";
                }
                var data = context.Database.SqlQuery<OperatorInfoMenuTreeResponseItem2>(queryStr).ToList();
                foreach (var item in data)
                {
                    OperatorInfoMenuTreeResponseData temp = new OperatorInfoMenuTreeResponseData();

                    temp.ID = item.ID;
                    temp.label = item.A001001;
                    temp.A001001_EN = item.A001001_EN;
                    temp.A001001_ZH_TW = item.A001001_ZH_TW;
                    temp.A001008 = item.A001008;
                    temp.A001002 = item.A001002;
                    temp.A001006 = item.A001006;
                    temp.IsCheck = item.IsCheck;

                    //递归遍历子数据
                    temp.children = MenuChildTreeData(A004ID, temp.A001008, Operator, opID, opA004013);

                    responseData.Add(temp);
                }
                return responseData;
            }
        }
        /// <summary>
        /// 保存操作员菜单功能权限树
        /// </summary>
        public string SaveOperatorInfoMenuPermissions(string ids, int A004ID, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // An A004ID of 0 is rejected with ERR01040012.
                if (A004ID == 0)
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040012);
                }
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        string[] authorityArr = ids.Split(',');

                        // Replaces the target's menu links as a whole. All of its A005 rows are
                        // deleted first, and the listed IDs are inserted in the same transaction.
                        string queryStr = string.Format("DELETE FROM dbo.A005 WHERE A004ID IN({0})", A004ID);
                        context.Database.ExecuteSqlCommand(queryStr);

                        if (!string.IsNullOrEmpty(ids))
                        {
                            // One row is inserted per listed ID that exists in A001, and IDs with
                            // no A001 row are skipped by the SELECT. New rows get A005001 = 0,
                            // which SaveOperatorInfoAllotMenuPermissions later sets to 1.
                            string insertStr = "insert into dbo.A005(A004ID, A001ID, A005001, Creator, CreateTime)" +
                                                "Select " + A004ID + ", ID, 0, @Operator, getdate() from A001 where id in(" + string.Join(",", Array.ConvertAll(authorityArr, int.Parse)) + ")";
                            context.Database.ExecuteSqlCommand(insertStr, new SqlParameter("@Operator", Operator ?? ""));

                        }

                        // Commit happens only after both statements succeed. A null ids value, a
                        // parse failure or a SQL error throws into the catch, which rolls back the
                        // delete and returns ERR01040013.
                        transaction.Commit();

                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        return CommonService.ResponseSuccessInfo(ErrorCode.ERR00000003);
                    }
                    catch (Exception e)
                    {
                        transaction.Rollback();

                        LogHelper.Error("SaveOperatorInfoMenuPermissions===》" + e.Message, null);
                        return CommonService.ResponseErrorInfo(ErrorCode.ERR01040013);
                    }
                }
            }
        }
        /// <summary>
        /// 获取操作员审核部门树
        /// </summary>
        /// <param name="C001001">0一级树1二级树</param>
        public string GetOperatorInfoDepartInfoTree(int A004ID, string C001001 = "0")
        {
            // The top level is every C001 row whose C001004 equals C001001, "0" by default.
            // IsCheck counts the target's A025 links to each department. The caller is not checked
            // here.
            using (NHDbContext context = new NHDbContext())
            {
                List<OperatorInfoDepartInfoTreeResponseData> responseData = new List<OperatorInfoDepartInfoTreeResponseData>();
                string modelcolumns = ConvertModelHelper.GetModeColumns<OperatorInfoDepartInfoTreeResponseItem>();
                var data = context.Database.SqlQuery<OperatorInfoDepartInfoTreeResponseItem2>("select " + modelcolumns + ",(select count(*)  from A025 where A004ID=" + A004ID + " and C001ID=C001.ID) as IsCheck from C001 Where C001004=@C001004 order by C001003", new SqlParameter("@C001004", C001001 ?? "")).ToList();
                foreach (var item in data)
                {
                    OperatorInfoDepartInfoTreeResponseData temp = new OperatorInfoDepartInfoTreeResponseData();
                    temp.ID = item.ID;
                    temp.C001001 = item.C001001;
                    temp.label = item.C001002;
                    temp.C001003 = item.C001003;
                    temp.C001009 = item.C001009;
                    temp.C001004 = item.C001004;
                    temp.IsCheck = item.IsCheck;
                    //递归遍历子数据
                    temp.children = DepartChildTreeData(A004ID, temp.C001001);
                    responseData.Add(temp);
                }
                OperatorInfoDepartInfoTreeResponseModel result = new OperatorInfoDepartInfoTreeResponseModel();
                result.data = responseData;
                return JsonHelper.JsonConvertString<OperatorInfoDepartInfoTreeResponseModel>(result);
            }
        }
        /// <summary>
        /// Runs the same query as the top level with the parent's C001001 as the parameter, then
        /// recurses per row with one context and one query per node. The C001001 and C001004 values
        /// must form a tree for the recursion to end.
        /// </summary>
        private List<OperatorInfoDepartInfoTreeResponseData> DepartChildTreeData(int A004ID, string C001001)
        {
            using (NHDbContext context = new NHDbContext())
            {
                List<OperatorInfoDepartInfoTreeResponseData> responseData = new List<OperatorInfoDepartInfoTreeResponseData>();
                string modelcolumns = ConvertModelHelper.GetModeColumns<OperatorInfoDepartInfoTreeResponseItem>();
                string queryStr = "select " + modelcolumns + ",(select count(*)  from A025 where A004ID=" + A004ID + " and C001ID=C001.ID) as IsCheck from C001 Where C001004=@C001004 order by C001003 ";

                var data = context.Database.SqlQuery<OperatorInfoDepartInfoTreeResponseItem2>(queryStr, new SqlParameter("@C001004", C001001 ?? "")).ToList();

                foreach (var item in data)
                {
                    OperatorInfoDepartInfoTreeResponseData temp = new OperatorInfoDepartInfoTreeResponseData();
                    temp.ID = item.ID;
                    temp.C001001 = item.C001001;
                    temp.label = item.C001002;
                    temp.C001003 = item.C001003;
                    temp.C001009 = item.C001009;
                    temp.C001004 = item.C001004;
                    temp.IsCheck = item.IsCheck;

                    //递归遍历子数据
                    temp.children = DepartChildTreeData(A004ID, temp.C001001);

                    responseData.Add(temp);
                }

                return responseData;
            }
        }
        /// <summary>
        /// 保存操作员审核部门
        /// </summary>
        public string SaveOperatorInfoAuditDepart(string ids, int A004ID, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                if (A004ID == 0)
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040012);
                }
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        string[] authorityArr = ids.Split(',');

                        // Replaces the target's department links in A025 the same way menu links
                        // are replaced. All existing rows are deleted, and the rows matching the
                        // listed C001 IDs are inserted inside one transaction.
                        string queryStr = string.Format("DELETE FROM dbo.A025 WHERE A004ID IN({0})", A004ID);
                        context.Database.ExecuteSqlCommand(queryStr);
                        if (!string.IsNullOrEmpty(ids))
                        {
                            string insertStr = "insert into dbo.A025(A004ID, C001ID, Creator, CreateTime) " +
                                                "select " + A004ID + ", ID, @Operator, getdate() from C001 where ID in(" + string.Join(",", Array.ConvertAll(authorityArr, int.Parse)) + ")";
                            context.Database.ExecuteSqlCommand(insertStr, new SqlParameter("@Operator", Operator ?? ""));
                        }
                        // Any exception before this commit rolls back both statements and returns
                        // ERR01040014.
                        transaction.Commit();

                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        return CommonService.ResponseSuccessInfo(ErrorCode.ERR00000003);
                    }
                    catch (Exception e)
                    {
                        transaction.Rollback();

                        LogHelper.Error("SaveOperatorInfoAuditDepart===》" + e.Message, null);
                        return CommonService.ResponseErrorInfo(ErrorCode.ERR01040014);
                    }
                }
            }
        }
        /// <summary>
        /// 获取操作员菜单功能权限树(授权用)
        /// </summary>
        /// <param name="A004ID">操作员ID</param>
        /// <param name="A001002">1操作员权限2微信权限</param>
        public string GetOperatorInfoAllotMenuFunctionTree(int A004ID, string Operator, int A001002 = 0)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // Only "NHSYS" or "admin" callers may read this tree; all others get ERR01040015.
                if (Operator != "NHSYS" && Operator != "admin")
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040015);
                }
                List<OperatorInfoAllotMenuFunctionTreeResponseData> responseData = new List<OperatorInfoAllotMenuFunctionTreeResponseData>();
                string modelcolumns = ConvertModelHelper.GetModeColumns<OperatorInfoAllotMenuFunctionTreeResponseItem>();
                modelcolumns = modelcolumns.Replace("ID", "A001.ID as ID");
                // The tree starts from the target's A005 rows, so only menus already linked to it
                // appear. IsCheck takes the A005001 flag instead of a count.
                string queryStr = "select " + modelcolumns + " from A005 left join A001 on A005.A001ID=A001.ID Where A004ID=" + A004ID + " and A001002=" + A001002 + "  order by A001009";

                var data = context.Database.SqlQuery<OperatorInfoAllotMenuFunctionTreeResponseItem>(queryStr).ToList();
                foreach (var item in data)
                {
                    OperatorInfoAllotMenuFunctionTreeResponseData temp = new OperatorInfoAllotMenuFunctionTreeResponseData();

                    temp.ID = item.ID;
                    temp.label = item.A001001;
                    temp.A001001_EN = item.A001001_EN;
                    temp.A001001_ZH_TW = item.A001001_ZH_TW;
                    temp.A001008 = item.A001008;
                    temp.A001002 = item.A001002;
                    temp.A001006 = item.A001006;
                    temp.IsCheck = item.A005001;
                    //递归遍历子数据
                    temp.children = AllotMenuChildTreeData(A004ID, temp.A001008);

                    responseData.Add(temp);
                }

                OperatorInfoAllotMenuFunctionTreeResponseModel result = new OperatorInfoAllotMenuFunctionTreeResponseModel();
                result.data = responseData;
                return JsonHelper.JsonConvertString<OperatorInfoAllotMenuFunctionTreeResponseModel>(result);
            }
        }
        /// <summary>
        /// Walks the target's linked menus one level at a time. A parent's A001008 is matched
        /// against a child's A001002, with one context and one query per node.
        /// </summary>
        private List<OperatorInfoAllotMenuFunctionTreeResponseData> AllotMenuChildTreeData(int A004ID, int A001008)
        {
            using (NHDbContext context = new NHDbContext())
            {
                List<OperatorInfoAllotMenuFunctionTreeResponseData> responseData = new List<OperatorInfoAllotMenuFunctionTreeResponseData>();
                string modelcolumns = ConvertModelHelper.GetModeColumns<OperatorInfoAllotMenuFunctionTreeResponseItem>();
                modelcolumns = modelcolumns.Replace("ID", "A001.ID as ID");
                string queryStr = "select " + modelcolumns + " from A005 left join A001 on A005.A001ID=A001.ID Where A004ID=" + A004ID + " and A001002=" + A001008 + "  order by A001009";

                var data = context.Database.SqlQuery<OperatorInfoAllotMenuFunctionTreeResponseItem>(queryStr).ToList();

                foreach (var item in data)
                {
                    OperatorInfoAllotMenuFunctionTreeResponseData temp = new OperatorInfoAllotMenuFunctionTreeResponseData();

                    temp.ID = item.ID;
                    temp.label = item.A001001;
                    temp.A001001_EN = item.A001001_EN;
                    temp.A001001_ZH_TW = item.A001001_ZH_TW;
                    temp.A001008 = item.A001008;
                    temp.A001002 = item.A001002;
                    temp.A001006 = item.A001006;
                    temp.IsCheck = item.A005001;
                    //递归遍历子数据
                    temp.children = AllotMenuChildTreeData(A004ID, temp.A001008);

                    responseData.Add(temp);
                }
                return responseData;
            }
        }

        /// <summary>
        /// 保存操作员菜单功能权限树(授权用)
        /// </summary>
        /// <param name="A004ID">操作员Id</param>
        public string SaveOperatorInfoAllotMenuPermissions(string ids, int A004ID, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                if (A004ID == 0)
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040012);
                }
                // Besides the A004ID check, the caller must be "NHSYS" or "admin", otherwise the
                // method returns ERR01040015.
                if (Operator != "NHSYS" && Operator != "admin")
                {
                    return CommonService.ResponseErrorInfo(ErrorCode.ERR01040015);
                }
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {

                        // Sets A005001 to 0 on all of the target's A005 rows, and the next
                        // statement sets it to 1 for the listed A001 IDs. Rows are neither added
                        // nor removed, so listed IDs with no existing A005 row are ignored.
                        // DateTime.Now is formatted with the current culture before SQL Server
                        // parses it.
                        string updateStr = string.Format("UPDATE dbo.A005 SET A005001=0,Updater='{0}',UpdateTime='{1}' where A004ID='{2}'"
                            , Operator, DateTime.Now, A004ID);
                        context.Database.ExecuteSqlCommand(updateStr);

                        if (!string.IsNullOrEmpty(ids))
                        {
                            string updateStr1 = string.Format("UPDATE dbo.A005 SET A005001=1,Updater='{0}',UpdateTime='{1}' where A004ID='{2}' and A001ID in({3})"
                           , Operator, DateTime.Now, A004ID, string.Join(",", Array.ConvertAll(ids.Split(','), int.Parse)));
                            context.Database.ExecuteSqlCommand(updateStr1);
                        }

                        // Any exception before this commit rolls back both updates and returns
                        // ERR01040016.
                        transaction.Commit();

                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        return CommonService.ResponseSuccessInfo(ErrorCode.ERR00000003);
                    }
                    catch (Exception e)
                    {
                        transaction.Rollback();

                        LogHelper.Error("SaveOperatorInfoAllotMenuPermissions===》" + e.Message, null);
                        return CommonService.ResponseErrorInfo(ErrorCode.ERR01040016);
                    }
                }
            }
        }


    }
}
