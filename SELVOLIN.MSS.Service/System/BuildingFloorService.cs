/*
 * Serves the A009 table as paged JSON grid data, as an Excel file written to disk, as a nested
 * tree, and through add, read, update and delete calls. Each public method opens its own
 * NHDbContext, builds SQL text from caller-supplied fragments and SqlParameter arrays, and returns
 * a JSON string from JsonHelper or CommonService. Rows are linked into a tree by value: a row's
 * children are the rows whose A009007 equals its A009001, and AddBuildingFloor sets A009001 to the
 * new identity so a new row can become a parent. Delete refuses any listed row whose children are
 * not also listed, and successful add, modify, delete and export calls write an operation log
 * entry.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.IService;
using SELVOLIN.MSS.IService.System;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.System;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.IO;
using System.Data.SqlClient;

namespace SELVOLIN.MSS.Service.System
{
    public class BuildingFloorService: IBuildingFloorService
    {
        /// <summary>
        /// 获取建筑和楼层管理表格数据
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public string GetBuildingFloor(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                int recordsCount = 0;
                // The helper fills recordsCount through ref, and that value drives the paging
                // figures below.
                List<BuildingFloorResponseTableData> list = SQLHelper<BuildingFloorResponseTableData>.sqlQueryString(dbContext, "A009", where, ref recordsCount, parameters).ToList();
                BuildingFloorResponseTableModel responseModel = new BuildingFloorResponseTableModel();
                responseModel.pageIndex = pageIndex;
                // Ceiling division: 25 records with pageSize 10 gives 2 + 1 = 3 pages, and 20
                // records gives exactly 2; a pageSize of 0 throws DivideByZeroException.
                responseModel.totalPage = recordsCount / pageSize + (recordsCount % pageSize > 0 ? 1 : 0);
                responseModel.totalRecords = recordsCount;
                responseModel.data = list;
                return JsonHelper.JsonConvertString(responseModel);
            }
        }


        /// <summary>
        /// 导出建筑和楼层管理表格数据
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ExportBuildingFloorTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                // The caller must supply @fieldKeys and @fieldNames as comma-separated lists in
                // matching order: column keys and the headers they export under.
                string modelColumn = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string modelColumnName = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                if (string.IsNullOrEmpty(modelColumn) || string.IsNullOrEmpty(modelColumnName))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                string[] keys = modelColumn.Split(',');
                string[] names = modelColumnName.Split(',');
                // Each key needs exactly one header, so both lists must split into the same number
                // of entries.
                if (keys.Count() != names.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }
                string fields = "";
                for (int i = 0; i < keys.Count(); i++)
                {
                    // Each name is bracket-quoted with any ] doubled so it stays one identifier;
                    // keys A009002,A009003 with names Name,Code build "[A009002] as
                    // [Name],[A009003] as [Code]," and the trailing comma is trimmed below.
                    fields += "[" + keys[i].Replace("]", "]]") + "] as [" + names[i].Replace("]", "]]") + "],";
                }
                // The where text is appended as is, so it must be empty or begin with a space and
                // its own WHERE keyword.
                string query = "select " + fields.TrimEnd(',') + " from A009 " + where;
                global::System.Data.DataTable dtSource = SQLHelper.sqlQueryString(dbContext.Database, query, parameters);
                // A null table and a table with no rows both end in the same error response, and
                // no file is written.
                if (dtSource == null || dtSource.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }
                // The header names are passed on with the table so the workbook uses the display
                // names.
                byte[] bytes = ExcelExportHelper.ExportExcel(dtSource, "01020001", false, names);
                // FileMode.Create replaces any existing file at this path.
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(bytes, 0, bytes.Length);
                    fs.Flush();
                    fs.Close();
                }
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                // The returned link keeps the file path from "ExcelExport" onward with backslashes
                // turned into slashes, so a file at D:\site\ExcelExport\a.xlsx becomes webApiUrl +
                // "/ExcelExport/a.xlsx"; the path must contain "ExcelExport" or Substring throws.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace("\\", "/"));
            }
        }

        /// <summary>
        /// Returns a fixed sample tree as JSON, nested through children arrays, without querying
        /// the table.
        /// </summary>
        public string GetBuildingFloorExample()
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                string json = @"{""status"":0,""message"": ""示例"",""data"":{""A009001"":1,""ID"": 1,""A009002"": ""示例"",""A009003"":0,""A009007"":0,""children"":[{""A009001"":2,""A009002"": ""华南"",""A009003"": 0,""A009007"": 1,""ID"": 2,""children"":[{""A009001"": 2,""A009002"": ""深圳市XXX科技有限公司"",""A009003"": 0,""A009007"": 1,""ID"": 2,""children"": [{""A009001"":2,""A009002"": ""远景大厦"",""A009003"": 0,""A009007"": 1,""ID"": 2,""children"": [{""A009001"":2,""A009002"": ""一楼"",""A009003"": 0,""A009007"": 1}]}]}]},{""A009001"": 2,""A009002"": ""华东"",""A009003"": 0,""A009007"": 1,""ID"": 3,""children"":[{""A009001"": 2,""A009002"": ""江苏XXX信息科技有限公司"",""A009003"": 0,""A009007"": 1,""ID"": 2,""children"":[{""A009001"": 2,""A009002"": ""商务大厦A座"",""A009003"": 0,""A009007"":1,""ID"": 2,""children"": [{""A009001"":2,""A009002"": ""一楼"",""A009003"": 0,""A009007"": 1}]}]}]}]}}";
                return json;
            }
        }

        /// <summary>
        /// 获取建筑和楼层管理树
        /// </summary>
        /// <returns></returns>
        public string GetBuildingFloorTree(int A009007 = 0)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                List<BuildingFloorDataTreeResponseData> nodes = new List<BuildingFloorDataTreeResponseData>();
                // The column list comes from the item model; its label column is mapped onto
                // A009002, which only works if label is not the first column, since the match
                // needs the preceding comma.
                string columns = ConvertModelHelper.GetModeColumns<BuildingFloorDataTreeResponseItem>();
                columns = columns.Replace(",label", ",A009002 as label");
                // With the default A009007 of 0 this selects the rows whose A009007 is 0 as the
                // roots; siblings are ordered by A009004.
                foreach (BuildingFloorDataTreeResponseItem item in dbContext.Database.SqlQuery<BuildingFloorDataTreeResponseItem>("select " + columns + " from A009 Where A009007=" + A009007 + " order by A009004").ToList())
                {
                    BuildingFloorDataTreeResponseData node = new BuildingFloorDataTreeResponseData();
                    node.ID = item.ID;
                    node.A009001 = item.A009001;
                    node.label = item.label;
                    node.A009003 = item.A009003;
                    node.A009006 = item.A009006;
                    node.A009007 = item.A009007;
                    // Each root's whole subtree is loaded here, one query per node.
                    node.children = ChildTreeData(node.A009001);
                    nodes.Add(node);
                }
                BuildingFloorDataTreeResponseModel responseModel = new BuildingFloorDataTreeResponseModel() { data = nodes };
                return JsonHelper.JsonConvertString(responseModel);
            }
        }

        /// <summary>
        /// Loads the rows whose A009007 equals the given A009001 and recurses into each, opening a
        /// new context per call; recursion ends at rows that no row points to, so the data must
        /// form a tree without cycles.
        /// </summary>
        private List<BuildingFloorDataTreeResponseData> ChildTreeData(int A009001)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                List<BuildingFloorDataTreeResponseData> nodes = new List<BuildingFloorDataTreeResponseData>();
                string columns = ConvertModelHelper.GetModeColumns<BuildingFloorDataTreeResponseItem>();
                columns = columns.Replace(",label", ",A009002 as label");
                foreach (BuildingFloorDataTreeResponseItem item in dbContext.Database.SqlQuery<BuildingFloorDataTreeResponseItem>("select " + columns + " from A009 Where A009007=" + A009001 + " order by A009004").ToList())
                {
                    BuildingFloorDataTreeResponseData node = new BuildingFloorDataTreeResponseData();
                    node.ID = item.ID;
                    node.A009001 = item.A009001;
                    node.label = item.label;
                    node.A009003 = item.A009003;
                    node.A009006 = item.A009006;
                    node.A009007 = item.A009007;
                    node.children = ChildTreeData(node.A009001);
                    nodes.Add(node);
                }
                return nodes;
            }
        }


        /// <summary>
        /// 添加建筑和楼层管理
        /// </summary>
        /// <param name="insertColumn"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string AddBuildingFloor(string insertColumn, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                using (var transaction = dbContext.Database.BeginTransaction())
                {
                    try
                    {
                        // insertColumn must hold the column list and VALUES clause; scope_identity
                        // in the same batch returns the new row's identity.
                        string sqlStr = "INSERT INTO dbo.A009 " + insertColumn + "; SELECT CAST(scope_identity() AS INT);";
                        int CodeId = dbContext.Database.SqlQuery<int>(sqlStr, parameters).FirstOrDefault();
                        // An identity below 1 is treated as a failed insert; returning without
                        // Commit leaves the transaction uncommitted, and disposing it rolls the
                        // insert back.
                        if (CodeId < 1)
                        {
                            LogHelper.Error("AddBuildingFloor===》" + sqlStr);
                            return CommonService.ResponseErrorInfo("00000009");
                        }
                        // Setting A009001 to the row's own ID makes it the value that children
                        // store in A009007.
                        sqlStr = "Update A009 Set A009001=" + CodeId + " where ID=" + CodeId;
                        dbContext.Database.ExecuteSqlCommand(sqlStr);
                        // The log entry is written before Commit, so a failure here also rolls
                        // back the insert.
                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        transaction.Commit();
                        return CommonService.ResponseSuccessInfo(CodeId.ToString());
                    }
                    catch (Exception ex)
                    {
                        // Any exception undoes the insert and update, and the message is appended
                        // to the error code.
                        transaction.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }                
            }
        }

        /// <summary>
        /// 根据建筑和楼层管理ID获取建筑和楼层管理详情
        /// </summary>
        /// <param name="CodeID"></param>
        /// <returns></returns>
        public string GetBuildingFloorById(int CodeID)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<BuildingFloorResponseByIdData>();
                // A missing ID leaves data null, which is serialized as is rather than turned into
                // an error.
                BuildingFloorResponseByIdData data = dbContext.Database.SqlQuery<BuildingFloorResponseByIdData>("select " + columns + " from A009 Where ID=" + CodeID).FirstOrDefault();

                BuildingFloorResponseByIdModel responseModel = new BuildingFloorResponseByIdModel() { data = data };
                return JsonHelper.JsonConvertString(responseModel);
            }
        }

        /// <summary>
        /// 修改建筑和楼层管理
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string ModifyBuildingFloor(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {                
                // updateColumn and where are joined directly, so where must begin with a space and
                // its own WHERE keyword.
                string updateSql = "UPDATE dbo.A009 SET " + updateColumn + where;
                // Success needs at least one affected row; zero rows logs the SQL and returns an
                // error.
                if (dbContext.Database.ExecuteSqlCommand(updateSql, parameters) > 0)
                {
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo("00000003");
                }
                LogHelper.Error("ModifyBuildingFloor===》" + updateSql);
                return CommonService.ResponseErrorInfo("00000010");
            }
        }

        /// <summary>
        /// 删除建筑和楼层管理
        /// </summary>
        /// <param name="Ids"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string DeleteBuildingFloor(string Ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                if (string.IsNullOrEmpty(Ids))
                {
                    return CommonService.ResponseErrorInfo("00000007");
                }//判断是否有关联数据
                try
                {
                    // Every comma-separated entry must parse as an integer; a FormatException is
                    // caught below and returned as an error.
                    int[] idList = Array.ConvertAll(Ids.Split(','), s => int.Parse(s));
                    foreach(int item in idList)
                    {
                        // An ID that does not exist yields A009001 of 0, so the check then runs
                        // against rows whose A009007 is 0.
                        int A009001 =  dbContext.A009.Where(i => i.ID == item).Select(i => i.A009001).FirstOrDefault();                                           
                        int[] childIds = dbContext.A009.Where(i => i.A009007 == A009001).Select(i => i.ID).ToArray();
                        // Deletion is refused if any child is not in the list: Ids "5,7" where row
                        // 5 has child 7 passes, but children 7 and 8 leave 8 after Except and stop
                        // the whole request.
                        if (childIds.Count()>0 && childIds.Except(idList).ToArray().Count() >0)
                        {
                            return CommonService.ResponseErrorInfo("00000011");
                        }
                    }
                }
                catch (Exception ex)
                {
                    return CommonService.ResponseErrorInfo("00000012：" + ex.Message);
                }
                // Ids is inserted as the raw string, after every entry has parsed as an integer
                // above.
                string deleteSql = string.Format("DELETE FROM dbo.A009 WHERE ID IN({0})", Ids);               
                // Zero deleted rows counts as failure, and the SQL is logged.
                if (dbContext.Database.ExecuteSqlCommand(deleteSql) <= 0)
                {
                    LogHelper.Error("DeleteBuildingFloor===》" + deleteSql);
                    return CommonService.ResponseErrorInfo("00000013");
                }
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }
    }
}
