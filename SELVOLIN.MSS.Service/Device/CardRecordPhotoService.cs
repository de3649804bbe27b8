/*
 * Lists swipe photo records as paged JSON and exports a chosen set of columns to an Excel file,
 * returning a download URL for it. Both public methods open their own NHDbContext and build SQL
 * over a UNION ALL of B010 and B011, then rewrite "dbo." to UnionNameDB. The listing splices the
 * caller's where and model columns into the text. The export first checks the caller's column keys
 * and aliases with IsColumnList, because they are concatenated into the SELECT. It writes the file
 * before logging the operation.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.IService.Device;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Service.System;
using System.IO;
using System.Linq;
using System.Data.SqlClient;
using System;
using System.Text.RegularExpressions;

namespace SELVOLIN.MSS.Service.Device
{
    /// <summary>
    /// Lists and exports swipe photo records drawn from both B010 and B011.
    /// </summary>
    public class CardRecordPhotoService : ICardRecordPhotoService
    {
        // Globals.UnionNameDB用以区分链接服务器的系统查询Sql语句修改存储过程修改视图修改函数
        private string UnionNameDB = BaseGlobals.UnionNameDB;

        /// <summary>
        /// Keys may be dotted identifiers and names must be single tokens; every entry must match
        /// or the export is refused.
        /// </summary>
        private static bool IsColumnList(string[] keys, string[] names)
        {
            // A token must start with a letter or underscore, so "1abc" or "x;y" fail, while
            // "B010002" and "[Swipe Time]" pass.
            const string part = @"(?:[\p{L}_][\p{L}\p{N}_@$#]*|\[[^\]]+\])";
            // Anchoring with ^ and $ makes the whole entry match. For example "a.B010002" passes
            // as a key but fails the single-token name pattern because of its dot.
            var keyPattern = new Regex("^" + part + @"(?:\." + part + ")*$");
            var namePattern = new Regex("^" + part + "$");
            // Split never returns an empty array, but an empty entry such as the middle of "a,,b"
            // matches neither pattern and rejects the list.
            return keys.All(k => keyPattern.IsMatch(k.Trim())) && names.All(n => namePattern.IsMatch(n.Trim()));
        }

        /// <summary>
        /// 卡内照片表格数据
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public string GetCardRecordPhotoTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext context = new NHDbContext())
            {
                // The model's column list is edited as plain text by the Replace calls that
                // follow.
                var modelColumns = ConvertModelHelper.GetModeColumns<CardRecordPhotoResponseTableData>();
                // a.ID is selected explicitly, so the model's ID column is removed.
                modelColumns = modelColumns.Replace(",ID", "");
                // If CreateTime is the last column it has no trailing comma and stays unqualified.
                modelColumns = modelColumns.Replace("CreateTime,", "a.CreateTime,"); //CreateTime修改为a.CreateTime
                int totalRecord = 0;
                // A UNION takes its column names from its first SELECT, so a.B010002 and a.B010004
                // also carry B011's values. The where text is appended directly after the last
                // join condition, so it must begin with a space.
                string sqlStr = string.Format(@"SELECT a.ID,{0} 
                                                      FROM (SELECT CreateTime,ID,B002ID,C002ID,B010001,B010002,B010003,B010004,B010005,B010006,B010007,B010008,B010009,B010010,B010011,B010012 FROM B010(NOLOCK) 
	                                                        UNION ALL 
	                                                        SELECT CreateTime,ID,B002ID,C002ID,B011001,B011002,B011003,B011004,B011005,B011006,B011007,B011008,B011009,B011010,B011011,B011012 FROM B011(NOLOCK)) a 
			                                          LEFT JOIN dbo.C002 b ON a.C002ID=b.ID
			                                          LEFT JOIN dbo.C001 c ON b.C001ID=c.ID
			                                          LEFT JOIN B016 d ON a.B010002=d.B016001" + where, modelColumns);
                // Only the "dbo." tables are redirected to UnionNameDB.
                sqlStr = sqlStr.Replace("dbo.", UnionNameDB);

                // pageIndex and pageSize are not passed to the helper. It fills totalRecord by ref
                // with the full count.
                var dataList = SQLHelper<CardRecordPhotoResponseTableData>.sqlQueryString(context, sqlStr, where, ref totalRecord, parameters).ToList();

                // For example, 45 records with pageSize 20 give 45 / 20 = 2 plus 1 for the
                // remainder, so 3 pages. A pageSize of 0 throws DivideByZeroException.
                var model = new CardRecordPhotoResponseTableModel
                {
                    pageIndex = pageIndex,
                    totalPage = totalRecord / pageSize + (totalRecord % pageSize > 0 ? 1 : 0),
                    totalRecords = totalRecord,
                    data = dataList
                };

                return JsonHelper.JsonConvertString(model);
            }
        }

        /// <summary>
        /// 导出卡内记录照片表格数据
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="excelExportFile"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <param name="webApiUrl"></param>
        /// <returns></returns>
        public string ExportCardRecordPhotoTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {
            using (NHDbContext context = new NHDbContext())
            {
                #region 导出excel表格
                // The @fieldKeys and @fieldNames parameters must both be supplied, otherwise
                // .Value throws.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                // This check runs before any SQL is built, so an empty selection touches neither
                // the database nor the file system.
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }

                // For example, "a.B010002,CreateTime" splits into two keys that pair with two
                // names by position.
                var arrFieldKeys = fieldKeys.Split(',');
                var arrFieldNames = fieldNames.Split(',');
                // A count mismatch would shift every alias onto the wrong column.
                if (arrFieldKeys.Count() != arrFieldNames.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }
                if (!IsColumnList(arrFieldKeys, arrFieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }

                var fieldKeyAlias = "";
                for (var i = 0; i < arrFieldKeys.Count(); i++)
                {
                    // With names "CardNo,SwipeTime", the loop yields "a.B010002 as
                    // CardNo,CreateTime as SwipeTime,". The prefixing step below then turns the
                    // second pair into "a.CreateTime as SwipeTime".
                    fieldKeyAlias += arrFieldKeys[i] + " as " + arrFieldNames[i] + ",";
                }
                // Only a key written exactly as "CreateTime" is qualified with a; an alias named
                // CreateTime stays as it is.
                fieldKeyAlias = ("," + fieldKeyAlias).Replace(",CreateTime as ", ",a.CreateTime as ").Substring(1);
                // Here C001 is joined through a.B010004 rather than through b.C001ID as in the
                // listing, and the B016 alias is d. Export keys must use the aliases of this
                // query.
                var sqlStr = string.Format(@"SELECT {0} 
                                                      FROM (SELECT CreateTime,ID,B002ID,C002ID,B010001,B010002,B010003,B010004,B010005,B010006,B010007,B010008,B010009,B010010,B010011,B010012 FROM B010(NOLOCK) 
	                                                        UNION ALL 
	                                                        SELECT CreateTime,ID,B002ID,C002ID,B011001,B011002,B011003,B011004,B011005,B011006,B011007,B011008,B011009,B011010,B011011,B011012 FROM B011(NOLOCK)) a 
			                                          LEFT JOIN dbo.C002 b ON a.C002ID=b.ID
			                                          LEFT JOIN dbo.C001 c ON a.B010004=c.C001001
			                                          LEFT JOIN B016 d ON a.B010002=d.B016001" + where, fieldKeyAlias.TrimEnd(','));
                sqlStr = sqlStr.Replace("dbo.", UnionNameDB);

                // The non-generic helper receives no paging arguments and returns a table, so
                // every matching row is exported.
                var dataTable = SQLHelper.sqlQueryString(context.Database, sqlStr, parameters);
                // With no rows the method returns before writing a file or logging anything.
                if (dataTable == null || dataTable.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }

                // arrFieldNames, the same aliases used in the SELECT, are passed along with the
                // rows.
                var buffer = ExcelExportHelper.ExportExcel(dataTable, "03090001", false, arrFieldNames); //获取二进制数据
                // FileMode.Create overwrites any existing file.
                using (FileStream fsObj = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fsObj.Write(buffer, 0, buffer.Length); //写入excel文件
                    fsObj.Flush();
                    fsObj.Close();
                }

                // The log entry is added only after the file has been written. An exception from
                // the write leaves no entry.
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                // The file path must contain "ExcelExport", otherwise Substring throws; the part
                // from there on becomes the download URL.
                return CommonService.ResponseSuccessInfo($@"{webApiUrl}/{excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace(@"\", "/")}");
                #endregion
            }
        }
    }
}
