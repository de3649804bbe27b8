/*
 * Reads and edits personnel rows held in table C002 and its linked C003 row, returning every
 * result as a JSON string built by JsonHelper or CommonService. The list and export queries join
 * C002 to C003 (and C001 for the list) and append a caller-built WHERE fragment plus a fixed
 * C003001=1 filter; the export also turns caller-chosen column keys into a quoted SELECT list,
 * writes an Excel file and returns its URL. The Modify methods check that the C002 row (and, for
 * some, the C003 row) exists, run an UPDATE from caller-supplied SET and WHERE fragments with
 * caller parameters, then write an operation log. The photo, departure and full-record edits also
 * add C010 rows, and the departure and full-record edits pass each new C010 ID to
 * PersonnelTriggerService. No state is kept between calls: each method opens and disposes its own
 * NHDbContext.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.SqlClient;
using SELVOLIN.MSS.IService.Personnel;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.Model;

namespace SELVOLIN.MSS.Service.Personnel
{
    /// <summary>
    /// Has no fields, so calls share nothing but the database; each public method opens its own
    /// context and returns either data JSON or a CommonService response string.
    /// </summary>
    public class PersonnelInfoService : IPersonnelInfoService
    {
        #region 查询功能
        /// <summary>
        /// 获取人员信息表格
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string GetPersonnelInfoTable(string where, SqlParameter[] parameters,int pageIndex,int pageSize)
        {
            // The caller's where fragment must already start a WHERE clause (for example " WHERE
            // 1=1 ..."), because " AND b.C003001=1" is appended to it and the result is
            // concatenated straight after the last JOIN.
            using (var db = new NHDbContext())
            {
                where += " AND b.C003001=1";
                // Filled by reference by SQLHelper.sqlQueryString and then used for paging: with
                // recordCount 45 and pageSize 20, totalPage is 45/20=2 plus 1 for the remainder 5,
                // giving 3; with 40 it is 2; with 0 it is 0, and a pageSize of 0 throws
                // DivideByZeroException.
                int recordCount = 0;
                // Although C003 is LEFT JOINed, the appended b.C003001=1 test is false for NULL,
                // so C002 rows with no matching C003 row never appear. NOLOCK reads without shared
                // locks and can return uncommitted rows.
                string sqlString = @"SELECT 
		                              a.ID,
                                      a.C002001,
	                                  a.C002002,
                                      c.C001001,
	                                  c.C001002,
                                      a.C002003,    
	                                  a.C002004,
	                                  a.C002005,
	                                  a.C002006,
	                                  a.C002007,
                                      a.C002008,    
	                                  a.C002009,
	                                  a.C002010,
	                                  a.C002011,
	                                  a.C002012,
                                      a.C002013,    
	                                  a.C002014,
	                                  a.C002015,
                                      a.C002016,
	                                  a.C002017,
                                      a.C002018,    
	                                  a.C002019,
	                                  a.C002020,
	                                  a.C002021,
	                                  a.C002022,
                                      a.C002023,    
	                                  a.C002024,
	                                  a.C002025,
	                                  b.C003001,
	                                  b.C003002,
	                                  b.C003004,
                                      b.C003005,
                                      b.C003006,
	                                  b.C003007,
	                                  b.C003008,
                                      b.C003009,
                                      b.C003010,
	                                  b.C003011,
	                                  b.C003012,
                                      b.C003013,
                                      b.C003014,
	                                  b.C003015,
                                      b.C003016
                                  FROM dbo.C002(NOLOCK) a
                                  LEFT JOIN dbo.C003(NOLOCK) b ON b.C002ID = a.ID
                                  LEFT JOIN dbo.C001(NOLOCK) c ON a.C001ID = c.ID" + where;

                //获取数据
                List<Model.Personnel.PersonnelInfoResponseTableData> personnelList = SQLHelper<Model.Personnel.PersonnelInfoResponseTableData>.sqlQueryString(db, sqlString, where, ref recordCount, parameters).ToList();
                //返回数据
                return Common.JsonHelper.JsonConvertString(new Model.Personnel.PersonnelInfoResponseTableModel()
                {
                    pageIndex = pageIndex,
                    totalPage = (recordCount / pageSize) + ((recordCount % pageSize) > 0 ? 1 : 0),
                    totalRecords= recordCount,
                    data = personnelList
                });
            }
        }
        #endregion

        #region 导出excel
        /// <summary>
        /// 导出excel
        /// </summary>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <param name="excelExportFile"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <param name="webApiUrl"></param>
        /// <returns></returns>
        public string ExportPersonnelInfoTable(string where, SqlParameter[] parameters, string excelExportFile , string Operator, string OperatorIP, string interfacePath, string webApiUrl)
        {


            // Builds an export from two comma lists carried inside the parameters array:
            // @fieldKeys (column references such as a.C002001) and @fieldNames (the matching
            // output headers), paired by position.
            using (var iContext = new SELVOLIN.MSS.Context.NHDbContext())
            {
                // Both parameters must be present in the array; FirstOrDefault returns null when
                // one is absent and the .Value access then throws NullReferenceException instead
                // of reaching the error response below.
                string fieldKeys = parameters.FirstOrDefault(t => t.ParameterName == "@fieldKeys").Value.ToString();
                string fieldNames = parameters.FirstOrDefault(t => t.ParameterName == "@fieldNames").Value.ToString();
                if (string.IsNullOrEmpty(fieldKeys) || string.IsNullOrEmpty(fieldNames))
                {
                    return global::SELVOLIN.MSS.Service.CommonService.ResponseErrorInfo("00000004");
                }
                string[] fieldKeyList = fieldKeys.Split(',');
                string[] fieldNameList = fieldNames.Split(',');
                // Keys and names are paired by index, so "a.C002001,b.C003004" with "Name,Dept"
                // gives two pairs; any count mismatch is rejected before SQL is built.
                if (fieldKeyList.Count() != fieldNameList.Count())
                {
                    return global::SELVOLIN.MSS.Service.CommonService.ResponseErrorInfo("00000005");
                }
                string selectKey = "";
                for (int i = 0; i < fieldKeyList.Count(); i++)
                {
                    // Each dotted part is trimmed and bracketed separately, so "a.C002001" becomes
                    // "[a].[C002001]" and a key without a dot becomes a single bracketed name.
                    string columnRef = string.Join(".", fieldKeyList[i].Split('.').Select(p => QuoteIdentifier(p.Trim())));
                    // Produces text like "[a].[C002001] as [Name]," for each pair; the trailing
                    // comma is removed by TrimEnd when the statement is assembled.
                    selectKey += columnRef + " as " + QuoteIdentifier(fieldNameList[i].Trim()) + ",";
                }
                where += " AND b.C003001=1";
                // Only C002 (alias a) and C003 (alias b) are joined here, so keys may refer only
                // to those aliases; the same C003001=1 filter as the list query is appended to
                // where just above.
                string sqlStr = "SELECT " + selectKey.TrimEnd(',') + " FROM dbo.C002(NOLOCK) a LEFT JOIN dbo.C003(NOLOCK) b ON b.C002ID = a.ID" + where;
                // The full parameters array, including @fieldKeys and @fieldNames, is passed along
                // with whatever the where fragment references.
                var dtSource = SELVOLIN.MSS.Context.SQLHelper.sqlQueryString(iContext.Database, sqlStr, parameters);

                // A null result and an empty table are both answered with the same error code, so
                // no file is written and no log entry is made for an empty export.
                if (dtSource == null || dtSource.Rows.Count < 1)
                {
                    return global::SELVOLIN.MSS.Service.CommonService.ResponseErrorInfo("00000006");
                }
                // fieldNameList is passed so the sheet is built with the same names used as column
                // aliases in the query.
                byte[] fileContent = SELVOLIN.MSS.Common.ExcelExportHelper.ExportExcel(dtSource, "02030001", false, fieldNameList);

                // FileMode.Create overwrites any existing file at excelExportFile, and the
                // directory must already exist.
                using (FileStream fs = new FileStream(excelExportFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(fileContent, 0, fileContent.Length);
                    fs.Flush();
                    fs.Close();
                }

                // Logged only after the file has been written; every earlier return skips the log.
                Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "","", interfacePath, OperatorIP);
                // The URL is everything from the first "ExcelExport" in the path with backslashes
                // turned to slashes, e.g. "D:\site\ExcelExport\p.xlsx" with webApiUrl "X" gives
                // "X/ExcelExport/p.xlsx"; a path without "ExcelExport" makes IndexOf return -1 and
                // Substring throw ArgumentOutOfRangeException.
                return SELVOLIN.MSS.Service.CommonService.ResponseSuccessInfo(webApiUrl + "/" + excelExportFile.Substring(excelExportFile.IndexOf("ExcelExport")).Replace("\\", "/"));
            }
        }

        private static string QuoteIdentifier(string name)
        {
            // Wraps a name in square brackets and doubles any closing bracket inside it, so "x]y"
            // becomes "[x]]y]" and stays one identifier.
            return "[" + name.Replace("]", "]]") + "]";
        }
        #endregion

        #region 编辑功能

        #region 人员信息查询（包括1.基本信息、2.聘任信息、3.教师资格、4.职员资格、5.执业资格、6.联系方式、7.学历经历、8.其他信息）
        /// <summary>
        /// 人员信息查询
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetPersonnelInfoByID(int ID)
        {
            // Returns one record merged from C002 and its C003 row, or an error response when no
            // C002 row has that ID.
            using (var db = new NHDbContext())
            {
                // The column list comes from the response model's properties, so adding a property
                // there adds a column to this SELECT and it must exist in C002 or C003.
                string fields = ConvertModelHelper.GetModeColumns<Model.Personnel.PersonnelInfoResponseGetData>();//获取所有查询和获取的字段
                // Both joined tables have an ID column, so the bare ID would be ambiguous; the
                // plain text Replace only matches when ID is preceded by a comma, so it also
                // rewrites any other column whose name starts with ID after a comma.
                fields = fields.Replace(",ID", ",a.ID");
                // ID is an int, so the concatenation can only add a numeric literal;
                // FirstOrDefault yields null when no row matches, which is handled below.
                Model.Personnel.PersonnelInfoResponseGetData personnelInfo = db.Database.SqlQuery<Model.Personnel.PersonnelInfoResponseGetData>("SELECT " + fields + @" FROM dbo.C002(NOLOCK) a LEFT JOIN dbo.C003(NOLOCK) b ON b.C002ID = a.ID  WHERE a.ID=" + ID).FirstOrDefault();
                if (personnelInfo == null)
                {
                    return Service.CommonService.ResponseErrorInfo("02030002");
                }
                //获取数据
                return Common.JsonHelper.JsonConvertString(new Model.Personnel.PersonnelInfoResponseGetModel()
                {
                    data = personnelInfo
                });
            }
        }
        #endregion

        #region 修改聘任信息
        /// <summary>
        /// 修改聘任信息
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ModifyPersonnelInfoTenure(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            // Updates the C003 row that belongs to a C002 row: the caller supplies the SET list, a
            // WHERE fragment and parameters that must include @id holding the C002 ID.
            using (var iContext = new SELVOLIN.MSS.Context.NHDbContext())
            {
                // A missing @id throws NullReferenceException and a non-numeric value throws
                // FormatException, both before any lookup.
                int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@id").Value.ToString());
                // SingleOrDefault returns null for no match and throws if more than one row
                // matches.
                C002 targetC002 = iContext.C002.SingleOrDefault(x => x.ID == ID);
                if (targetC002 == null)
                {
                    return Service.CommonService.ResponseErrorInfo("02030002");
                }

                // Also throws if several C003 rows share this C002ID, so one C003 row per person
                // is assumed.
                C003 targetC003 = iContext.C003.SingleOrDefault(x => x.C002ID == targetC002.ID);
                if (targetC003 == null)
                {
                    return Service.CommonService.ResponseErrorInfo("02030003");
                }

                where = where.Replace("  and id=@id", "  and ID=" + targetC003.ID);

                // The where fragment was rewritten just above so its "  and id=@id" test (two
                // leading spaces, exact case) points at the C003 row's own ID instead of the C002
                // ID; a fragment written any other way is left unchanged and compares C003.ID with
                // @id.
                int execute_result = iContext.Database.ExecuteSqlCommand("UPDATE C003 SET " + updateColumn + where, parameters);
                // ExecuteSqlCommand returns the number of affected rows, so a WHERE that matches
                // nothing is logged and reported as a failure.
                if (execute_result <= 0)
                {
                    Common.LogHelper.Error("ModifyPersonnelInfoTenure===》" + execute_result, null);
                    return Service.CommonService.ResponseErrorInfo("00000010");
                }

                // Only a successful update reaches the operation log.
                Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return Service.CommonService.ResponseSuccessInfo("00000003");
            }
        }
        #endregion

        #region 修改教师资格
        /// <summary>
        /// 修改教师资格
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ModifyPersonnelInfoCert(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            // Same flow as the C003 edit but updates C002 directly, so @id in the where fragment
            // already names the right row and no C003 lookup is needed.
            using (var iContext = new SELVOLIN.MSS.Context.NHDbContext())
            {
                int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@id").Value.ToString());
                C002 targetC002 = iContext.C002.SingleOrDefault(x => x.ID == ID);
                if (targetC002 == null)
                {
                    return Service.CommonService.ResponseErrorInfo("02030002");
                }

                // The existence check above gives a specific not-found code; a zero row count here
                // means the where fragment matched nothing.
                int execute_result = iContext.Database.ExecuteSqlCommand("UPDATE C002 SET " + updateColumn + where, parameters);
                if (execute_result <= 0)
                {
                    Common.LogHelper.Error("ModifyPersonnelInfoCert===》" + execute_result, null);
                    return Service.CommonService.ResponseErrorInfo("00000010");
                }

                Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return Service.CommonService.ResponseSuccessInfo("00000003");
            }
        }
        #endregion

        #region 修改职称资格
        /// <summary>
        /// 修改职员资格
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ModifyPersonnelInfoRole(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            // Same flow as ModifyPersonnelInfoTenure: finds the C003 row for @id, retargets the
            // where fragment to that row's ID and updates C003.
            using (var iContext = new SELVOLIN.MSS.Context.NHDbContext())
            {
                int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@id").Value.ToString());
                C002 targetC002 = iContext.C002.SingleOrDefault(x => x.ID == ID);
                if (targetC002 == null)
                {
                    return Service.CommonService.ResponseErrorInfo("02030002");
                }

                C003 targetC003 = iContext.C003.SingleOrDefault(x => x.C002ID == targetC002.ID);
                if (targetC003 == null)
                {
                    return Service.CommonService.ResponseErrorInfo("02030003");
                }

                where = where.Replace("  and id=@id", "  and ID=" + targetC003.ID);

                // Depends on the where rewrite just above to reach the C003 row rather than the
                // C002 ID.
                int execute_result = iContext.Database.ExecuteSqlCommand("UPDATE C003 SET " + updateColumn + where, parameters);
                if (execute_result <= 0)
                {
                    Common.LogHelper.Error("ModifyPersonnelInfoRole===》" + execute_result, null);
                    return Service.CommonService.ResponseErrorInfo("00000010");
                }

                Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return Service.CommonService.ResponseSuccessInfo("00000003");
            }
        }
        #endregion

        #region 联系方式
        /// <summary>
        /// 修改联系方式
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ModifyPersonnelInfoContact(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            // Same flow as ModifyPersonnelInfoCert: checks that the C002 row exists, then updates
            // C002 with the caller's fragments.
            using (var iContext = new SELVOLIN.MSS.Context.NHDbContext())
            {
                int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@id").Value.ToString());
                C002 targetC002 = iContext.C002.SingleOrDefault(x => x.ID == ID);
                if (targetC002 == null)
                {
                    return Service.CommonService.ResponseErrorInfo("02030002");
                }

                int execute_result = iContext.Database.ExecuteSqlCommand("UPDATE C002 SET " + updateColumn + where, parameters);
                if (execute_result <= 0)
                {
                    Common.LogHelper.Error("ModifyPersonnelInfoContact===》" + execute_result, null);
                    return Service.CommonService.ResponseErrorInfo("00000010");
                }

                Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return Service.CommonService.ResponseSuccessInfo("00000003");
            }
        }
        #endregion

        #region 修改学历经历
        /// <summary>
        /// 修改学历经历
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ModifyPersonnelInfoEducation(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            // Same flow as ModifyPersonnelInfoCert, updating C002 from the caller's SET and WHERE
            // fragments.
            using (var iContext = new SELVOLIN.MSS.Context.NHDbContext())
            {
                int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@id").Value.ToString());
                C002 targetC002 = iContext.C002.SingleOrDefault(x => x.ID == ID);
                if (targetC002 == null)
                {
                    return Service.CommonService.ResponseErrorInfo("02030002");
                }

                int execute_result = iContext.Database.ExecuteSqlCommand("UPDATE C002 SET " + updateColumn + where, parameters);
                if (execute_result <= 0)
                {
                    Common.LogHelper.Error("ModifyPersonnelInfoEducation===》" + execute_result, null);
                    return Service.CommonService.ResponseErrorInfo("00000010");
                }

                Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return Service.CommonService.ResponseSuccessInfo("00000003");
            }
        }
        #endregion

        #region 修改其他信息
        /// <summary>
        /// 修改其他信息
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ModifyPersonnelInfoOther(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            // Splits one edit across two tables: every SET item goes to C002 except C003025, which
            // is written separately to the person's C003 row.
            using (var iContext = new SELVOLIN.MSS.Context.NHDbContext())
            {
                int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@id").Value.ToString());
                // @C003025 must be present in parameters, or the .Value access throws before any
                // lookup.
                string isJobCertificate = parameters.FirstOrDefault(x => x.ParameterName == "@C003025").Value.ToString();
                C002 targetC002 = iContext.C002.SingleOrDefault(x => x.ID == ID);
                if (targetC002 == null)
                {
                    return Service.CommonService.ResponseErrorInfo("02030002");
                }

                C003 targetC003 = iContext.C003.SingleOrDefault(x => x.C002ID == targetC002.ID);
                if (targetC003 == null)
                {
                    return Service.CommonService.ResponseErrorInfo("02030003");
                }

                // Removes the C003 column from the C002 SET list; the match needs the exact text
                // ",C003025=@C003025", so the item is left in place if it is first in the list or
                // spaced differently.
                updateColumn = updateColumn.Replace(",C003025=@C003025", "");
                int execute_result = iContext.Database.ExecuteSqlCommand("UPDATE C002 SET " + updateColumn + where, parameters);
                if (execute_result <= 0)
                {
                    Common.LogHelper.Error("ModifyPersonnelInfoEducation===》" + execute_result, null);
                    return Service.CommonService.ResponseErrorInfo("00000010");
                }
                // A new SqlParameter is built because an ADO.NET parameter already added to the
                // previous command's collection cannot be added to another. The two updates share
                // no transaction and this row count is not checked, so if this call throws, the
                // C002 change above remains.
                iContext.Database.ExecuteSqlCommand("UPDATE C003 SET C003025=@C003025 WHERE ID=" + targetC003.ID, new SqlParameter("@C003025", isJobCertificate));

                Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return Service.CommonService.ResponseSuccessInfo("00000003");
            }
        }
        #endregion

        #region 修改个人照片
        /// <summary>
        /// 修改个人照片
        /// </summary>
        /// <param name="updateColumn"></param>
        /// <param name="where"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ModifyPersonnelInfoPhoto(string updateColumn, string where, SqlParameter[] parameters, string Operator, string OperatorIP, string interfacePath)
        {
            // Runs the C002 update and a C010 insert in one transaction so both persist together
            // or not at all.
            using (NHDbContext db = new NHDbContext())
            {
                // Early returns below leave without Commit; disposing an uncommitted transaction
                // rolls it back.
                using (var tran = db.Database.BeginTransaction())
                {
                    try
                    {
                        int ID = Convert.ToInt32(parameters.FirstOrDefault(x => x.ParameterName == "@id").Value.ToString());
                        C002 targetC002 = db.C002.SingleOrDefault(x => x.ID == ID);
                        if (targetC002 == null)
                        {
                            return Service.CommonService.ResponseErrorInfo("02030002");
                        }
                        // The caller's where fragment decides which row changes; the ID checked
                        // above is used only for the existence check and the C010 row.
                        int execute_result = db.Database.ExecuteSqlCommand("UPDATE C002 SET " + updateColumn + where, parameters);
                        if (execute_result > 0)
                        {
                            //插入操作信息
                            var c010Model = new C010
                            {
                                C002ID = ID,
                                C010001 = 5,
                                C010002 = "",
                                C010003 = "",
                                C010004 = 0,
                                C010005 = "变更人员状态",
                                Creator = Operator,
                                CreateTime = DateTime.Now
                            };
                            // The C010 row is inserted through the context, while the C002 update
                            // went through raw SQL; both are on the same connection and
                            // transaction.
                            db.C010.Add(c010Model);
                            //保存主表数据
                            if (db.SaveChanges() <= 0)
                            {
                                return Service.CommonService.ResponseErrorInfo("00000009");
                            }

                            // Committed before the operation log, so the log records only changes
                            // that were saved.
                            tran.Commit();
                            Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                            return Service.CommonService.ResponseSuccessInfo("00000003");
                        }

                        Common.LogHelper.Error("ModifyPersonnelInfoPhoto===》" + execute_result, null);
                        return Service.CommonService.ResponseErrorInfo("00000010");
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including one from the lookup or from SaveChanges, undoes
                        // the update and insert; the exception message is returned after the error
                        // code.
                        tran.Rollback();
                        return Service.CommonService.ResponseErrorInfo("00000010：" + ex.Message);
                    }
                }

            }
        }
        #endregion

        #region 查询变动可编辑字段列表
        /// <summary>
        /// 查询变动可编辑字段列表
        /// </summary>
        /// <returns></returns>
        public string GetDisabledFieldTable()
        {
            // Reads A021 rows whose A020 parent has A020001=1; SELECT * relies on column names
            // matching the response model's properties.
            using (NHDbContext db = new NHDbContext())
            {
                List<Model.Permission.DisabledFieldResponseTableData> disabledList = db.Database.SqlQuery<Model.Permission.DisabledFieldResponseTableData>("SELECT * FROM dbo.A021 a LEFT JOIN dbo.A020 b ON a.A020ID=b.ID WHERE b.A020001=1").ToList();
                //获取数据
                return Common.JsonHelper.JsonConvertString(new Model.Permission.DisabledFieldResponseTableModel()
                {
                    data = disabledList
                });
            }
        }
        #endregion 

        #region 人员离职
        /// <summary>
        /// 人员离职
        /// </summary>
        /// <param name="model"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string SetEmployeeDeparture(Model.Personnel.EmployeeDepartureRequestModifyData model, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // Shared by the single UPDATE below; the same departure values are applied to
                // every listed person.
                List<SqlParameter> parameterList = new List<SqlParameter>()
                    {
                        new SqlParameter("@Updater", Operator),
                        new SqlParameter("@C003002", model.C003002),
                        new SqlParameter("@C003003", model.C003003),
                        new SqlParameter("@C003005", model.C003005),
                    };
                // Ids is a comma list such as "3,7"; each item is parsed with int.Parse, so an
                // empty or non-numeric item throws FormatException before anything is written, and
                // only integers reach the IN list.
                int[] ids = Array.ConvertAll(model.Ids.Split(','), int.Parse);
                // Sets C003001 to 0, so these people no longer match the C003001=1 filter used by
                // the list and export queries. The row count is not checked, so unknown IDs still
                // get C010 rows below.
                db.Database.ExecuteSqlCommand(string.Format("UPDATE dbo.C003 SET Updater=@Updater,UpdateTime=GETDATE(),C003001=0,C003002=@C003002,C003003=@C003003,C003005=@C003005 WHERE C002ID IN ({0})", string.Join(",", ids)), parameterList.ToArray());

                // One C010 row per listed ID, so a duplicated ID produces two history rows and two
                // trigger calls.
                foreach (int item in ids)
                {
                    //插入操作信息
                    var c010Model = new C010
                    {
                        C002ID = item,
                        C010001 = 1,
                        C010002 = "1",
                        C010003 = "0",
                        C010004 = 0,
                        C010005 = "变更人员状态",
                        Creator = Operator,
                        CreateTime = DateTime.Now
                    };
                    db.C010.Add(c010Model);
                    // Saving inside the loop gives the new C010 row its ID before PersonelTrigger
                    // receives it; there is no transaction, so a failure midway keeps the earlier
                    // rows and the status update.
                    db.SaveChanges();
                    PersonnelTriggerService.PersonelTrigger(db, "M", c010Model.ID, item, "A", 0, Operator);
                }
                Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                return Service.CommonService.ResponseSuccessInfo("00000003");
            }
        }
        #endregion

        #region 修改人员信息
        /// <summary>
        /// 修改人员信息
        /// </summary>
        /// <param name="model"></param>
        /// <param name="Operator"></param>
        /// <param name="OperatorIP"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string ModifyPersonnelInfo(Model.Personnel.PersonnelInfoRequestModifyData model, string Operator, string OperatorIP, string interfacePath)
        {
            // Updates fields in both C002 and C003 in one transaction and adds a C010 history row
            // for each of two tracked changes: the C002027 value and the C001 link.
            using (var iContext = new SELVOLIN.MSS.Context.NHDbContext())
            {
                using (var tran = iContext.Database.BeginTransaction())
                {
                    try
                    {
                        // Loaded before the raw UPDATE, which does not refresh tracked entities,
                        // so targetC002 keeps the old values used for the change checks below.
                        C002 targetC002 = iContext.C002.Where(x => x.ID == model.id).FirstOrDefault();
                        if (targetC002 == null)
                        {
                            return Service.CommonService.ResponseErrorInfo("02030002");
                        }

                        // The new C001ID must name an existing C001 row; otherwise the method
                        // returns before any update.
                        C001 targetC001 = iContext.C001.SingleOrDefault(x => x.ID == model.C001ID);
                        if (targetC001 == null)
                        {
                            return Service.CommonService.ResponseErrorInfo("02030004");
                        }

                        // Holds parameters for both UPDATE statements; each statement uses only
                        // the names it refers to.
                        List<SqlParameter> parameterList = new List<SqlParameter>()
                    {
                        new SqlParameter("@ID",model.id),
                        new SqlParameter("@Updater",Operator),
                        new SqlParameter("@C002002",model.C002002),
                        new SqlParameter("@C001ID",model.C001ID),
                        new SqlParameter("@C002027",model.C002027),
                        new SqlParameter("@C002028",model.C002028),
                        new SqlParameter("@C003006",model.C003006),
                        new SqlParameter("@C003004",model.C003004),
                        new SqlParameter("@C002003",model.C002003),
                    };
                        string sql = @"UPDATE C002 SET Updater=@Updater,UpdateTime=GetDate(),C002002=@C002002,C002003=@C002003,C001ID=@C001ID,C002027=@C002027,C002028=@C002028 WHERE ID=@ID";
                        iContext.Database.ExecuteSqlCommand(sql, parameterList.ToArray());
                        sql = @"UPDATE C003 SET Updater=@Updater,UpdateTime=GetDate(),C003006=@C003006,C003004=@C003004 WHERE C002ID=@ID";
                        // Clones the parameters because a SqlParameter already attached to the
                        // previous command cannot be added to another command.
                        iContext.Database.ExecuteSqlCommand(sql, parameterList.Select(x => ((ICloneable)x).Clone()).ToArray());
                        //判断照片是否修改，记录到操作日志
                        if (targetC002.C002027 != model.C002027)
                        {
                            // Records the old and new C002027 values taken from the entity loaded
                            // earlier and from the request.
                            var c010Model = new C010
                            {
                                C002ID = model.id,
                                C010001 = 5,
                                C010002 = targetC002.C002027,
                                C010003 = model.C002027,
                                C010004 = 0,
                                C010005 = "变更照片模板",
                                Creator = Operator,
                                CreateTime = DateTime.Now
                            };
                            iContext.C010.Add(c010Model);
                            //保存主表数据
                            if (iContext.SaveChanges() <= 0)
                            {
                                return Service.CommonService.ResponseErrorInfo("00000009");
                            }
                            // Called after SaveChanges so c010Model.ID holds the new row's key.
                            PersonnelTriggerService.PersonelTrigger(iContext, "M", c010Model.ID, model.id, "A", 0, Operator);
                        }
                        //判断单位信息是否修改，记录到操作日志
                        if (targetC002.C001ID != model.C001ID)
                        {
                            var c010Model = new C010
                            {
                                C002ID = model.id,
                                C010001 = 0,
                                C010002 = targetC002.C001ID.ToString(),
                                C010003 = model.C001ID.ToString(),
                                C010004 = 0,
                                C010005 = "变更部门",
                                Creator = Operator,
                                CreateTime = DateTime.Now
                            };
                            iContext.C010.Add(c010Model);
                            //保存主表数据
                            if (iContext.SaveChanges() <= 0)
                            {
                                return Service.CommonService.ResponseErrorInfo("00000009");
                            }
                            PersonnelTriggerService.PersonelTrigger(iContext, "M", c010Model.ID, model.id, "A", 0, Operator);
                        }
                        // Commit comes after both history rows so the updates and history are
                        // saved together; any return above leaves the transaction to roll back on
                        // dispose.
                        tran.Commit();
                        Service.System.OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);
                        return Service.CommonService.ResponseSuccessInfo("00000003");
                    }
                    catch (Exception ex)
                    {
                        // Any exception undoes both UPDATE statements and any C010 rows added in
                        // this transaction.
                        tran.Rollback();
                        return Service.CommonService.ResponseErrorInfo("00000010：" + ex.Message);
                    }
                }


            }
        }
        #endregion


        #endregion
    }
}
