/*
 * Reads and writes rows of dbo.C001 as a tree, in which a row's C001004 holds the C001001 of the
 * row above it, and returns every result as a JSON string from JsonHelper or CommonService. Read
 * methods take their SELECT column list from a response model through ConvertModelHelper and map
 * the rows with SqlQuery. The tree is built by ChildTreeData calling itself once per row. Add and
 * modify take SQL fragments and SqlParameter arrays built by the caller, reject a duplicate
 * C001001, run inside a DbContextTransaction and write an operation log on success. Delete, Excel
 * export and four subtree statistics queries complete the set.
 */
using System.Linq;
using System.Data.SqlClient;
using System.Collections.Generic;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Model.Personnel;
using SELVOLIN.MSS.IService.Personnel;
using SELVOLIN.MSS.Service.System;
using System;
using System.Data;
using System.IO;
using System.Data.Entity;

namespace SELVOLIN.MSS.Service.Personnel
{
    /// <summary>
    /// 部门信息业务层
    /// </summary>
    public class DepartInfoService : IDepartInfoService
    {
        /// <summary>
        /// 获取部门信息
        /// </summary>
        /// <param name="C001004">父级Code</param>
        /// <returns>JSON</returns>
        public string GetDepartInfo(string C001004)
        {
            // Each method opens and disposes its own NHDbContext, so no database state is shared
            // between calls.
            using (NHDbContext db = new NHDbContext())
            {

                // The column list comes from DepartInfoResponseData, so the names of the returned
                // columns match that model's properties, which SqlQuery uses to fill each object.
                string modelColumns = ConvertModelHelper.GetModeColumns<DepartInfoResponseData>();
                string sql = "SELECT " + modelColumns + " FROM dbo.C001(NOLOCK) WHERE C001004=@C001004";

                // Only rows whose C001004 equals the argument are returned, which is one level and
                // not the whole subtree. No match gives an empty data list rather than an error.
                var list = db.Database.SqlQuery<DepartInfoResponseData>(sql, new SqlParameter("@C001004", C001004)).ToList();
                return JsonHelper.JsonConvertString(new DepartInfoResponseModel
                {
                    data = list
                });
            }

        }

        /// <summary>
        /// 获取部门信息树
        /// </summary>
        /// <param name="C001004"></param>
        /// <param name="showCode">是否备注Code</param>
        /// <returns></returns>
        public string GetDepartInfoTree(string C001004 = "0", bool showCode = false)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // Holds only the top-level rows. Deeper rows hang off each entry's children list.
                var list = new List<DepartInfoTreeResponseData>();
                string modelColumns = ConvertModelHelper.GetModeColumns<DepartInfoTreeResponseItem>();
                string sql = "SELECT " + modelColumns + " FROM dbo.C001(NOLOCK) WHERE C001004=@C001004";

                // The default "0" selects rows whose C001004 is "0" as the roots of the returned
                // tree.
                var data = db.Database.SqlQuery<DepartInfoTreeResponseItem>(sql, new SqlParameter("@C001004", C001004)).ToList();
                foreach (var item in data)
                {
                    DepartInfoTreeResponseData treeData = new DepartInfoTreeResponseData();
                    treeData.ID = item.ID;
                    treeData.C001001 = item.C001001;
                    treeData.C001002 = item.C001002;
                    treeData.C001007 = item.C001007;
                    treeData.C001004 = item.C001004;
                    treeData.C001003 = item.C001003;
                    treeData.C001009 = item.C001009;
                    // The whole subtree is built depth-first, with one query per node. Example: 3
                    // roots with 4 descendants in total run 1 + 7 = 8 queries. The recursion stops
                    // only at rows with no children, so the C001004 links must not form a cycle.
                    treeData.children = ChildTreeData(treeData.C001001, showCode);
                    list.Add(treeData);
                }
                return JsonHelper.JsonConvertString(new DepartInfoTreeResponseModel
                {
                    data = list
                });
            }
        }

        /// <summary>
        /// 获取子递归数据
        /// </summary>
        /// <param name="C001001"></param>
        /// <param name="showCode"></param>
        /// <returns></returns>
        private List<DepartInfoTreeResponseData> ChildTreeData(string C001001,bool showCode)
        {
            // This context stays open while the recursive calls below run, so a branch d levels
            // deep holds d + 1 contexts open at once, counting the caller's.
            using (NHDbContext db = new NHDbContext())
            {
                var list = new List<DepartInfoTreeResponseData>();
                string modelColumns = ConvertModelHelper.GetModeColumns<DepartInfoTreeResponseItem>();
                // The parameter is named @C001001 but is compared with column C001004. Example: a
                // row whose C001001 is "A01" gets as children the rows whose C001004 is "A01".
                string sql = "SELECT " + modelColumns + " FROM dbo.C001(NOLOCK) WHERE C001004=@C001001";

                var data = db.Database.SqlQuery<DepartInfoTreeResponseItem>(sql, new SqlParameter("@C001001", C001001)).ToList();
                foreach (var item in data)
                {
                    DepartInfoTreeResponseData treeData = new DepartInfoTreeResponseData();
                    treeData.ID = item.ID;
                    treeData.C001001 = item.C001001;
                    treeData.C001002 = item.C001002;
                    treeData.C001007 = item.C001007;
                    treeData.C001004 = item.C001004;
                    treeData.C001003 = item.C001003;
                    treeData.C001009 = item.C001009;
                    treeData.children = ChildTreeData(treeData.C001001, showCode);
                    list.Add(treeData);
                }
                // A leaf gets an empty list, not null, so every node in the tree has a children
                // collection.
                return list;
            }
        }

        /// <summary>
        /// 新增部门
        /// </summary>
        /// <param name="insertColumn">新增字段</param>
        /// <param name="where">新增条件</param>
        /// <param name="parameters">新增条件参数</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口路径</param>
        /// <returns>JSON</returns>
        public string AddDepartInfo(string insertColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // The duplicate check, the insert and the log call all run before Commit. Any
                // return without Commit leaves the transaction to be rolled back when it is
                // disposed.
                using (DbContextTransaction dbtransaction = db.Database.BeginTransaction())//启用事务
                {
                    try
                    {
                        // The array must contain @C001001. If it does not, FirstOrDefault yields
                        // null, and the exception from .Value is caught below and returned as
                        // error 00000009 with its message.
                        string C001001 = parameters.FirstOrDefault(x=>x.ParameterName== "@C001001").Value.ToString();
                        // C001001 must be unique across dbo.C001. A second department with the
                        // same code is refused with 02010001 before anything is written.
                        if (db.C001.Count(x=>x.C001001== C001001) > 0)
                        {
                            return CommonService.ResponseErrorInfo("02010001");
                        }

                        // Overwrites whatever the caller sent for @C001007 with 0, so the array
                        // must contain that parameter. The value reaches the table only if
                        // insertColumn references @C001007.
                        parameters.FirstOrDefault(x => x.ParameterName == "@C001007").Value = 0;

                        //新增部门
                        string insertSql = string.Format("INSERT INTO dbo.C001 " + insertColumn + "; SELECT CAST(scope_identity() AS INT);");

                        // insertColumn must carry both the column list and the VALUES part, for
                        // example "(C001001,C001002) VALUES(@C001001,@C001002)". The batch appends
                        // SELECT CAST(scope_identity() AS INT), so this one query returns the new
                        // row's identity.
                        int id = db.Database.SqlQuery<Int32>(insertSql, parameters).FirstOrDefault();
                        // A zero or negative identity counts as a failed insert: the SQL is logged
                        // and the uncommitted insert is discarded.
                        if (id <= 0)
                        {
                            LogHelper.Error("AddDepartInfo===》" + insertSql);
                            return CommonService.ResponseErrorInfo("00000009");
                        }

                        // The log is written before Commit, so an exception from the log call
                        // sends control to the catch, which rolls the insert back.
                        OperationLogService.AddOperationLog(Operator, 0,"", "", "", interfacePath, OperatorIP);//添加接口日志
                        dbtransaction.Commit();
                        // On success the payload is the new row's ID as a string.
                        return CommonService.ResponseSuccessInfo(id.ToString());
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including one from a missing parameter, rolls back and
                        // returns 00000009 followed by a full-width colon and the exception
                        // message.
                        dbtransaction.Rollback();
                        return CommonService.ResponseErrorInfo("00000009" + "：" + ex.Message);
                    }
                   
                }
            }
        }

        /// <summary>
        /// 根据ID获取部门信息
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>JSON</returns>
        public string GetDepartByID(int ID)
        {
            using (NHDbContext db = new NHDbContext())
            {
                string modelColumns = ConvertModelHelper.GetModeColumns<DepartInfoResponseGetData>();
                // ID is an int and is formatted straight into the SQL text; ID 5 gives "... FROM
                // C001 WHERE ID=5".
                string sql = string.Format("SELECT " + modelColumns + " FROM C001 WHERE ID={0}",ID);

                // FirstOrDefault returns null when no row has that ID, and the method then returns
                // 02010002.
                var model = db.Database.SqlQuery<DepartInfoResponseGetData>(sql).FirstOrDefault();
                if (model == null)
                {
                    return CommonService.ResponseErrorInfo("02010002");
                }
                return JsonHelper.JsonConvertString(new DepartInfoResponseGetModel { data = model });
            }
        }

        /// <summary>
        /// 修改部门
        /// </summary>
        /// <param name="updateColumn">修改字段语句部门</param>
        /// <param name="where">修改条件</param>
        /// <param name="parameters">参数</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口路径</param>
        /// <returns>JSON</returns>
        public string ModifyDepartInfo(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                using (DbContextTransaction dbtransaction = db.Database.BeginTransaction())//启用事务
                {
                    try
                    {
                        // The array must contain @ID, @C001001 and @C001002. @ID goes through
                        // ToString and Convert.ToInt32, so both 12 and "12" are accepted, while a
                        // missing or non-numeric value ends in the catch.
                        int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@ID").Value.ToString());
                        string C001001 = parameters.FirstOrDefault(x => x.ParameterName == "@C001001").Value.ToString();
                        string C001002 = parameters.FirstOrDefault(x => x.ParameterName == "@C001002").Value.ToString();
                        // Loaded before the UPDATE runs, so model.C001001 still holds the old
                        // code, which is used below to find the C003 rows that need renaming.
                        var model = db.C001.SingleOrDefault(x=>x.ID == ID);
                        if (model == null)
                        {
                            return CommonService.ResponseErrorInfo("02010002");
                        }

                        // The duplicate check leaves out the row being edited, so saving a row
                        // with its own unchanged code passes.
                        if (db.C001.Count(x => x.C001001 == C001001 && x.ID != ID) > 0)
                        {
                            return CommonService.ResponseErrorInfo("02010001");
                        }

                        //更新部门
                        updateColumn = updateColumn.Replace(",C001004=@C001004", "");

                        // The Replace above drops ",C001004=@C001004", so this method never moves
                        // a row to another parent. It matches only that exact text, with the
                        // leading comma and no spaces: "C001002=@C001002,C001004=@C001004" becomes
                        // "C001002=@C001002". where is appended as is, so it must start with a
                        // space, for example " WHERE ID=@ID".
                        string sql = "UPDATE dbo.C001 SET "+updateColumn + where;
                        // affectNum is checked only after the C003 updates below. When it is zero,
                        // those updates are discarded along with it, because the method returns
                        // without committing.
                        int affectNum = db.Database.ExecuteSqlCommand(sql, parameters);

                        #region 更新职位名称
                        // Finds the C003 rows whose C003015 holds the department's old code.
                        var c003List = db.C003.Where(x => x.C003015 == model.C001001).ToList();
                        if (c003List.Count >= 1)
                        {
                            foreach (var item in c003List)
                            {
                                string itemSql = "UPDATE dbo.C003 SET C003015=@Code,C003016=@Name,C003017=@Code,C003018=@Name,C003019=@Code,C003020=@Name,C003021=@Code,C003022=@Name WHERE ID =@ItemID";
                                // Each matching C003 row gets all four code/name column pairs set
                                // to the new code and name, with one UPDATE per row inside the
                                // same transaction.
                                db.Database.ExecuteSqlCommand(itemSql, new SqlParameter("@Code", C001001), new SqlParameter("@Name", C001002), new SqlParameter("@ItemID", item.ID));
                            }
                        }
                        #endregion

                        if (affectNum <= 0)
                        {
                            LogHelper.Error("ModifyDepartInfo===》" + sql);
                            return CommonService.ResponseErrorInfo("00000010");
                        }
                        // Here Commit comes before the log call, so the department and C003
                        // changes are already saved when the log is written.
                        dbtransaction.Commit();
                        OperationLogService.AddOperationLog(Operator, 0,"", "", "", interfacePath, OperatorIP);  //添加接口日志
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        dbtransaction.Rollback();
                        // Failures here return code 00000009, the same code used by AddDepartInfo.
                        return CommonService.ResponseErrorInfo("00000009" + "：" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 删除部门
        /// </summary>
        /// <param name="Ids">id串</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口路径</param>
        /// <returns>JSON</returns>
        public string DeleteDepartInfo(string Ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // A null or empty Ids is refused with 00000007 before any query runs.
                if (string.IsNullOrEmpty(Ids))
                {
                    return CommonService.ResponseErrorInfo("00000007");
                }

                try
                {
                    // Ids must be comma-separated integers such as "3,7". A piece that does not
                    // parse, as in "3,,7", throws, and the catch returns 00000012 with the
                    // message.
                    int[] deleteIds = Array.ConvertAll(Ids.Split(','), s => int.Parse(s));

                    //验证要删除数据是否是叶子节点
                    foreach (int item in deleteIds)
                    {
                        // Looks up the code of the row being deleted, so that its direct children
                        // can be found through C001004.
                        string C001001 = db.C001.Where(i => i.ID== item).Select(i=> i.C001001).FirstOrDefault();

                        //当前ID对应部门的子级数据ID
                        int[] ids = db.C001.Where(i => i.C001004 == C001001).Select(i => i.ID).ToArray();
                        //存在不在删除列表中的子级数据 则表示存在有子节点
                        if (ids.Count() > 0 && ids.Except(deleteIds).ToArray().Count() > 0)
                        {
                            return CommonService.ResponseErrorInfo("00000011");
                        }
                    }

                    // Ids is placed into IN(...) as given. If any C002 row points at one of these
                    // departments through C001ID, the delete is refused with 00000014.
                    string sql = @"SELECT COUNT(0)[obj] FROM dbo.C002(NOLOCK) WHERE C001ID IN({0})";
                    if (db.Database.SqlQuery<Int32>(string.Format(sql,Ids)).FirstOrDefault() > 0)
                    {
                        return CommonService.ResponseErrorInfo("00000014");
                    }

                    sql = @"SELECT COUNT(0)[obj] FROM dbo.A003(NOLOCK) WHERE C001ID IN({0})";

                    // The same rule applies to A003 rows, with the same 00000014 result.
                    if (db.Database.SqlQuery<Int32>(string.Format(sql, Ids)).FirstOrDefault() > 0)
                    {
                        return CommonService.ResponseErrorInfo("00000014");
                    }

                    sql = string.Format("DELETE FROM dbo.C001 WHERE ID IN({0})", Ids);
                    // Zero deleted rows, for example when every ID is already gone, is logged and
                    // returned as 00000013.
                    if (db.Database.ExecuteSqlCommand(sql) <= 0)
                    {
                        LogHelper.Error("DeleteDepartInfo===》" + sql);
                        return CommonService.ResponseErrorInfo("00000013");
                    }

                    // The log is written only after rows were actually deleted.
                    OperationLogService.AddOperationLog(Operator, 0,"", "", "", interfacePath, OperatorIP);//添加接口日志

                    return CommonService.ResponseSuccessInfo("00000003");
                }
                catch (Exception ex)
                {
                    return CommonService.ResponseErrorInfo("00000012" + "：" + ex.Message);
                }

            }

        }

        /// <summary>
        /// 导出部门信息
        /// </summary>
        /// <param name="where">查询条件</param>
        /// <param name="parameters">查询条件参数</param>
        /// <param name="excelExportFile">导出文件路径</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口路径</param>
        /// <param name="webApiUrl">接口根目录地址</param>
        /// <returns>JSON</returns>
        public string ExportDepartInfoTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // The array must contain @fieldKeys and @fieldNames: comma-separated column keys
                // and their display names, matched by position. They stay in the array that is
                // passed on to the query.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();

                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                //将勾选的字段及汉字名列表以字符串数组形式转换
                string[] keys = fieldKeys.Split(',');
                // Split keeps empty entries, so a trailing comma adds an empty key or name that is
                // then bracketed as an empty identifier.
                string[] names = fieldNames.Split(',');
                //判断所选字段和汉字名数量是否一致
                if (keys.Count() != names.Count())
                {
                    // Keys and names must pair one to one. Example: keys "ID,C001002" with names
                    // "No" is refused with 00000005.
                    return CommonService.ResponseErrorInfo("00000005");
                }

                //遍历所选字段，拼接SQL字段字符串
                string modelColumns = "";
                for (int i = 0; i < keys.Count(); i++)
                {
                    // Keys "ID,C001002" and names "No,Name" build "[ID] as [No],[C001002] as
                    // [Name],", and the trailing comma is trimmed below.
                    modelColumns += QuoteIdentifier(keys[i]) + " as " + QuoteIdentifier(names[i]) + ",";
                }
                //拼接完整sql语句
                string FieldCode = modelColumns.TrimEnd(',');
                // where is appended after "FROM C001 ", so it must be empty or start with WHERE,
                // and any parameters it uses must be in the same array.
                string sql = "SELECT " + FieldCode + " FROM C001 " + where;

                //导出EXCEL
                DataTable dt = SQLHelper.sqlQueryString(db.Database, sql, parameters);
                if (dt == null || dt.Rows.Count < 1)
                {
                    // No matching rows means no file is written, and 00000006 is returned.
                    return CommonService.ResponseErrorInfo("00000006");
                }
                // The display names are passed to the Excel helper in addition to being used as
                // column aliases.
                byte[] fileContent = ExcelExportHelper.ExportExcel(dt, "02010003", false, names);
                // FileMode.Create replaces an existing file at that path. The target directory
                // must already exist.
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(fileContent, 0, fileContent.Length);
                    fs.Flush();
                    fs.Close();
                }

                OperationLogService.AddOperationLog(Operator, 0,"", "", "", interfacePath, OperatorIP);                
                // excelExportFile must contain "ExcelExport", or IndexOf returns -1 and Substring
                // throws. Example: "D:\site\ExcelExport\dept.xlsx" with webApiUrl W gives W +
                // "/ExcelExport/dept.xlsx".
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace(@"\", @"/"));
            }
        }

        /// <summary>
        /// 将名称转为带方括号的SQL标识符
        /// </summary>
        /// <param name="name">字段名或别名</param>
        /// <returns></returns>
        private static string QuoteIdentifier(string name)
        {
            // Trims the name and doubles any "]" so it cannot close the bracket early; " a]b "
            // becomes "[a]]b]".
            return "[" + name.Trim().Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 获取教育水平对应的翻译
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        private string getA008003FieldValue(string language)
        {
            string result = "";
            // Maps "zh", "en" and "zh_TW" to a column name. Any other value, including null,
            // matches no case and returns an empty string.
            switch (language)
            {
                case "zh":
                    result= "A008003";
                    break;
                case "en":
                    result = "A008003_EN";
                    break;
                case "zh_TW":
                    result = "A008003_ZH_TW";
                    break;
            }
            return result;
        }
        /// <summary>
        /// 获取部门教育水平统计信息
        /// </summary>
        /// <param name="C001001"></param>
        /// <returns></returns>
        public string GetDepartInfoEducationNumber(string C001001)
        {
            using (NHDbContext db = new NHDbContext())
            {
                if (string.IsNullOrEmpty(C001001))
                {
                    // The same empty-code check and the same 02010004 error are used by all four
                    // statistics methods.
                    return CommonService.ResponseErrorInfo("02010004");
                }
                string whereStr = "";
                // "0" seeds the walk with every row whose C001004 is '0', which covers the whole
                // tree. Any other value seeds it with the single row having that code. @C001001 is
                // still passed when the SQL does not use it.
                if (C001001 == "0")
                {
                    whereStr = "WHERE a.C001004 = '0'";
                }
                else
                {
                    whereStr = "WHERE a.C001001 = @C001001";
                }
                // T starts from the seed rows, and UNION ALL repeatedly adds rows whose C001004
                // matches a C001001 already in T, so T holds the seed rows and all their
                // descendants. Under SQL Server's default recursion limit of 100, a deeper tree
                // makes the query fail. T1 counts C002 rows per C002017, with NULL turned into ''.
                // Every T2 row is output, with Count 0 when T1 has no matching Education, and an
                // empty A008003 is shown as '其他'.
                string sql = string.Format(@";WITH
                                            T AS
                                            (
                                                SELECT a.ID, a.C001001, a.C001002, a.C001004 FROM dbo.C001(NOLOCK) a {0}
                                                UNION ALL
                                                SELECT c.ID, c.C001001, c.C001002, c.C001004 FROM T b
                                                INNER JOIN dbo.C001(NOLOCK) c ON b.C001001 = c.C001004
                                                --WHERE c.C001005 = 1
                                            ),
                                            T1 AS
                                            (
                                                SELECT ISNULL(C002017,'')[Education],COUNT(0)[Count] FROM dbo.C002(NOLOCK) a LEFT JOIN C003 b ON a.ID=b.C002ID
                                                WHERE a.C001ID IN (SELECT ID FROM T)
                                                GROUP BY C002017
                                            )
                                            ,T2 AS
                                            (
                                                SELECT ID,A008002,A008003,A008004 FROM dbo.A008(NOLOCK) WHERE A008010=67 AND A008007=1
                                                UNION SELECT 100000000[ID],100,''[A009006],100000000[A009007]
                                            )
                                            SELECT (CASE WHEN a.A008003='' THEN '其他' ELSE a.A008003 END)[Education],ISNULL(b.[Count],0)[Count] FROM T2 a
                                            LEFT JOIN T1 b ON b.Education = a.A008002
                                            ORDER BY a.A008004,a.ID", whereStr);

                // One result row is produced per T2 entry, in A008004 then ID order.
                var list= db.Database.SqlQuery<DepartInfoEducationNumberResponseData>(sql, new SqlParameter("@C001001", C001001)).ToList();

                return JsonHelper.JsonConvertString(new DepartInfoEducationNumberResponseModel { data = list });
            }
        }

        /// <summary>
        /// 获取部门性别统计信息
        /// </summary>
        /// <param name="C001001"></param>
        /// <returns></returns>
        public string GetDepartInfoSexNumber(string C001001)
        {
            using (NHDbContext db = new NHDbContext())
            {
                if (string.IsNullOrEmpty(C001001))
                {
                    return CommonService.ResponseErrorInfo("02010004");
                }
                string whereStr = "";
                if (C001001 == "0")
                {
                    whereStr = "WHERE a.C001004 = '0'";
                }
                else
                {
                    whereStr = "WHERE a.C001001 = @C001001";
                }
                // C002003 of 0 counts as Male and 1 as Female. Any other non-null value counts as
                // Other, while NULL matches none of the three cases. Because WHERE filters on c,
                // people without a C003 row linked to a department in the subtree are left out.
                // ISNULL turns the SUMs over zero rows into 0, so one row is always returned.
                string sql = string.Format(@";WITH
                                            T1 AS
                                            (
                                              SELECT a.ID, a.C001001, a.C001002, a.C001004 FROM dbo.C001(NOLOCK) a {0}
                                              UNION ALL
                                              SELECT c.ID, c.C001001, c.C001002, c.C001004 FROM T1 b
                                              INNER JOIN dbo.C001(NOLOCK) c ON b.C001001 = c.C001004
                                              --WHERE c.C001005 = 1
                                            )
                                            SELECT
                                            ISNULL(SUM((case when a.C002003 = 0 then 1 else 0 end)),0)[Male],
                                            ISNULL(SUM((case when a.C002003 = 1 then 1 else 0 end)),0)[Female],
                                            ISNULL(SUM((case when a.C002003<> 0 and a.C002003<> 1 then 1 else 0 end)),0)[Other]
                                            FROM C002 a LEFT JOIN C003 b ON a.ID=b.C002ID LEFT JOIN C001 c ON b.C003015=c.C001001
                                            WHERE c.C001001 IN(SELECT C001001 FROM T1)", whereStr);

                var list = db.Database.SqlQuery<DepartInfoSexNumberResponseData>(sql, new SqlParameter("@C001001", C001001)).ToList();
                return JsonHelper.JsonConvertString(new DepartInfoSexNumberResponseModel { data = list });
            }
        }

        /// <summary>
        /// 获取部门籍贯统计信息
        /// </summary>
        /// <param name="C001001"></param>
        /// <returns></returns>
        public string GetDepartInfoPlaceNumber(string C001001)
        {
            using (NHDbContext db = new NHDbContext())
            {
                if (string.IsNullOrEmpty(C001001))
                {
                    return CommonService.ResponseErrorInfo("02010004");
                }
                string whereStr = "";
                if (C001001 == "0")
                {
                    whereStr = "WHERE a.C001004 = '0'";
                }
                else
                {
                    whereStr = "WHERE a.C001001 = @C001001";
                }
                // T counts C002 rows per C002014 for people with a non-null C002011 whose C003015
                // is in the subtree. T1 regroups those counts by the matching A008 row's A008010,
                // and CityIds with no match are grouped under a fixed negative value. The RIGHT
                // JOIN outputs every T2 row, with Count 0 when unmatched. ORDER BY Total DESC puts
                // those rows, whose Total is NULL, last.
                string sql = string.Format(@";WITH C AS
                                            (       
	                                             SELECT a.ID, a.C001001, a.C001002, a.C001004 FROM dbo.C001(NOLOCK) a {0}
	                                             UNION ALL
	                                             SELECT c.ID, c.C001001, c.C001002, c.C001004 FROM C b
	                                             INNER JOIN dbo.C001(NOLOCK) c ON b.C001001 = c.C001004
	                                             --WHERE c.C001005 = 1
                                            )--获取部门递归数据
                                            ,T AS
                                            (       
	                                            SELECT a.C002014[CityId],COUNT(0)[Total] FROM dbo.C002(NOLOCK) a LEFT JOIN dbo.C003(NOLOCK) B ON a.ID=B.C002ID 
	                                            WHERE a.C002011 IS NOT NULL AND B.C003015 IN (SELECT C001001 FROM C)
	                                            --AND B.C003001='1'
	                                            GROUP BY a.C002014
                                            )--统计籍贯人员分布
                                            ,T1 AS
                                            (
	                                            SELECT (CASE WHEN b.A008010 IS NULL THEN -10000000 ELSE b.A008010 END)[A008010],SUM(a.Total)[Total] FROM T a
                                                LEFT JOIN dbo.A008(NOLOCK) b ON a.CityId = b.A008002
                                                GROUP BY b.A008010
                                            )--获取籍贯字典值
                                            ,T2 AS
                                            (
                                                SELECT a.ID,a.A008003,a.A008004,a.A008009 FROM dbo.A008(NOLOCK) a
                                                WHERE a.A008010=328 AND a.A008007=1
                                            )
                                            SELECT b.A008003,ISNULL(a.Total,0)[Count] FROM T1 a
                                            RIGHT JOIN T2 b ON a.A008010 = b.A008009
                                            ORDER BY a.Total DESC                           
                                            ", whereStr);

                var list = db.Database.SqlQuery<DepartInfoPlaceNumberResponseData>(sql, new SqlParameter("@C001001", C001001)).ToList();
                return JsonHelper.JsonConvertString(new DepartInfoPlaceNumberResponseModel { data = list });
            }
        }

        /// <summary>
        /// 获取部门年龄统计信息
        /// </summary>
        /// <param name="C001001"></param>
        /// <returns></returns>
        public string GetDepartInfoAgeNumber(string C001001)
        {
            using (NHDbContext db = new NHDbContext())
            {
                if (string.IsNullOrEmpty(C001001))
                {
                    return CommonService.ResponseErrorInfo("02010004");
                }
                string whereStr = "";
                if (C001001 == "0")
                {
                    whereStr = "WHERE a.C001004 = '0'";
                }
                else
                {
                    whereStr = "WHERE a.C001001 = @C001001";
                }
                // Only the recursive subtree CTE is built here. The SELECT that uses T1 is
                // appended below.
                string sql = string.Format(@";WITH
                                            T1 AS
                                            (
                                                SELECT a.ID, a.C001001, a.C001002, a.C001004 FROM dbo.C001(NOLOCK) a {0}
                                                UNION ALL
                                                SELECT c.ID, c.C001001, c.C001002, c.C001004 FROM T1 b
                                                INNER JOIN dbo.C001(NOLOCK) c ON b.C001001 = c.C001004
                                                --WHERE c.C001005 = 1
                                            )", whereStr);

                // Each band row counts C002 rows whose C002005 lies in the band, inclusive at both
                // ends, as Male where C002003 is 0 and as Female where it is 1. Placeholders: {0}
                // is the label, {1} and {2} are the bounds, and {3} is the subtree filter on
                // B.C003015.
                string strsql1 = "select '{0}' as AgePeriod,(select COUNT(0) from dbo.C002(NOLOCK) A LEFT JOIN dbo.C003(NOLOCK) B ON A.ID=B.C002ID where C002005 between {1} and {2} and C002003=0 {3}) as Male,(select COUNT(0) from dbo.C002(NOLOCK) A LEFT JOIN dbo.C003(NOLOCK) B ON A.ID=B.C002ID where C002005 between {1} and {2} and C002003=1 {3}) as Female ";
                string strsql2 = " union select '{0}' as AgePeriod,(select COUNT(0) from dbo.C002(NOLOCK) A LEFT JOIN dbo.C003(NOLOCK) B ON A.ID=B.C002ID where C002005 between {1} and {2} and C002003=0 {3}) as Male,(select COUNT(0) from dbo.C002(NOLOCK) A LEFT JOIN dbo.C003(NOLOCK) B ON A.ID=B.C002ID where C002005 between {1} and {2} and C002003=1 {3}) as Female ";
                // Five bands are produced. Because BETWEEN is inclusive and the bands do not
                // overlap, 35 is counted only in "26-35", while ages outside 18 to 65, such as 17
                // or 66, are not counted at all. Each extra band needs another strsql2, whose
                // leading " union" joins it to the rows before it.
                sql += string.Format(strsql1, "18-25", 18, 25," AND B.C003015 IN (SELECT C001001 FROM T1)")
                      + string.Format(strsql2, "26-35", 26, 35," AND B.C003015 IN (SELECT C001001 FROM T1)")
                      + string.Format(strsql2, "36-45", 36, 45," AND B.C003015 IN (SELECT C001001 FROM T1)")
                      + string.Format(strsql2, "46-55", 46, 55," AND B.C003015 IN (SELECT C001001 FROM T1)")
                      + string.Format(strsql2, "56-65", 56, 65," AND B.C003015 IN (SELECT C001001 FROM T1)");
                // One result row is returned per band, each carrying its AgePeriod label with the
                // Male and Female counts.
                var list = db.Database.SqlQuery<DepartInfoAgeNumberResponseData>(sql, new SqlParameter("@C001001", C001001)).ToList();
                return JsonHelper.JsonConvertString(new DepartInfoAgeNumberResponseModel { data = list });
            }
        }


    }


}
