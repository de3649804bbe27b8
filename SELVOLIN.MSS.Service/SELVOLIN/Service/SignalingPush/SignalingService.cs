/*
 * Reads and writes device, task and card-swipe tables through an NHDbContext; each public method
 * opens its own context and disposes it before returning. Devices poll pending B008 commands by
 * serial number. SetTaskSuccess closes a task and then calls SetDifference on the same context,
 * which adds or removes the matching B007 pair. SaveCardRecords resolves the person and the
 * device, checks a hashed key against B017, and queues one or two B010 rows through command before
 * a single SaveChanges. The other methods stamp a device's last contact, read B026 settings, and
 * run a named stored procedure for a reply.
 */
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.IService.SignalingPush;
using SELVOLIN.MSS.Model.SignalingPush;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Common.Security;

namespace SELVOLIN.Service.SignalingPush
{
    public class SignalingService : ISignalingService
    {
        public IList<DeviceCommandModel> GetDeviceList(string SerialNo)
        {
            IList<DeviceCommandModel> deviceCommands = null;
            using (var db = new NHDbContext())
            {
                // Returns at most 100 rows, and only those with B008002=0; SetTaskSuccess sets
                // that flag to 1. The WHERE test on b also drops rows with no matching B002,
                // because a NULL B002022 fails b.B002022=0. The Format call has no placeholder, so
                // the serial number reaches the query only through @B008001.
                string strSql = string.Format(@"SELECT TOP 100 a.ID,a.B008003,a.B008001,a.B008008,a.B008012,a.B008003 FROM B008(NOLOCK) a 
                                                LEFT JOIN B002(NOLOCK) b ON a.B002ID=b.ID
                                                WHERE a.B008001=@B008001 AND a.B008002=0 AND b.B002022=0",SerialNo);
                 deviceCommands =db.Database.SqlQuery<DeviceCommandModel>(strSql,
                        new SqlParameter("@B008001", SerialNo)).ToList();
            }
            // ToList gives an empty list, not null, when no row matches.
            return deviceCommands;
        }

        public PersonnelInfoModel GetPersonnelDetail(string C002001)
        {
            PersonnelInfoModel personnelInfo = null;
            using (var db = new NHDbContext())
            {
                // The column list comes from the model; removing ",ID" leaves a.ID as the only ID,
                // so the name is not ambiguous across the joined tables.
                string columns = ConvertModelHelper.GetModeColumns<PersonnelInfoModel>();
                columns = columns.Replace(",ID", "");
                string strSql = string.Format(@"SELECT a.ID,{0} FROM C002 a 
                                                LEFT JOIN C001 b ON a.C001ID=b.ID 
                                                LEFT JOIN C003 c ON a.ID=c.C002ID 
                                                LEFT JOIN C005 d ON a.ID=d.C002ID WHERE C002001=@C002001", columns);
                // Returns null when no C002 row matches; if the joins yield several rows, only the
                // first is kept.
                personnelInfo = db.Database.SqlQuery<PersonnelInfoModel>(strSql,
                        new SqlParameter("@C002001", C002001)).FirstOrDefault();
            }
            return personnelInfo;
        }

        public int SetTaskSuccess(int TaskID, int state, string error)
        {
            using (var db = new NHDbContext())
            {
                // Returns 1 when no row was updated and 0 on success. For example, an unknown
                // TaskID updates 0 rows, so the method returns 1 and SetDifference is skipped.
                int resultV = 1;
                // Setting B008002 to 1 drops the task from GetDeviceList's pending query. A null
                // error is stored as an empty string.
                string StrSql = @"UPDATE B008 SET B008002=1,B008012=@state,B008010=GETDATE(),B008013=@error,B008011=GETDATE() WHERE ID=@ID ";
                int result = db.Database.ExecuteSqlCommand(StrSql,
                         new SqlParameter() { ParameterName = "@ID", Value = TaskID },
                         new SqlParameter() { ParameterName = "@state", Value = state },
                         new SqlParameter() { ParameterName = "@error", Value = error ?? "" }
                     );
                if (result > 0)
                {
                    resultV = 0;
                    // Runs on the same context, after the update has written the reported text
                    // into B008013, which SetDifference then checks.
                    SetDifference(db, TaskID);
                }
                return resultV;
            }
        }
        /// <summary>
        /// Any exception is logged and swallowed, so SetTaskSuccess still returns 0 after a
        /// successful update.
        /// </summary>
        public void SetDifference(NHDbContext db, int TaskID)
        {
            try
            {
                var taskM = db.B008.Where(x => x.ID == TaskID).FirstOrDefault();
                if (taskM == null)
                {
                    return;
                }
                // "success" is compared without regard to case; the numeric code must match
                // exactly. Any other text leaves B007 unchanged.
                if (taskM.B008013.ToLower() == "success" || taskM.B008013 == "589840")
                {
                    // B008003 "1" removes the person/device pair from B007, "0" adds it, and any
                    // other value does nothing.
                    if (taskM.B008003 == "1")
                    {
                        db.Database.ExecuteSqlCommand("DELETE B007 WHERE B002ID=@B002ID AND C002ID=@C002ID"
                        , new SqlParameter("@C002ID", taskM.C002ID)
                        , new SqlParameter("@B002ID", taskM.B002ID));
                    }
                    else if (taskM.B008003 == "0")
                    {
                        // The row is copied from the task itself. NOT EXISTS skips the insert when
                        // the pair is already present, so a repeated success report adds no
                        // duplicate.
                        string sql = @"insert into B007(Creator,CreateTime,C002ID,B002ID,B007001,B007002,B007003,B007004,B007007) 
                                                        select Creator,GETDATE(),C002ID,B002ID,B008001,0,0,0,1 from B008 a 
                                                        where ID=@B008ID and not exists (select B002ID,C002ID from B007 where a.B002ID=B002ID and a.C002ID=C002ID)";
                        db.Database.ExecuteSqlCommand(sql, new SqlParameter("@B008ID", TaskID));
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("SignalingService==>SetDifferenceError==>" + e.Message);
            }
        }

        public void SaveCardRecords(string personno, string name, string sn, string skkh, DateTime slotcardtime, int mark, string Transfer, string virpath)
        {
            using (var db = new NHDbContext())
            {
                int B010008 = 0; //是否为历史记录，0为实时，1为历史记录
                int B010009 = 0; //通行方向状态，0为进门，1为出门
                // Any value other than exactly "Realtime" marks the record as history, including
                // null or a different letter case.
                if (Transfer != "Realtime")
                {
                    B010008 = 1;
                }
                if (mark != 1)
                {
                    B010009 = 1;
                }
                // A person number with no C002 match still saves the record, with C002ID left at
                // 0.
                int C002ID = 0;
                int B002ID = 0;
                var c002 = db.C002.FirstOrDefault(i => i.C002001 == personno);
                if (c002 != null)
                {
                    C002ID = c002.ID;
                }
                var b002s = db.B002.Where(i => i.B002004 == sn).ToList();
                // Exactly one device must carry this serial; with none or duplicates, the count is
                // logged and nothing is saved.
                if (b002s.Count() != 1)
                {
                    LogHelper.Error("SaveCardRecordsB002==>" + b002s.Count() + "==>" + sn + "==>" + personno + "==>" + skkh + "==>" + mark);
                    return;
                }
                var b002 = b002s[0];
                string sql = "";
                B002ID = b002.ID;
                // The hash of the serial, B002005 and a fixed suffix must match exactly one
                // B017005 value; otherwise the count is logged and nothing is saved.
                string macb017 = MD5Helper.MD5(sn + b002.B002005 + "SZ@GarlaNo");
                var b017s = db.B017.Where(i => i.B017005 == macb017).ToList();
                if (b017s.Count() != 1)
                {
                    LogHelper.Error("SaveCardRecordsB017==>" + b017s.Count() + "==>" + sn + "==>" + personno + "==>" + skkh + "==>" + mark);
                    return;
                }
                // B002006 decides which rows are queued. 0 queues one row with B010011=0. 1 queues
                // one row with 1 or 2. 2 queues both, for example 0 and 2 when B016004 is 5. Any
                // other value queues nothing, and SaveChanges then has no rows to write.
                if (b002.B002006 == 0 || b002.B002006 == 2)
                {
                    // Takes the first B016 linked to this device through B017; if none is linked,
                    // B010002 is saved as an empty string.
                    sql = "SELECT b.B016001,b.B016003,b.B016004 FROM B016(NOLOCK) b INNER JOIN B017(NOLOCK) a ON a.B016ID=b.ID WHERE a.B002ID=" + B002ID;
                    var b016 = db.Database.SqlQuery<DevicePointResponseTableData>(sql).FirstOrDefault();
                    if (b016 != null)
                    {
                        command(db, sn, b016.B016001, B002ID, C002ID, slotcardtime, skkh, B010008, B010009, virpath, 0);
                    }
                    else
                    {
                        command(db, sn, "", B002ID, C002ID, slotcardtime, skkh, B010008, B010009, virpath, 0);
                    }
                }
                if (b002.B002006 == 1 || b002.B002006 == 2)
                {
                    sql = "SELECT b.B016001,b.B016003,b.B016004 FROM B016(NOLOCK) b INNER JOIN B017(NOLOCK) a ON a.B016ID=b.ID WHERE a.B002ID=" + B002ID;
                    var b016 = db.Database.SqlQuery<DevicePointResponseTableData>(sql).FirstOrDefault();
                    if (b016 != null)
                    {
                        // B016004 of 0 gives B010011=1; any other value gives 2.
                        if (b016.B016004 == 0)
                        {
                            command(db, sn, b016.B016001, B002ID, C002ID, slotcardtime, skkh, B010008, B010009, virpath, 1);
                        }
                        else
                        {
                            command(db, sn, b016.B016001, B002ID, C002ID, slotcardtime, skkh, B010008, B010009, virpath, 2);
                        }
                    }
                    else
                    {
                        command(db, sn, "", B002ID, C002ID, slotcardtime, skkh, B010008, B010009, virpath, 1);
                    }
                }
                // The rows queued by command are written only here, in one SaveChanges call.
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Only adds the entity to the context's B010 set; nothing reaches the database until the
        /// caller calls SaveChanges. B010003 and B010004 are saved empty, and B010007 and B010012
        /// are saved as 0.
        /// </summary>
        public static void command(NHDbContext db, string sn, string B010002, int B002ID, int C002ID, DateTime slotcardtime, string skkh, int B010008, int B010009, string virpath, int B010011)
        {
            var records = db.B010;
            B010 record = new B010();
            record.Creator = "nhsys";
            record.CreateTime = DateTime.Now;
            record.B002ID = B002ID;
            record.C002ID = C002ID;
            record.B010001 = sn;
            record.B010002 = B010002;
            record.B010003 = "";
            record.B010004 = "";
            record.B010005 = slotcardtime;
            record.B010006 = skkh;
            record.B010007 = 0;
            record.B010008 = B010008;
            record.B010009 = B010009;
            record.B010010 = virpath;
            record.B010011 = B010011;
            record.B010012 = 0;
            records.Add(record);
        }

        public void SaveLastConne(string SerialNo)
        {
            using (var db = new NHDbContext())
            {
                SqlParameter[] par ={
                        new SqlParameter("@sn", SerialNo)
                    };
                // Updates every B002 row with this serial; an unknown serial changes nothing.
                string StrSql = string.Format(@"UPDATE B002 SET B002020=GETDATE(),B002021=0 WHERE B002004=@sn ");
                db.Database.ExecuteSqlCommand(StrSql, par);
            }
        }

        public RDeviceInfoAdvancedRequestData GetDeviceInfoAdvancedByID(string SerialNo)
        {
            using (var db = new NHDbContext())
            {
                // The WHERE test on b keeps only B026 rows whose device matches. A null serial is
                // sent as an empty string, and no match returns null.
                string StrSql = @"SELECT B026001,B026002,B026003,B026004,B026005 FROM dbo.B026(NOLOCK) a LEFT JOIN B002(NOLOCK) b ON a.B002ID=b.ID WHERE b.B002004=@sn";
                var result = db.Database.SqlQuery<RDeviceInfoAdvancedRequestData>(StrSql,
                        new SqlParameter("@sn", (object)SerialNo ?? "")).FirstOrDefault();
                return result;
            }
        }
        public string[] showtips(string execName, string PersonNo, string sn, int PassResult)
        {
            using (var db = new NHDbContext())
            {
                string[] msg; string err = "";
                // The procedure name is inserted into the exec text rather than passed as a
                // parameter, so it must be non-empty and contain only word characters, dots and
                // brackets. Anything else returns "0" with the message at once.
                if (string.IsNullOrEmpty(execName) || !Regex.IsMatch(execName, @"^[\w\.\[\]]+$"))
                {
                    err = "实时回复参数错误";
                    return new string[2] { "0", err };
                }
                try
                {
                    //0业务逻辑错误00000正常
                    SqlParameter[] par = new SqlParameter[] {
                        new SqlParameter() { ParameterName = "@code", DbType = System.Data.DbType.String, Value = PersonNo },
                        new SqlParameter() { ParameterName = "@sn", DbType = System.Data.DbType.String, Value = sn },
                        new SqlParameter() { ParameterName = "@passresult", DbType = System.Data.DbType.Int32, Value = PassResult },
                        new SqlParameter() { ParameterName = "@status", Value =err,Direction = System.Data.ParameterDirection.Output,Size=2000 },
                        new SqlParameter() { ParameterName = "@result", Value = err,Direction = System.Data.ParameterDirection.Output,Size=2000 }
                    };

                    db.Database.ExecuteSqlCommand("exec " + execName + " @code,@sn,@passresult,@status out,@result out", par);
                    // Index 3 is the @status output and index 4 is @result, so the order of the
                    // parameter array must not change.
                    msg = new string[2] { par[3].Value.ToString(), par[4].Value.ToString() };
                }
                catch (Exception ex)
                {
                    // Every failure returns the same pair as a rejected name, so callers cannot
                    // tell a bad name from an error inside the procedure.
                    err = "实时回复参数错误";
                    msg = new string[2] { "0", err };
                }
                return msg;
            }
        }
    }
}
