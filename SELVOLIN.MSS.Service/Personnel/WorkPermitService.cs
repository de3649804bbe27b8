/*
 * Handles C025 rows: listing, reading one by ID, adding, modifying, deleting, exporting selected
 * columns to an Excel file and storing or reading a template file path. Add and modify take SQL
 * column fragments and a SqlParameter array from the caller. The parameters are used once for a
 * uniqueness check and then cloned for the write, because a parameter object can belong to only
 * one command at a time. Add generates the next numeric C025001 code itself before inserting.
 * Successful writes record an operation log through OperationLogService.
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
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace SELVOLIN.MSS.Service.Personnel
{
    /// <summary>
    /// 工作票业务实体类
    /// </summary>
    public class WorkPermitService : IWorkPermitService
    {
        #region 获取工作票列表
        /// <summary>
        ///  获取工作票列表
        /// </summary>
        /// <returns></returns>
        public string GetWorkPermitTable()
        {
            using (NHDbContext context = new NHDbContext())
            {
                // Returns every C025 row without a filter or paging; only the data property of the
                // model is set.
                List<WorkPermitResponseTableData> TableData = context.Database.SqlQuery<WorkPermitResponseTableData>("SELECT * FROM dbo.C025").ToList();
                var ResultModel = new WorkPermitResponseTableModel()
                {
                    data = TableData
                };
                return JsonHelper.JsonConvertString(ResultModel);
            }
        }
        #endregion

        #region 导出工作票Excel信息          

        /// <summary>
        /// 导出工作票Excel信息
        /// </summary>
        /// <param name="where">查询条件</param>
        /// <param name="parameters">SqlParameters</param>
        /// <param name="excelExportFile">Excel导出文件名称</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口Url路径</param>
        /// <param name="webApiUrl">webApi域名</param>
        /// <returns></returns>
        public string ExportWorkPermitTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // @fieldKeys and @fieldNames must both be present; they are parallel
                // comma-separated lists of columns and their display names.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();

                //导出字段为空
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }

                //字段和列明个数不有等
                var fieldKeysArr = fieldKeys.Split(',');
                var fieldNamesArr = fieldNames.Split(',');

                // Keys and names are paired by index, so the counts must match; for example, "A,B"
                // with "Name" gives 2 against 1 and is rejected.
                if (fieldKeysArr.Count() != fieldNamesArr.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }

                string strColumns = "";
                for (int i = 0; i < fieldKeysArr.Count(); i++)
                {
                    // Each pair becomes a bracket-quoted alias, for example key C025001 with name
                    // 编号 gives "[C025001] as [编号],".
                    strColumns = strColumns + QuoteName(fieldKeysArr[i]) + " as " + QuoteName(fieldNamesArr[i]) + ",";
                }

                // TrimEnd removes the final comma, and the caller's where text follows "FROM C025
                // ".
                string strSql = "SELECT " + strColumns.TrimEnd(',') + " FROM C025 " + where;
                DataTable dt = SQLHelper.sqlQueryString(context.Database, strSql, parameters);
                // With no rows, nothing is written to disk and an error code is returned.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }

                // Returns the workbook as a byte array, which is written whole below.
                var result = ExcelExportHelper.ExportExcel(dt, "02090001", false, fieldNamesArr);
                // FileMode.Create overwrites an existing file with the same name.
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(result, 0, result.Length);
                    fs.Flush();
                    fs.Close();
                }

                #region 记录操作日志

                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                #endregion
                // The returned URL uses the path from "ExcelExport" onward with backslashes turned
                // into slashes, for example "...\ExcelExport\a.xlsx" becomes webApiUrl +
                // "/ExcelExport/a.xlsx". If the path lacks "ExcelExport", IndexOf returns -1 and
                // Substring throws.
                return CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace(@"\", "/"));
            }
        }

        #endregion

        #region 新增工作票信息

        /// <summary>
        /// 新增工作票信息
        /// </summary>
        /// <param name="insertColumn">插入列</param>
        /// <param name="where">插入数据</param>
        /// <param name="parameters">SqlParameters</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口Url路径</param>
        /// <returns></returns>
        public string AddWorkPermit(string insertColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                using (var trans = context.Database.BeginTransaction())
                {
                    try
                    {
                        // The row count decides whether the first code is used or the highest
                        // existing code is incremented.
                        string countSql = @"SELECT COUNT(0)[obj] FROM dbo.C025(NOLOCK)";
                        if (context.Database.SqlQuery<int>(countSql).FirstOrDefault() == 0)
                        {
                            // @C025001 must be present in parameters; its value is overwritten
                            // regardless of what the caller sent.
                            parameters.FirstOrDefault(x => x.ParameterName == "@C025001").Value = "01";
                        }
                        else
                        {
                            // The highest code is found by numeric order, so "10" sorts above "9".
                            // A code that cannot be cast to INT makes the query throw, and the
                            // transaction is rolled back.
                            var lastPermit = context.Database.SqlQuery<WorkPermitResponseTableData>(@"SELECT TOP 1 C025001 FROM C025(NOLOCK) ORDER BY CAST(C025001 AS INT) DESC").FirstOrDefault();
                            // For example, last code "12" gives 13. The first code "01" is
                            // followed by 2, because the incremented value carries no leading
                            // zero.
                            int newCodeNum = Convert.ToInt32(lastPermit.C025001) + 1;
                            parameters.FirstOrDefault(x => x.ParameterName == "@C025001").Value = newCodeNum;
                        }

                        string codeExistsSql = @"SELECT COUNT(0)[obj] FROM dbo.C025(NOLOCK) WHERE C025001=@C025001";
                        // Guards against the generated code already being in use; the original
                        // parameter objects are consumed by this query.
                        if (context.Database.SqlQuery<int>(codeExistsSql, parameters).FirstOrDefault() > 0)
                        {
                            return CommonService.ResponseErrorInfo("02090002");
                        }
                        //插入工作票信息
                        string strSql = string.Format("INSERT INTO dbo.C025 " + insertColumn);
                        // The parameters are cloned because the originals already belong to the
                        // query above. insertColumn must hold both the column list and the VALUES
                        // part.
                        if (context.Database.ExecuteSqlCommand(strSql, parameters.Select(x => ((ICloneable)x).Clone()).ToArray()) <= 0)
                        {
                            LogHelper.Error("AddWorkPermit===》" + strSql, null);
                            return CommonService.ResponseErrorInfo("00000009");
                        }
                        
                        #region 记录操作日志

                        // Unlike the device-point methods, the log here is written before Commit,
                        // inside the try.
                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        #endregion
                        trans.Commit();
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

        #region 获取工作票信息
        /// <summary>
        /// 获取工作票信息
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns></returns>
        public string GetWorkPermitByID(int ID)
        {
            using (NHDbContext context = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<WorkPermitResponseGetData>();
                // The int ID is concatenated into the SQL; when no row matches, FirstOrDefault
                // returns null and an error code is returned.
                var data = context.Database.SqlQuery<WorkPermitResponseGetData>("SELECT " + columns + " FROM dbo.C025  WHERE ID=" + ID).FirstOrDefault();
                if (data == null) return CommonService.ResponseErrorInfo("02090003");
                var responseModel = new WorkPermitResponseGetModel() { data = data };
                return JsonHelper.JsonConvertString(responseModel);
            }
        }
        #endregion

        #region 修改工作票
        /// <summary>
        /// 修改工作票
        /// </summary>
        /// <param name="updateColumn">修改列</param>
        /// <param name="where">修改条件</param>
        /// <param name="parameters">SqlParameters</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口Url路径</param>
        /// <returns></returns>
        public string ModifyWorkPermit(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // @ID must be present in parameters and hold a value that converts to int.
                int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@ID").Value.ToString());
                if (context.C025.SingleOrDefault(x => x.ID == ID) == null)
                {
                    return CommonService.ResponseErrorInfo("02090003");
                }
                // The code must be unique among other rows; excluding the row's own ID lets it
                // keep its current code.
                string codeExistsSql = @"SELECT COUNT(0)[obj] FROM dbo.C025(NOLOCK) WHERE C025001=@C025001 AND ID<>@ID";
                if (context.Database.SqlQuery<int>(codeExistsSql, parameters).FirstOrDefault() > 0)
                {
                    return CommonService.ResponseErrorInfo("02090002");
                }
                string strSql = "UPDATE dbo.C025 SET " + updateColumn + where;
                // The parameters are cloned because the originals are attached to the uniqueness
                // query; no transaction wraps these steps.
                int result = context.Database.ExecuteSqlCommand(strSql, parameters.Select(x => ((ICloneable)x).Clone()).ToArray());
                // Zero affected rows is reported as an error even though the row existed at the
                // check above.
                if (result <= 0)
                {
                    LogHelper.Error("ModifyWorkPermit===》" + result, null);
                    return CommonService.ResponseErrorInfo("00000010");
                }

                #region 记录操作日志

                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                #endregion
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }
        #endregion

        #region 删除工作票
        /// <summary>
        /// 删除工作票
        /// </summary>
        /// <param name="Ids">ID集合</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口Url路径</param>
        /// <returns></returns>
        public string DeleteWorkPermit(string Ids, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                if (string.IsNullOrEmpty(Ids)) return CommonService.ResponseErrorInfo("00000007");
                // A non-numeric entry throws FormatException; this method has no catch, so the
                // exception reaches the caller.
                var deleteIds = Array.ConvertAll(Ids.Split(','), int.Parse);
                var strSql = string.Format("DELETE FROM dbo.C025 WHERE ID IN ({0})", string.Join(",", deleteIds));
                // Succeeds if at least one listed ID was deleted; IDs that do not exist are
                // ignored.
                if (context.Database.ExecuteSqlCommand(strSql) <= 0)
                {
                    LogHelper.Error("DeleteWorkPermit===》" + strSql, null);
                    return CommonService.ResponseErrorInfo("00000013");
                }

                #region 记录操作日志

                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                #endregion
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }
        #endregion

        #region 上传Model文件
        /// <summary>
        /// 上传Model文件
        /// </summary>
        /// <param name="ID">ID</param>
        /// <param name="uploadFile">Model文件</param>
        /// <param name="Operator">操作人</param>
        /// <param name="OperatorIP">操作人IP</param>
        /// <param name="interfacePath">接口Url路径</param>
        /// <returns></returns>
        public string UploadWorkPermit(int ID, string uploadFile, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                if (context.C025.SingleOrDefault(x => x.ID == ID) == null)
                {
                    return CommonService.ResponseErrorInfo("02090003");
                }
                string strSql = string.Format(@"UPDATE dbo.C025 SET C025004=@C025004 WHERE ID=" + ID);
                // A null upload path is stored as an empty string; the ID is concatenated into the
                // SQL as an int.
                int result = context.Database.ExecuteSqlCommand(strSql, new SqlParameter("@C025004", uploadFile ?? ""));
                if (result <= 0)
                {
                    LogHelper.Error("UploadWorkPermit===》" + result, null);
                    return CommonService.ResponseErrorInfo("00000010");
                }
                #region 记录操作日志

                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                #endregion
                // Echoes the stored path back as the success message.
                return CommonService.ResponseSuccessInfo(uploadFile);
            }
        }
        #endregion

        #region 获取Model模版
        /// <summary>
        /// 获取Model模版
        /// </summary>
        /// <param name="C025004">Model文件地址</param>
        /// <returns></returns>
        public string GetWorkPermitModel(string C025004)
        {
            using (NHDbContext context = new NHDbContext())
            {
                //读取Model文件
                string path = global::System.Web.HttpContext.Current.Server.MapPath("~");
                // Uses the last "UploadFiles" occurrence, so any prefix such as a host or other
                // folders before it is discarded. A null C025004 throws here.
                int startIndex = C025004.LastIndexOf("UploadFiles");
                if (startIndex < 0) return CommonService.ResponseErrorInfo("00000007");
                C025004 = C025004.Substring(startIndex, C025004.Length - startIndex);
                // GetFullPath resolves ".." segments, so the check below compares the final
                // location.
                string file = Path.GetFullPath(path + C025004);
                // Rejects any path that, once resolved, does not lie inside the UploadFiles folder
                // under the site root.
                if (!file.StartsWith(Path.GetFullPath(path + "UploadFiles") + Path.DirectorySeparatorChar, StringComparison.Ordinal)) return CommonService.ResponseErrorInfo("00000007");
                string line;
                string Content = "";
                using (StreamReader reader = new StreamReader(file, global::System.Text.Encoding.GetEncoding("utf-8")))
                {
                    // Lines are joined without separators, so the line breaks of the file are
                    // dropped from Content.
                    while ((line = reader.ReadLine()) != null)
                    {
                        Content += line;
                    }
                    reader.Close();
                }

                // The file text is returned in the message field with status 0.
                var ResultModel = new BaseResponseModel() { status = 0, message = Content };
                return JsonHelper.JsonConvertString(ResultModel);
            }
        }
        #endregion

        /// <summary>
        /// Bracket-quotes a SQL identifier: surrounding spaces are trimmed and each "]" is doubled,
        /// so "a]b" becomes "[a]]b]".
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + name.Trim().Replace("]", "]]") + "]";
        }

    }
}
