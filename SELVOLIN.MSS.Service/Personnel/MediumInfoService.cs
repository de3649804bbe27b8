/*
 * Reads and changes card records (C005) and fingerprint records (C008) that hang off C002 rows,
 * and returns every result as a JSON string. The JSON comes either from JsonHelper or from a
 * CommonService success or error code. Queries build SQL text around fixed joins of C002, C003,
 * C001 and C005, and take column lists from response models through ConvertModelHelper. Most
 * writes follow one order: validate the input, change the card or fingerprint rows, add a C010
 * record and save it so it gets an ID, then call PersonnelTriggerService.PersonelTrigger with that
 * ID and an A or D action, add an operation log, and commit. SendMediumInfoByCard,
 * SetMediumInfoByCardLoss and SetPersonnelEntryFingerprint wrap this in a transaction. The other
 * writes save step by step.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Common.Security;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.Entity.System;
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
    /// Has no fields. Every method creates and disposes its own NHDbContext, so calls share no
    /// state and need no set order.
    /// </summary>
    public class MediumInfoService : IMediumInfoService
    {
        /// <summary>
        /// 获取载体信息列表
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public string GetMediumInfoTable(string where, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            // The caller's where must already start with a WHERE clause, because the filter on
            // b.C003001 is appended with AND. The combined text is both appended to the SELECT and
            // handed to SQLHelper on its own.
            using (NHDbContext dbContext = new NHDbContext())
            {
                where += " AND b.C003001=1";
                int total = 0;
                string sqlCommand = @"SELECT 
		                              a.ID,
                                      a.C002001,
	                                  a.C002002,
	                                  b.C003001,
	                                  b.C003004,
	                                  b.C003005,
                                      b.C003015,
	                                  b.C003016,
                                      d.C005001,
	                                  d.C005003,
	                                  d.C005006,
	                                  d.C005007,
	                                  d.C005008,
                                      d.C005009,  
	                                  d.C005010
                                  FROM dbo.C002(NOLOCK) a
                                  LEFT JOIN dbo.C003(NOLOCK) b ON b.C002ID = a.ID
                                  LEFT JOIN dbo.C001(NOLOCK) c ON a.C001ID = c.ID
                                  LEFT JOIN dbo.C005(NOLOCK) d ON d.C002ID = a.ID " + where;
                // SQLHelper returns the row count through the ref total, and that count drives the
                // page math below.
                List<MediumInfoResponseTableData> data = SQLHelper<MediumInfoResponseTableData>.sqlQueryString(dbContext, sqlCommand, where, ref total, parameters,false,"","",false,"").ToList();
                // totalPage rounds up. For example, 45 rows with pageSize 20 give 45/20 = 2, plus
                // 1 for the remainder of 5, so 3 pages. pageSize must not be zero, or the division
                // throws.
                return JsonHelper.JsonConvertString(new MediumInfoResponseTableModel
                {
                    pageIndex = pageIndex,
                    totalPage = total / pageSize + (total % pageSize > 0 ? 1 : 0),
                    totalRecords = total,
                    data = data
                });
            }
        }
        /// <summary>
        /// 导出查询结果
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="excelExportFile"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string ExportMediumInfoTable(string where, SqlParameter[] parameters, string excelExportFile, string Operator, string OperatorIP, string interfacePath,string webApiUrl)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                // The export's column keys and header names arrive inside the parameter array as
                // comma-separated strings under @fieldKeys and @fieldNames. Both must be present
                // and non-empty.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return CommonService.ResponseErrorInfo("00000004");
                }
                string[] keys = fieldKeys.Split(',');
                string[] names = fieldNames.Split(',');
                // Keys and names are paired by position, so the two lists must have the same
                // number of entries. For example, three keys with two names are refused.
                if (keys.Count() != names.Count())
                {
                    return CommonService.ResponseErrorInfo("00000005");
                }
                string columns = "";
                for (int i = 0; i < keys.Count(); i++)
                {
                    // Each key is bracketed part by part, and each name is bracketed with any ]
                    // doubled. Key a.C002001 with name Code gives [a].[C002001] as [Code], and the
                    // final trailing comma is trimmed below.
                    columns += QuoteColumnKey(keys[i]) + " as [" + names[i].Replace("]", "]]") + "],";
                }
                // The joins and aliases match the list query, so keys such as b.C003004 or
                // d.C005003 resolve. The where text is appended directly after a.ID with no space,
                // so it must begin with one. This query does not add the C003001 filter that the
                // list query adds.
                string sqlCommand = "SELECT " + columns.TrimEnd(',') + " FROM  dbo.C002(NOLOCK) a  LEFT JOIN dbo.C003(NOLOCK) b ON b.C002ID = a.ID  LEFT JOIN dbo.C001(NOLOCK) c ON a.C001ID = c.ID LEFT JOIN dbo.C005(NOLOCK) d ON d.C002ID = a.ID" + where;
                DataTable dt = SQLHelper.sqlQueryString(dbContext.Database, sqlCommand, parameters);
                // An empty result returns an error code instead of writing an empty workbook.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return CommonService.ResponseErrorInfo("00000006");
                }
                var fileContent = ExcelExportHelper.ExportExcel(dt, "02050001", false, names);
                // FileMode.Create replaces any file already at excelExportFile. The bytes are
                // written only after the workbook has been built in memory.
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(fileContent, 0, fileContent.Length);
                    fs.Flush();
                    fs.Close();
                }

                // The operation log is written only after the file exists on disk.
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                // The returned link is the file path from ExcelExport onward, with backslashes
                // turned into slashes. A path D:\web\ExcelExport\a.xlsx with base URL U gives
                // U/ExcelExport/a.xlsx. A path without ExcelExport makes IndexOf return -1, and
                // Substring then throws.
                return CommonService.ResponseSuccessInfo(webApiUrl +"/"+ excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace(@"\", @"/"));
            }
        }
        /// <summary>
        /// 将字段键（如 a.C002001）转换为带方括号的标识符
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string QuoteColumnKey(string key)
        {
            // Splits on dots, trims each part, doubles any ] and wraps the part in brackets. So
            // a.C002001 becomes [a].[C002001], and x]y becomes [x]]y].
            return string.Join(".", key.Split('.').Select(p => "[" + p.Trim().Replace("]", "]]") + "]"));
        }
        /// <summary>
        /// 查看指定卡片信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetMediumInfoByCard(int ID)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                string modelColumn = ConvertModelHelper.GetModeColumns<MediumInfoResponseGetData>();
                // Only names preceded by a comma are rewritten. ID is qualified to a.ID because a,
                // b, c and d all expose ID columns in these joins. C005ID is read from c.ID under
                // that alias, since c is C005 in this query.
                modelColumn = modelColumn.Replace(",ID", ",a.ID").Replace(",C005ID", ",c.ID[C005ID]");
                // The aliases differ from the list query: here c is C005 and d is C001. ID is an
                // int, so the interpolated filter holds only digits. FirstOrDefault yields null
                // data when no C002 row matches.
                MediumInfoResponseGetData data = dbContext.Database.SqlQuery<MediumInfoResponseGetData>($"SELECT {modelColumn} FROM dbo.C002(NOLOCK) a LEFT JOIN dbo.C003(NOLOCK) b ON b.C002ID=a.ID LEFT JOIN dbo.C005(NOLOCK) c ON c.C002ID=a.ID LEFT JOIN dbo.C001(NOLOCK) d ON a.C001ID=d.ID WHERE a.ID={ID}").FirstOrDefault();
                return JsonHelper.JsonConvertString(new MediumInfoResponseGetModel()
                {
                    data = data
                });
            }
        }
        /// <summary>
        /// 获取指定人员的卡片变更记录列表
        /// </summary>
        /// <param name="C002ID"></param>
        /// <returns></returns>
        public string GetMediumInfoHistoryTable(int C002ID)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                // C002ID is an int, so the WHERE text contains only its digits.
                string where = " WHERE a.C002ID=" + C002ID;
                string sqlCommand = @"SELECT 
		                              a.ID,
                                      a.C006002,    
	                                  a.C006005,
	                                  a.C006006,
                                      b.C002001,
	                                  b.C002002,
	                                  c.C003016,
	                                  c.C003004,
	                                  c.C003001
                                  FROM dbo.C006(NOLOCK) a
                                  LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID = b.ID
                                  LEFT JOIN dbo.C003(NOLOCK) c ON c.C002ID = b.ID" + where;
                // The rows are C006 entries for one C002 row. SendMediumInfoByCard writes one each
                // time it replaces an existing card.
                List<MediumInfoHistoryResponseTableData> data = dbContext.Database.SqlQuery<MediumInfoHistoryResponseTableData>(sqlCommand).ToList();
                return JsonHelper.JsonConvertString(new MediumInfoHistoryResponseTableModel()
                {
                    data = data
                });
            }
        }
        /// <summary>
        /// 下卡操作
        /// </summary>
        /// <param name="insertColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string SendMediumInfoByCard(string insertColumn,string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath, string Sector)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                // All changes below share one transaction. Early error returns leave it
                // uncommitted, so disposing it at the end of the using discards any work already
                // done. The catch rolls back explicitly.
                using (var dbTransaction = dbContext.Database.BeginTransaction())
                {
                    try
                    {
                        if (parameters == null || parameters.Count() <= 0 || string.IsNullOrEmpty(Operator))
                        {
                            return CommonService.ResponseErrorInfo("00000015");
                        }
                        // Each parameter is looked up by name. If one is missing, reading .Value
                        // throws a NullReferenceException, and the catch turns it into an error
                        // response.
                        int C002ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@C002ID").Value.ToString());
                        C002 c002Model = dbContext.C002.SingleOrDefault(x => x.ID == C002ID);
                        //是否存在C002
                        if (c002Model == null)
                        {
                            return CommonService.ResponseErrorInfo("02050002");
                        }
                        //获取卡工厂等参数
                        A011 a011Model = dbContext.A011.FirstOrDefault();
                        // chipType falls back to 0 when there is no A011 row or its ID is not
                        // positive. The values 0, 1 and anything else select the three conversions
                        // below.
                        int chipType = a011Model != null && a011Model.ID > 0 ? a011Model.A011004 : 0;
                        string C005002 = parameters.FirstOrDefault(x => x.ParameterName == "@C005002").Value.ToString();
                        string C005003 = parameters.FirstOrDefault(x => x.ParameterName == "@C005003").Value.ToString();
                        //是否存在C005
                        if (dbContext.C005.Where(x => x.C002ID == c002Model.ID).FirstOrDefault() == null)
                        {
                            //检查操作前的值是否已存在
                            if (dbContext.C005.Count(x => x.C005002 == C005002) > 0)
                            {
                                return CommonService.ResponseErrorInfo("02050003");
                            }
                            if (!string.IsNullOrEmpty(C005003))
                            {
                                if (dbContext.C005.Count(x => x.C005003 == C005003) > 0)
                                {
                                    return CommonService.ResponseErrorInfo("02050004");
                                }
                            }
                        }
                        // In every case the request is refused when a C005 row already holds this
                        // C005003 with C005006 at 0. New cards are given 0 and un-losing restores
                        // it. Rows set to 1 by a loss or 2 by a logout do not block.
                        if (dbContext.C005.Where(x => x.C005003 == C005003 && x.C005006 == 0).FirstOrDefault() != null)
                        {
                            return CommonService.ResponseErrorInfo("02050003");
                        }
                        //下卡动作会根据卡类型进行操作
                        //三指和ID卡按 UID转换方法进行转换
                        string C005004 = "";
                        // Chip types 0 and 1 read C005002 as a decimal unsigned integer.
                        // uint.Parse throws on anything else, and the catch reports it after
                        // rollback.
                        uint C005002Uint = chipType == 0 || chipType == 1 ? uint.Parse(C005002) : 0;
                        // Type 0 splits the number into its high and low 16 bits and zero-pads
                        // each to five digits. For example, 123456789 gives 1883 and 52501, so
                        // C005004 becomes 0188352501.
                        if (chipType == 0)
                        {
                            string firstPart = "00000" + (C005002Uint / 65536);
                            string secondPart = "00000" + (C005002Uint % 65536);
                            C005004 = firstPart.Substring(firstPart.Length - 5) + secondPart.Substring(secondPart.Length - 5);
                        }
                        //正证是 通过16进制字符串反转转成10进制
                        else if (chipType == 1)
                        {
                            // Type 1 left-pads the lowercase hex form to eight digits. For
                            // example, 123456789 becomes 075bcd15.
                            string hex = ("00000000" + Convert.ToString(C005002Uint, 16)).Substring(("00000000" + Convert.ToString(C005002Uint, 16)).Length - 8);//转为16进制字符串
                            // Bytes are swapped within each 16-bit half: 15cd = 5581 for the low
                            // half and 5b07 = 23303 for the high half. They are joined without
                            // padding into 558123303.
                            string reversedLow = hex.Substring(6, 2) + hex.Substring(4, 2);
                            string reversedHigh = hex.Substring(2, 2) + hex.Substring(0, 2);
                            C005004 = Convert.ToInt32(reversedLow, 16).ToString() + Convert.ToInt32(reversedHigh, 16).ToString();
                            // This chip type always stores sector 0, overriding the Sector
                            // argument.
                            Sector = "0";
                        }
                        else //通达是以16进制字符串的方式进行转换
                        {
                            // Other chip types read C005002 as at least eight hex digits in two
                            // 16-bit groups. For example, 0A1B2C3D gives 2587 and 11325, padded to
                            // 0258711325. Shorter text makes Substring throw.
                            string firstPart = (Convert.ToInt32(C005002.Substring(0, 2), 16) * 256 + Convert.ToInt32(C005002.Substring(2, 2), 16)).ToString();
                            string secondPart = (Convert.ToInt32(C005002.Substring(4, 2), 16) * 256 + Convert.ToInt32(C005002.Substring(6, 2), 16)).ToString();
                            string firstPart0 = "00000" + firstPart;
                            string secondPart0 = "00000" + secondPart;
                            C005004 = firstPart0.Substring(firstPart0.Length - 5) + secondPart0.Substring(secondPart0.Length - 5);
                        }
                        // The computed value is written back into the @C005004 parameter, and the
                        // new C005 row reads it from there.
                        parameters.FirstOrDefault(x => x.ParameterName == "@C005004").Value = C005004;
                        // SingleOrDefault throws if the C002 row has more than one C005 row. With
                        // exactly one, the old card is deleted, archived and logged before the new
                        // card is added.
                        C005 c005Model = dbContext.C005.SingleOrDefault(x => x.C002ID == c002Model.ID);
                        if (c005Model != null)
                        {
                            //首先删除C005数据
                            string deleteCommand = string.Format("DELETE FROM dbo.C005 WHERE C002ID ={0}", c002Model.ID);
                            // The delete runs as raw SQL by C002ID. The already loaded c005Model
                            // keeps the old values needed for the C006 archive row.
                            int deleteCounts = dbContext.Database.ExecuteSqlCommand(deleteCommand);
                            if (deleteCounts <= 0)
                            {
                                LogHelper.Error($"SendMediumInfoByCard===》{deleteCommand}", null);
                                return CommonService.ResponseErrorInfo("00000013");
                            }
                            //再添加C006记录
                            dbContext.C006.Add(new C006()
                            {
                                C002ID = c005Model.C002ID,
                                C006001 = c005Model.C005001,//扇区
                                C006002 = c005Model.C005002,//UID
                                C006003 = c005Model.C005003,//卡号
                                C006004 = c005Model.C005004,//UGUID
                                C006005 = c005Model.C005013,//启用时间
                                C006006 = c005Model.C005014,//结束时间
                                C006007 = 2,//变更状态 有效变无效 2
                                C006008 = c005Model.C005012, //卡工厂GUID
                                Creator = Operator,
                                CreateTime = DateTime.Now
                            });
                            // This save writes the C006 archive row, with C006007 set to 2. A
                            // count of zero is treated as failure.
                            if (dbContext.SaveChanges() <= 0)
                            {
                                return CommonService.ResponseErrorInfo("00000009");
                            }
                            C010 c010CancelModel = new C010()
                            {
                                C002ID = C002ID,//C002IID
                                C010001 = 2,//操作类型 下卡
                                C010002 = c005Model == null ? "" : c005Model.C005003,//Old卡号
                                C010003 = C005003,//New卡号
                                C010004 = 0,//是否发生Trigger
                                C010005 = "注销卡",//备注
                                Creator = Operator,
                                CreateTime = DateTime.Now
                            };
                            dbContext.C010.Add(c010CancelModel);
                            // Saving before the trigger call gives c010CancelModel its database
                            // ID, which PersonelTrigger receives.
                            if (dbContext.SaveChanges() <= 0)
                            {
                                return CommonService.ResponseErrorInfo("00000017");
                            }
                            // The removed card is sent with action D before the new card is sent
                            // with action A below.
                            PersonnelTriggerService.PersonelTrigger(dbContext, "M", c010CancelModel.ID, C002ID, "D", 0, Operator);
                        }
                        // The new card starts with C005006 through C005011 at 0. C005012, C005013
                        // and C005014 come from parameters, and the last two are parsed as dates,
                        // so bad date text throws into the catch.
                        dbContext.C005.Add(new C005()
                        {
                            C002ID = c002Model.ID,
                            C005001 = Convert.ToInt32(Sector),
                            C005002 = C005002,
                            C005003 = C005003,
                            C005004 = parameters.FirstOrDefault(x => x.ParameterName == "@C005004").Value.ToString(),
                            C005005 = DateTime.Now,
                            C005006 = 0,
                            C005007 = 0,
                            C005008 = 0,
                            C005009 = 0,
                            C005010 = 0,
                            C005011 = 0,
                            C005012 = parameters.FirstOrDefault(x => x.ParameterName == "@C005012").Value.ToString(),
                            C005013 = Convert.ToDateTime(parameters.FirstOrDefault(x => x.ParameterName == "@C005013").Value.ToString()),
                            C005014 = Convert.ToDateTime(parameters.FirstOrDefault(x => x.ParameterName == "@C005014").Value.ToString()),
                            Creator = Operator,
                            CreateTime = DateTime.Now
                        });
                        if (dbContext.SaveChanges() <= 0)
                        {
                            return CommonService.ResponseErrorInfo("00000009");
                        }
                        // C010002 holds the replaced card's C005003, or an empty string when the
                        // C002 row had no card before.
                        C010 c010Model = new C010()
                        {
                            C002ID = C002ID,//C002IID
                            C010001 = 2,//操作类型 下卡
                            C010002 = c005Model == null ? "" : c005Model.C005003,//Old卡号
                            C010003 = C005003,//New卡号
                            C010004 = 0,//是否发生Trigger
                            C010005 = "变更卡号",//备注
                            Creator = Operator,
                            CreateTime = DateTime.Now
                        };
                        dbContext.C010.Add(c010Model);
                        if (dbContext.SaveChanges() <= 0)
                        {
                            return CommonService.ResponseErrorInfo("00000017");
                        }
                        // c010Model.ID was filled by the save above. Whatever PersonelTrigger does
                        // through this dbContext is committed or rolled back together with the
                        // card changes.
                        PersonnelTriggerService.PersonelTrigger(dbContext, "M", c010Model.ID, C002ID, "A", 0, Operator);
                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        dbTransaction.Commit();
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        dbTransaction.Rollback();
                        // Any exception rolls back the whole operation and returns the exception
                        // message with a 失败 prefix.
                        return CommonService.ResponseErrorInfo("失败：" + ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// 卡片挂失
        /// </summary>
        /// <param name="insertColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string SetMediumInfoByCardLoss(string insertColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                using (var dbTransaction = dbContext.Database.BeginTransaction())
                {
                    try
                    {
                        if (parameters == null || parameters.Count() <= 0 || string.IsNullOrEmpty(Operator))
                        {
                            return CommonService.ResponseErrorInfo("00000015");
                        }
                        // @ID here is a C005 row ID, not a C002 ID. The owning C002 row is found
                        // from the card.
                        int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@ID").Value.ToString());
                        C005 c005Model = dbContext.C005.SingleOrDefault(x => x.ID == ID);
                        if (c005Model == null)
                        {
                            return CommonService.ResponseErrorInfo("02050005");
                        }
                        //确保上卡的人是存在
                        C002 c002Model = dbContext.C002.SingleOrDefault(x => x.ID == c005Model.C002ID);
                        if (c002Model == null)
                        {
                            return CommonService.ResponseErrorInfo("02050002");
                        }
                        // @A004003 is the text checked against the operator's stored A004003.
                        // @C007001 selects the action taken below.
                        string A004003 = parameters.FirstOrDefault(x => x.ParameterName == "@A004003").Value.ToString();
                        int C007001 = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@C007001").Value.ToString());
                        // The operator's A004 row must exist. A null result makes the next line
                        // throw, and the catch reports it.
                        A004 a004Model = dbContext.A004.FirstOrDefault(i => i.A004001 == Operator);
                        // Operators NHSYS and admin skip the check. Any other operator needs a
                        // stored A004003 that matches the supplied one, and a null stored value is
                        // refused with the same code.
                        if (a004Model.A004001 != "NHSYS" && a004Model.A004001 != "admin")
                        {
                            if (a004Model.A004003 != null)
                            {
                                if (!SHAHelper.CheckPasswordMatch(A004003, a004Model.A004003))
                                {
                                    return CommonService.ResponseErrorInfo("02050006");
                                }
                            }
                            else
                            {
                                return CommonService.ResponseErrorInfo("02050006");
                            }
                        }
                        // C007001 of 0 sets C005006 to 1 and sends trigger D. A value of 1 sets it
                        // back to 0 and sends A. Any other value changes no card and writes no
                        // C010 row, but the C007 row is still inserted.
                        if (C007001 == 0)
                        {
                            string updateCommand = "UPDATE dbo.C005 SET C005006=1,Updater=@Updater,UpdateTime=GETDATE() WHERE ID=@ID";
                            int updateCounts = dbContext.Database.ExecuteSqlCommand(updateCommand, new SqlParameter("@Updater", Operator), new SqlParameter("@ID", ID));
                            if (updateCounts <= 0)
                            {
                                LogHelper.Error($"SetMediumInfoByCardLoss===》{updateCounts}", null);
                                return CommonService.ResponseErrorInfo("00000010");
                            }
                            C010 c010Model = new C010()
                            {
                                C002ID = c005Model.C002ID,//C002IID
                                C010001 = 2,//操作类型 下卡
                                C010002 = c005Model == null ? "" : c005Model.C005003,//Old卡号
                                C010003 = c005Model == null ? "" : c005Model.C005003,//New卡号
                                C010004 = 0,//是否发生Trigger
                                C010005 = "挂失卡",//备注
                                Creator = Operator,
                                CreateTime = DateTime.Now
                            };
                            dbContext.C010.Add(c010Model);
                            // Saved before the trigger so that c010Model.ID holds the database ID.
                            if (dbContext.SaveChanges() <= 0)
                            {
                                return CommonService.ResponseErrorInfo("00000017");
                            }
                            PersonnelTriggerService.PersonelTrigger(dbContext, "M", c010Model.ID, c005Model.C002ID, "D", 0, Operator);
                        }
                        else if (C007001 == 1)
                        {
                            string updateCommand = "UPDATE dbo.C005 SET C005006=0,Updater=@Updater,UpdateTime=GETDATE() WHERE ID=@ID";
                            int updateCounts = dbContext.Database.ExecuteSqlCommand(updateCommand, new SqlParameter("@Updater", Operator), new SqlParameter("@ID", ID));
                            if (updateCounts <= 0)
                            {
                                LogHelper.Error($"SetMediumInfoByCardLoss===》{updateCounts}", null);
                                return CommonService.ResponseErrorInfo("00000010");
                            }
                            C010 c010Model = new C010()
                            {
                                C002ID = c005Model.C002ID,//C002IID
                                C010001 = 2,//操作类型
                                C010002 = c005Model == null ? "" : c005Model.C005003,//Old卡号
                                C010003 = c005Model == null ? "" : c005Model.C005003,//New卡号
                                C010004 = 0,//是否发生Trigger
                                C010005 = "解挂卡",//备注
                                Creator = Operator,
                                CreateTime = DateTime.Now
                            };
                            dbContext.C010.Add(c010Model);
                            // Saved before the trigger so that c010Model.ID holds the database ID.
                            if (dbContext.SaveChanges() <= 0)
                            {
                                return CommonService.ResponseErrorInfo("00000017");
                            }
                            PersonnelTriggerService.PersonelTrigger(dbContext, "M", c010Model.ID, c005Model.C002ID, "A", 0, Operator);
                        }
                        // @C002ID must exist in the array. It is overwritten with the card owner's
                        // ID so the C007 row points at the right C002 row.
                        parameters.FirstOrDefault(x => x.ParameterName == "@C002ID").Value = c005Model.C002ID;
                        // @A004003, is removed first so the checked text and its column stay out
                        // of the C007 insert. Removing the bare name first would leave a stray @
                        // in a values list containing @A004003,.
                        insertColumn = insertColumn.Replace("@A004003,", "").Replace("A004003,", "");
                        // insertColumn supplies everything after the table name. It must hold the
                        // column list and a values part that uses the same @ names as the
                        // parameters.
                        var insertCommand = string.Format("INSERT INTO dbo.C007 " + insertColumn);
                        if (dbContext.Database.ExecuteSqlCommand(insertCommand, parameters) <= 0)
                        {
                            LogHelper.Error($"SetMediumInfoByCardLoss===》{insertCommand}", null);
                            return CommonService.ResponseErrorInfo("00000009");
                        }

                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        dbTransaction.Commit();
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        dbTransaction.Rollback();
                        return CommonService.ResponseErrorInfo("失败：" + ex.Message);
                    }                              
                }
            }
        }
        /// <summary>
        /// 卡片注销
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string SetMediumInfoByCardLogout(int ID, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                C005 c005Model = dbContext.C005.SingleOrDefault(x => x.ID == ID);
                if (c005Model == null)
                {
                    return CommonService.ResponseErrorInfo("02050005");
                }
                // C005006 of 2 marks the card as logged out. This method runs without a
                // transaction, so the update stays in place even if the C010 save below fails.
                string updateCommand = "UPDATE dbo.C005 SET C005006=2,Updater=@Updater,UpdateTime=GETDATE() WHERE ID=@ID";
                int updateCounts = dbContext.Database.ExecuteSqlCommand(updateCommand, new SqlParameter("@Updater", Operator ?? ""), new SqlParameter("@ID", c005Model.ID));
                if (updateCounts > 0)
                {
                    //操作记录表C010--注销卡
                    C010 c010Model = new C010()
                    {
                        C002ID = c005Model.C002ID,//C002IID
                        C010001 = 2,//操作类型 下卡
                        C010002 =  c005Model.C005003,//Old卡号
                        C010003 = "",//New卡号
                        C010004 = 0,//是否发生Trigger
                        C010005 = "注销卡",//备注
                        Creator = Operator,
                        CreateTime = DateTime.Now
                    };
                    dbContext.C010.Add(c010Model);
                    if (dbContext.SaveChanges() <= 0)
                    {
                        return CommonService.ResponseErrorInfo("00000017");
                    }
                    // PersonelTrigger receives the ID assigned by the save above, with action A.
                    PersonnelTriggerService.PersonelTrigger(dbContext, "M", c010Model.ID, c005Model.C002ID, "A", 0, Operator);
                    OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                    return CommonService.ResponseSuccessInfo("00000003");
                }
                // Reached only when the update changed no row.
                LogHelper.Error($"SetMediumInfoByCardLogout===》{updateCommand}", null);
                return CommonService.ResponseErrorInfo("02050007");
            }
        }
        /// <summary>
        /// 检查人员入口卡
        /// </summary>
        /// <param name="C005003"></param>
        /// <returns></returns>
        public string CheckPersonnelEntryCard(string C005003)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                string modelColumn = ConvertModelHelper.GetModeColumns<PersonnelCardResponseCheckData>();
                // ID, Creator and CreateTime are qualified with a so they are read from C005. Only
                // names preceded by a comma are rewritten.
                modelColumn = modelColumn.Replace(",ID", ",a.ID").Replace(",Creator", ",a.Creator").Replace(",CreateTime", ",a.CreateTime");
                // The card number travels as a parameter. data stays null when no C005 row holds
                // it. C005006 is not filtered, so lost or logged-out cards are returned as well.
                PersonnelCardResponseCheckData data = dbContext.Database.SqlQuery<PersonnelCardResponseCheckData>("SELECT " + modelColumn + " FROM C005 a LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID = b.ID WHERE a.C005003=@C005003", new SqlParameter("@C005003", C005003)).FirstOrDefault();
                return JsonHelper.JsonConvertString(new PersonnelCardResponseCheckModel()
                {
                    data = data
                });
            }
        }
        /// <summary>
        /// 查看指定人员的指定卡片的绑定指纹
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetMediumInfoByFinger(int ID)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                string modelColumn = ConvertModelHelper.GetModeColumns<MediumInfoFingerResponseGetData>();
                string modelFinger = ConvertModelHelper.GetModeColumns<MediumInfoFingerData>();
                // Replace prefixes every occurrence of the text ID with a., wherever it appears in
                // the generated column list.
                modelColumn = modelColumn.Replace("ID", "a.ID");
                modelFinger = modelFinger.Replace("ID", "a.ID");
                // In this query a is C005, so ID selects the card itself. data is null when no
                // card matches.
                MediumInfoFingerResponseGetData data = dbContext.Database.SqlQuery<MediumInfoFingerResponseGetData>($"SELECT {modelColumn} FROM dbo.C005(NOLOCK) a LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID=b.ID LEFT JOIN dbo.C003(NOLOCK) c ON c.C002ID=b.ID WHERE a.ID={ID}").FirstOrDefault();
                // Here a is C008. The fingerprints belong to the C002 row that owns card ID,
                // reached through the C005 join.
                List<MediumInfoFingerData> c008List = dbContext.Database.SqlQuery<MediumInfoFingerData>($"SELECT {modelFinger} FROM dbo.C008(NOLOCK) a LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID=b.ID LEFT JOIN dbo.C005(NOLOCK) c ON c.C002ID=b.ID WHERE c.ID={ID}").ToList();
                return JsonHelper.JsonConvertString(new MediumInfoFingerResponseGetModel()
                {
                    data = data,
                    C008List = c008List
                });
            }
        }
        /// <summary>
        /// 设置绑定指
        /// </summary>
        /// <returns></returns>
        public string SetPersonnelEntryFingerprint(string insertColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                using (var dbTransaction = dbContext.Database.BeginTransaction())
                {
                    try
                    {
                        if (parameters == null || parameters.Count() <= 0 || string.IsNullOrEmpty(Operator))
                        {
                            return CommonService.ResponseErrorInfo("00000015");
                        }
                        // @C008001 is a comma list of integers, and @C008002 is paired with it by
                        // position. For example, 1,6 with p,q sets C008001 1 to p and 6 to q. A
                        // non-integer, or a @C008002 list with fewer entries, throws and is rolled
                        // back.
                        int[] C008001 = Array.ConvertAll<string, int>(parameters.FirstOrDefault(x => x.ParameterName == "@C008001").Value.ToString().Split(','), delegate (string s) { return int.Parse(s); });
                        string[] C008002 = parameters.FirstOrDefault(x => x.ParameterName == "@C008002").Value.ToString().Split(',');
                        int C002ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@C002ID").Value.ToString());
                        C002 c002Model = dbContext.C002.SingleOrDefault(x => x.ID == C002ID);                        
                        if (c002Model == null)//是否存在C002
                        {
                            return CommonService.ResponseErrorInfo("02050002");
                        }
                        int ID = 0;
                        string sqlCommand = "";
                        int counts = 0;
                        int c008001 = 0;
                        for (int i=0;i<C008001.Count();i++)
                        {
                            c008001 = C008001[i];
                            // An existing C008 row for this C002 row and C008001 value is updated
                            // in place. An ID of 0 means no such row exists, which leads to an
                            // insert.
                            ID = dbContext.C008.Where(y => y.C002ID == c002Model.ID && y.C008001 == c008001).Select(y => y.ID).FirstOrDefault();
                            if (ID > 0)
                            {
                                counts = dbContext.Database.ExecuteSqlCommand("UPDATE dbo.C008 SET C008002=@C008002,Updater=@operators,UpdateTime=GETDATE() WHERE ID = @ID",
                                    new List<SqlParameter>() {
                                        new SqlParameter("@C008002",C008002[i]),
                                        new SqlParameter("@operators",Operator),
                                        new SqlParameter("@ID", ID)
                                    }.ToArray());
                            }
                            else
                            {
                                // The insert selects from C002, so the new row takes its C002ID
                                // from the row found above.
                                sqlCommand = "INSERT INTO dbo.C008(C002ID,C008001,C008002,Creator,CreateTime)\r\n                                            SELECT ID,@C008001,@C008002,@Operator,GETDATE() FROM dbo.C002(NOLOCK) WHERE ID=@C002ID";
                                counts = dbContext.Database.ExecuteSqlCommand(sqlCommand,
                                    new List<SqlParameter>() {
                                        new SqlParameter("@C002ID",c002Model.ID),
                                         new SqlParameter("@C008001",C008001[i]),
                                          new SqlParameter("@C008002",C008002[i]),
                                        new SqlParameter("@Operator",Operator)
                                    }.ToArray());
                            }
                        }
                        // counts is overwritten on every pass, so this checks only the last
                        // statement's row count. Split always returns at least one entry, so the
                        // loop runs at least once or has already thrown.
                        if (counts <= 0)
                        {
                            LogHelper.Error($"SetPersonnelEntryFingerprint===》{sqlCommand}", null);
                            return CommonService.ResponseErrorInfo("02050008");
                        }
                        // The C010 row uses operation type 3 and puts all C008002 values, joined
                        // by commas, into C010003.
                        C010 c010Model = new C010()
                        {
                            C002ID = C002ID,//C002IID
                            C010001 = 3,//操作类型
                            C010002 = "",//Old卡号
                            C010003 = string.Join(",", C008002),//New卡号
                            C010004 = 0,//是否发生Trigger
                            C010005 = "变更指纹",//备注
                            Creator = Operator,
                            CreateTime = DateTime.Now
                        };
                        dbContext.C010.Add(c010Model);
                        if (dbContext.SaveChanges() <= 0)
                        {
                            return CommonService.ResponseErrorInfo("00000017");
                        }
                        PersonnelTriggerService.PersonelTrigger(dbContext, "M", c010Model.ID, C002ID, "A", 0, Operator);
                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        dbTransaction.Commit();
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        dbTransaction.Rollback();
                        // Failures carry code 02050008 followed by the exception message.
                        return CommonService.ResponseErrorInfo("02050008：" + ex.Message);
                    }
                 }
            }
        }
        /// <summary>
        /// 根据指纹ID删除指纹
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string DeleteMediumInfoFinger(int ID,string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext dbContext = new NHDbContext())
            { 
                // Only the C008 row with this ID is removed. No transaction, C010 record or
                // trigger is involved.
                C008 model= dbContext.C008.SingleOrDefault (x => x.ID==ID);
                if (model==null)
                {
                    return CommonService.ResponseErrorInfo("00000016");
                }
                // model.ID is an int, so the command text holds only digits.
                string deleteCommand = string.Format("DELETE FROM dbo.C008 WHERE ID ={0}",model.ID);
                if (dbContext.Database.ExecuteSqlCommand(deleteCommand) <= 0)
                {
                    LogHelper.Error($"DeleteMediumInfoFinger===》{deleteCommand}", null);
                    return CommonService.ResponseErrorInfo("00000013");
                }
                OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }
        /// <summary>
        /// 指定人员的信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetFingerprintInfo(int ID)
        {
            using (NHDbContext dbContext = new NHDbContext())
            {
                string modelColumn = ConvertModelHelper.GetModeColumns<FingerprintInfoResponseData>();
                // Replace prefixes every occurrence of the text ID with a., wherever it appears in
                // the generated column list.
                modelColumn = modelColumn.Replace("ID", "a.ID");
                // ID here is a C002 ID. The query returns every C008 row of that C002 row, or an
                // empty list when there are none.
                List<FingerprintInfoResponseData> data = dbContext.Database.SqlQuery<FingerprintInfoResponseData>($"SELECT {modelColumn} FROM dbo.C008(NOLOCK) a LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID=b.ID WHERE a.C002ID={ID}").ToList();
                return JsonHelper.JsonConvertString(new FingerprintInfoResponseModel()
                {
                    data = data
                });
            }
        }
    }
}
