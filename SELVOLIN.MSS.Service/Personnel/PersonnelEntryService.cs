/*
 * Creates personnel records and proposes the next personnel number. SavePersonnelEntry validates
 * the inputs and checks C002001 and C002008 for duplicates and the target C001 row for capacity.
 * It then inserts C002 and C003 rows from caller-built column lists, recounts C001007, runs the
 * trigger and log, and commits as one transaction. GetPersonnelNumber reads the C002001 of the
 * highest C002 ID and pads that number plus one to the width held in A011002.
 */
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.Entity.System;
using SELVOLIN.MSS.IService.Personnel;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Personnel;
using SELVOLIN.MSS.Service.System;
using SELVOLIN.MSS.Common;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Collections.Generic;
using System;

namespace SELVOLIN.MSS.Service.Personnel
{
    public class PersonnelEntryService : IPersonnelEntryService
    {
        public string SavePersonnelEntry(string insertColumn, string insertColumn1, string where, string where1, 
            SqlParameter[] parameters, SqlParameter[] parameters1, string Operator, string OperatorIP, string interfacePath)
        {
            using (NHDbContext context = new NHDbContext())
            {
                using (DbContextTransaction transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        // Each looked-up parameter must be present; a missing one throws and is
                        // handled by the catch below.
                        int C001ID = Convert.ToInt32(parameters.FirstOrDefault(t => t.ParameterName == "@C001ID").Value.ToString());
                        string C002001 = parameters.FirstOrDefault(t => t.ParameterName == "@C002001").Value.ToString();

                        string C002002 = parameters.FirstOrDefault(t => t.ParameterName == "@C002002").Value.ToString();
                        string C003006 = parameters1.FirstOrDefault(t => t.ParameterName == "@C003006").Value.ToString();

                        if (string.IsNullOrEmpty(C002001))
                        {
                            return CommonService.ResponseErrorInfo("02020001");
                        }
                        if (string.IsNullOrEmpty(C002002))
                        {
                            return CommonService.ResponseErrorInfo("02020002");
                        }
                        // Every new record starts with C003001 = 1, whatever the caller sent, so
                        // it counts in C001007.
                        parameters1.FirstOrDefault(t => t.ParameterName == "@C003001").Value = 1;
                        parameters1.FirstOrDefault(t => t.ParameterName == "@C003026").Value = 0;
                        string C002020 = parameters.FirstOrDefault(t => t.ParameterName == "@C002020").Value.ToString();

                        // An empty value or the year-1 default date text removes both the column
                        // and its parameter from the insert. This only works when the column is
                        // not first, since the match needs the leading comma.
                        if (C002020 == "0001/1/1 0:00:00" || C002020 == "")
                        {
                            insertColumn = insertColumn.Replace(",C002020", "").Replace(",@C002020", "");
                        }
                        string C002004 = parameters.FirstOrDefault(t => t.ParameterName == "@C002004").Value.ToString();
                        if (C002004 == "0001/1/1 0:00:00" || C002004 == "")
                        {
                            insertColumn = insertColumn.Replace(",C002004", "").Replace(",@C002004", "");
                        }
                        string C002035 = parameters.FirstOrDefault(t => t.ParameterName == "@C002035").Value.ToString();
                        if (C002035 == "0001/1/1 0:00:00" || C002035 == "")
                        {
                            insertColumn = insertColumn.Replace(",C002035", "").Replace(",@C002035", "");
                        }

                        string C003004 = parameters1.FirstOrDefault(t => t.ParameterName == "@C003004").Value.ToString();
                        if (C003004 == "0001/1/1 0:00:00" || C003004 == "")
                        {
                            insertColumn1 = insertColumn1.Replace(",C003004", "").Replace(",@C003004", "");
                        }

                        // C002001 must be unique across C002.
                        if (context.Database.SqlQuery<int>(@"SELECT COUNT(0)[obj] FROM dbo.C002(NOLOCK) WHERE C002001=@C002001",
                            new List<SqlParameter>() { new SqlParameter("@C002001", C002001) }.ToArray()).FirstOrDefault() > 0)
                        {
                            return CommonService.ResponseErrorInfo("02020003");
                        }
                        // C002008 is checked for uniqueness only when it is supplied.
                        if (!string.IsNullOrEmpty(parameters.FirstOrDefault(t => t.ParameterName == "@C002008").Value.ToString()))
                        {
                            if (context.Database.SqlQuery<int>(@"SELECT COUNT(0)[obj] FROM dbo.C002(NOLOCK) WHERE C002008=@C002008",
                                new List<SqlParameter>() { new SqlParameter("@C002008", parameters.FirstOrDefault(t => t.ParameterName == "@C002008").Value.ToString()) }.ToArray()).FirstOrDefault() > 0)
                            {
                                return CommonService.ResponseErrorInfo("02020004");
                            }
                        }


                        C001 c001 = context.C001.FirstOrDefault(x => x.ID == C001ID);
                        if (c001 == null)
                        {
                            return CommonService.ResponseErrorInfo("02020005");
                        }
                        // A new record is refused when the count would exceed C001006. With
                        // C001006 = 10, C001007 = 9 passes and C001007 = 10 fails.
                        if (c001.C001006 < c001.C001007 + 1)
                        {
                            return CommonService.ResponseErrorInfo("02020006");
                        }
                        // Dropping "C001001," also strips the name from "@C001001,@C002001,",
                        // leaving "@@C002001,". The last Replace repairs that text, which assumes
                        // @C001001 sits directly before @C002001.
                        insertColumn = insertColumn.Replace("C001001,", "").Replace("@C001001,", "").Replace("@@C002001,", "@C002001,");
                        // scope_identity returns the ID generated by this insert; a value of 0 or
                        // less is treated as failure.
                        int ID = context.Database.SqlQuery<int>(@"INSERT INTO dbo.C002 " + insertColumn + ";SELECT CAST(scope_identity() AS INT)", parameters).FirstOrDefault();
                        if (ID <= 0)
                        {
                            return CommonService.ResponseErrorInfo("00000009");
                        }
                        // The C003 row is linked to the new C002 ID and copies C001001 and C001002
                        // from the chosen C001 row.
                        parameters1.FirstOrDefault(t => t.ParameterName == "@C002ID").Value = ID;
                        parameters1.FirstOrDefault(t => t.ParameterName == "@C003015").Value = c001.C001001;
                        parameters1.FirstOrDefault(t => t.ParameterName == "@C003016").Value = c001.C001002;

                        var c003Sql = $@"INSERT INTO dbo.C003 " + insertColumn1;
                        int c003Rows = context.Database.ExecuteSqlCommand(c003Sql, parameters1);

                        // C001007 is recounted with the new row included, so the capacity check
                        // above stays current for the next entry.
                        context.Database.ExecuteSqlCommand(@"UPDATE dbo.C001 SET C001007=(SELECT COUNT(0) FROM dbo.C002(NOLOCK) a LEFT JOIN dbo.C003(NOLOCK) b ON a.ID=b.C002ID WHERE b.C003015=@C003015 AND b.C003001=1) WHERE ID=@C001ID",
                            new List<SqlParameter>() { new SqlParameter("@C003015", c001.C001001), new SqlParameter("@C001ID", c001.ID) }.ToArray());

                        // A C003 insert that touched no rows is logged with its SQL and rolled
                        // back by the uncommitted transaction.
                        if (c003Rows <= 0 || ID <= 0)
                        {
                            LogHelper.Error("SavePersonnelEntry===》" + c003Sql, null);
                            return CommonService.ResponseErrorInfo("00000009");
                        }
                        PersonnelTriggerService.PersonelTrigger(context, "A", 0, ID, "A", 0, Operator);
                        //记录操作日志
                        OperationLogService.AddOperationLog(Operator, 0, "", "", "", interfacePath, OperatorIP);

                        // On success the message field carries the new C002 ID as text.
                        transaction.Commit();
                        return JsonHelper.JsonConvertString(new BaseResponseModel { status = 0, message = ID.ToString() });
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        return CommonService.ResponseErrorInfo("00000009：" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Proposes the next C002001 only when A011003 is 1; otherwise the response carries an
        /// unfilled data object.
        /// </summary>
        public string GetPersonnelNumber()
        {
            using (NHDbContext context = new NHDbContext())
            {
                PersonnelNumberResponseData Data = new PersonnelNumberResponseData();
                A011 a011 = context.A011.FirstOrDefault();
                if (a011 != null && a011.A011003 == 1)
                {
                    int codeCount = context.C002.Count();
                    // With no C002 rows the base is "100", so the first proposed number is 101
                    // before padding.
                    string LastNo = "100";
                    if (codeCount > 0)
                    {
                        LastNo = context.Database.SqlQuery<string>("SELECT C002001 FROM dbo.C002(NOLOCK) WHERE ID = (SELECT MAX(ID) FROM dbo.C002(NOLOCK))").FirstOrDefault();
                    }
                    try
                    {
                        long nextNo = Convert.ToInt64(LastNo) + 1;
                        // The value is padded with twenty zeros and cut to the last A011002
                        // characters. With A011002 = 6 and last number 000123 this yields
                        // "000124", and a longer value is cut to its low digits.
                        LastNo = "00000000000000000000" + nextNo;
                        Data.C002001 = LastNo.Substring(LastNo.Length - a011.A011002, a011.A011002);
                    }
                    catch
                    {
                        // A non-numeric last number, or a width longer than the padded string,
                        // produces an empty suggestion instead of an error.
                        Data.C002001 = "";
                    }
                }
                return JsonHelper.JsonConvertString(new PersonnelNumberResponseModel { data = Data });
            }
        }
    }
}
