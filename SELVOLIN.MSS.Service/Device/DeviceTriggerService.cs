/*
 * Keeps the person-to-point and person-to-machine assignment rows in step, and queues device
 * commands as B008 rows when people are added to or removed from an access point or machine.
 * RelatedDeviceTrigger builds a list of person IDs from its arguments. It hands that list to
 * right_point, which writes the point-level B024/B019 rows and then visits every machine of the
 * point, or directly to right_machine, which writes the B006/B021 rows for one machine.
 * right_machine always ends in right_command, which picks a command writer from the machine's
 * B002022 value. sjd_mj is a separate path that queues time-schedule commands, and all SQL runs
 * immediately on the supplied context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using System.Data.SqlClient;
using SELVOLIN.MSS.Model.SignalingPush;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Entity.Device;
using System.Data.Entity;
using SELVOLIN.MSS.Entity.Personnel;

namespace SELVOLIN.MSS.Service.Device
{
    /// <summary>
    /// Holds no instance state: every member is static, works through the NHDbContext passed in,
    /// and shares only the UnionNameDB prefix.
    /// </summary>
    public class DeviceTriggerService
    {

        /// <summary>
        /// A static field initializer, so it is copied from BaseGlobals once, when the class is
        /// first used. Queries replace their "dbo." prefix with this value, which makes the C002
        /// and C003 tables written with that prefix resolve under it. Tables written without the
        /// prefix resolve against the connection's default database.
        /// </summary>
        static string UnionNameDB = BaseGlobals.UnionNameDB;

        /// <summary>
        /// 关联设备触发器
        /// </summary>
        /// <param name="db"></param>
        /// <param name="sbdid"></param>
        /// <param name="macid"></param>
        /// <param name="ryid"></param>
        /// <param name="bmid"></param>
        /// <param name="sjdbh"></param>
        /// <param name="adflag"></param>
        /// <param name="allflag"></param>
        /// <param name="operators"></param>
        public static void RelatedDeviceTrigger(NHDbContext db, int sbdid, int macid, int ryid, int bmid, int sjdbh, string adflag, string allflag, string operators)
        {
            // Only the first matching case runs: a machine row found for macid, then allflag "T",
            // then bmid > 0, then ryid > 0, and finally the schedule-only path. For example, macid
            // 0 with allflag "T" and bmid 7 takes the "T" branch, and bmid is ignored. Each branch
            // runs a single query with this parameter list, and the SQL uses only the names it
            // needs.
            List<SqlParameter> parameter = new List<SqlParameter>()
            {
                new SqlParameter("@operators",operators),
                new SqlParameter("@sbdid",sbdid),
                new SqlParameter("@macid",macid),
                new SqlParameter("@ryid",ryid),
                new SqlParameter("@bmid",bmid)
            };
            string sql = "";
            // A non-zero macid that matches a B002 row takes this machine-only path, even if
            // allflag, bmid or ryid are also set.
            B002 b002 = db.B002.Where(x => x.ID == macid).FirstOrDefault();
            if (b002 != null)
            {
                string B002004 = b002.B002004;
                // Collects the C002ID values of B024 rows that belong to point sbdid and whose own
                // ID is at least ryid. With ryid 0, this is every person already assigned to the
                // point.
                sql = "SELECT C002ID FROM B024(NOLOCK) WHERE B016ID=@sbdid AND ID>=@ryid";
                List<int> ryidList = db.Database.SqlQuery<int>(sql, parameter.ToArray()).ToList();
                // The downstream methods splice the IDs into "IN (...)" lists, and an empty list
                // would give invalid SQL, so each branch calls on only when it found at least one
                // ID.
                if (ryidList.Count > 0)
                {
                    right_machine(db, sbdid, macid, sjdbh, adflag, operators, ryidList);
                }
            }
            else if (allflag == "T")
            {
                // Selects people with C003001 = 1 and skips two groups: anyone who has a B019 row
                // for this point with B019002 = 0, and anyone whose C001ID has a B020 row for this
                // point.
                sql = @" SELECT a.ID FROM dbo.C002(NOLOCK) a LEFT JOIN dbo.C003(NOLOCK) b ON a.ID=b.C002ID WHERE C003001=1 
                            AND Not Exists (SELECT * FROM B019(NOLOCK) WHERE B016ID=@sbdid AND C002ID=a.ID AND B019002=0)
                            AND Not Exists (SELECT * FROM B020(NOLOCK) WHERE B016ID=@sbdid AND C001ID=a.C001ID)";
                // Only the "dbo." prefixed tables are redirected. The B019 and B020 subqueries
                // stay in the current database.
                sql = sql.Replace("dbo.", UnionNameDB);
                List<int> ryidList = db.Database.SqlQuery<int>(sql, parameter.ToArray()).ToList();
                if (ryidList.Count > 0)
                {
                    // Passing allflag "T" through makes right_point also maintain the B019 rows
                    // for these people.
                    right_point(db, sbdid, sjdbh, adflag, allflag, operators, ryidList);
                }
            }
            else if (bmid > 0)
            {
                // Same person filter as the "T" case, limited to a.C001ID = bmid, and without the
                // B020 exclusion. "b.C002ID > 0" also drops people with no matching C003 row.
                sql = @"SELECT a.ID FROM dbo.C002(NOLOCK) a LEFT JOIN dbo.C003(NOLOCK) b ON a.ID=b.C002ID WHERE C003001=1 AND a.C001ID=@bmid AND b.C002ID>0
                           AND Not Exists (SELECT * FROM B019(NOLOCK) WHERE B016ID=@sbdid AND C002ID=a.ID AND B019002=0)";
                sql = sql.Replace("dbo.", UnionNameDB);
                List<int> ryidList = db.Database.SqlQuery<int>(sql, parameter.ToArray()).ToList();
                if (ryidList.Count > 0)
                {
                    // Passes "T" as allflag, so the B019 rows are maintained here even though the
                    // caller's allflag was not "T".
                    right_point(db, sbdid, sjdbh, adflag, "T", operators, ryidList);
                }
            }
            else if (ryid > 0)
            {
                // Returns ryid only when that person has a C003 row with C003001 = 1, so an
                // inactive or unknown ID leads to no changes.
                sql = "SELECT a.ID FROM dbo.C002 a LEFT JOIN dbo.C003 b ON a.ID=b.C002ID WHERE C003001=1 AND a.ID=@ryid ";
                sql = sql.Replace("dbo.", UnionNameDB);
                List<int> ryidList = db.Database.SqlQuery<int>(sql, parameter.ToArray()).ToList();
                if (ryidList.Count > 0)
                {
                    // An empty allflag means right_point touches only B024 and leaves B019 alone
                    // for a single person.
                    right_point(db, sbdid, sjdbh, adflag, "", operators, ryidList);
                }
            }
            else {
                 // Used when no person set could be chosen. Only schedule commands are queued, for
                 // macid alone or for every eligible machine when macid is 0.
                 sjd_mj(db, sjdbh, adflag,macid,operators);
            }

        }
        /// <summary>
        /// Rewrites the point-level rows for the given people, then repeats the machine-level work
        /// for each machine linked to point sbdid through B017. The caller must pass a non-empty
        /// ryidList, because it is joined into "IN (...)" clauses.
        /// </summary>
        public static void right_point(NHDbContext db, int sbdid, int sjdbh, string adflag, string allflag, string operators, List<int> ryidList)
        {
            // ADO.NET lets one SqlParameter belong to only one command's parameter collection.
            // Every execution below therefore gets Clone() copies, so this list can be reused.
            List<SqlParameter> parameter = new List<SqlParameter>()
            {
                new SqlParameter("@operators",operators),
                new SqlParameter("@sbdid",sbdid),
                new SqlParameter("@sjdbh",sjdbh)
            };
            string sql = "";
            // "A" means add. Any other value is treated as a removal.
            if (adflag == "A")
            {
                // Deleting before inserting leaves exactly one B024 row per person for this point,
                // even if some of them were already assigned. Re-running an add does not create
                // duplicates.
                sql = string.Format("DELETE B024 WHERE B016ID=@sbdid AND C002ID IN ({0})", string.Join(",", ryidList.ToArray()));
                db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                // Each new row stores the operator, the current server time, the person, the
                // point, 0 and the schedule number sjdbh in B024002.
                sql = string.Format("INSERT INTO B024(Creator,CreateTime,C002ID,B016ID,B024001,B024002) " +
                                         "SELECT @operators,GETDATE(),a.ID,@sbdid,0,@sjdbh FROM dbo.C002 a WHERE a.ID IN({0})", string.Join(",", ryidList.ToArray()));
                sql = sql.Replace("dbo.", UnionNameDB);
                db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                // Only the "T" paths (all people, or a C001ID group) record people in B019. A
                // single-person add leaves B019 unchanged.
                if (allflag == "T")
                {
                    // Any existing B019 rows for these people are cleared first, so the insert
                    // below can write each of them afresh with B019002 = 1.
                    sql = string.Format("DELETE B019 WHERE B016ID=@sbdid AND C002ID IN ({0})", string.Join(",", ryidList.ToArray()));
                    db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                    // The NOT IN guard skips people who still have a B019 row for the point. The
                    // C003 join keeps only people with C003001 = 1.
                    sql = string.Format("INSERT INTO B019(Creator,CreateTime,C002ID,B016ID,B019001,B019002) " +
                                             "SELECT @operators,GETDATE(),a.ID,@sbdid,0,1 FROM dbo.C002(NOLOCK) a LEFT JOIN C003(NOLOCK) b ON a.ID=b.C002ID WHERE b.C003001=1 " +
                                             "AND a.ID IN ({0}) AND a.ID NOT IN (SELECT C002ID FROM B019 WHERE B016ID=@sbdid)", string.Join(",", ryidList.ToArray()));

                    sql = sql.Replace("dbo.", UnionNameDB);
                    db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                }
            }
            else
            {
                // A removal deletes the B024 rows for these people but writes nothing back.
                sql = string.Format("DELETE B024 WHERE B016ID=@sbdid AND C002ID IN ({0})", string.Join(",", ryidList.ToArray()));
                db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                // With allflag "T", the B019 rows for these people are removed as well. Otherwise
                // B019 is left as it is.
                if (allflag == "T")
                {
                    sql = string.Format("DELETE B019 WHERE B016ID=@sbdid AND C002ID IN ({0})", string.Join(",", ryidList.ToArray()));
                    db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                }
            }
            // Finds the machines attached to the point. If there are none, the method stops after
            // the point-level changes and no device commands are queued.
            sql = "SELECT B002ID FROM B017 WHERE B016ID=@sbdid";
            List<int> macidList = db.Database.SqlQuery<int>(sql, parameter.ToArray()).ToList(); if (macidList == null || macidList.Count == 0) { return; }
            B016 b016 = db.B016.Where(x => x.ID == sbdid).FirstOrDefault();

            // Each machine gets the same person list, schedule and add/remove flag. For example, a
            // point with three machines leads to three right_machine calls, and each of them
            // queues its own commands.
            foreach (int mid in macidList)
            {
                right_machine(db, sbdid, mid, sjdbh, adflag, operators, ryidList);
            }
        }
        /// <summary>
        /// Updates the B006 rows that link people to one machine, then queues the matching device
        /// commands through right_command. sbdid is passed along so the command writers keep the
        /// point context.
        /// </summary>
        public static void right_machine(NHDbContext db, int sbdid, int macid, int sjdbh, string adflag, string operators, List<int> ryidList)
        {
            List<SqlParameter> parameter = new List<SqlParameter>()
            {
                new SqlParameter("@operators",operators),
                new SqlParameter("@macid",macid),
                new SqlParameter("@sjdbh",sjdbh),
                new SqlParameter("@B016ID",sbdid)
            };
            string sql = "";
            // A null or empty list returns before any SQL is built, because every statement below
            // uses it in an "IN (...)" list.
            if (ryidList == null || ryidList.Count == 0) { return; }
            if (adflag == "A")
            {
                // macid and the person IDs are integers written straight into the text, so this
                // delete needs no parameters. Clearing first leaves one B006 row per person and
                // machine after the insert.
                sql = string.Format("DELETE B006 WHERE B002ID ={0} AND C002ID IN ({1})", macid, string.Join(",", ryidList.ToArray()));
                db.Database.ExecuteSqlCommand(sql);
                // The cross join of one B002 row with the chosen C002 rows yields one row per
                // person. B006001 copies the machine's B002004, and B006003 copies its B002024,
                // which the zkkzb_push writer later reads back as a timezone number.
                sql = string.Format("INSERT INTO B006(Creator,CreateTime,C002ID,B002ID,B006001,B006002,B006003) " +
                                         "SELECT @operators,GETDATE(),b.ID,a.ID,a.B002004,0,a.B002024 FROM B002(NOLOCK) a,dbo.C002(NOLOCK) b WHERE a.ID ={0} AND b.ID IN({1})", macid, string.Join(",", ryidList.ToArray()));

                sql = sql.Replace("dbo.", UnionNameDB);
                db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
            }
            else
            {
                // A removal always drops the B006 links for these people on this machine.
                sql = string.Format("DELETE B006 WHERE B002ID ={0} AND C002ID IN ({1})", macid, string.Join(",", ryidList.ToArray()));
                db.Database.ExecuteSqlCommand(sql);

                // B021 rows are cleared only for machines whose B002025 is 1. A missing machine
                // row gives the default 0, so B021 is left alone.
                if (db.Database.SqlQuery<int>("SELECT B002025 FROM B002(NOLOCK) WHERE ID=@macid", new SqlParameter("@macid", macid)).FirstOrDefault() == 1)
                {
                    // @macid is cloned from this method's list, so the extra parameters in the
                    // same array are simply not referenced by this statement.
                    sql = string.Format("DELETE B021 WHERE B002ID=@macid AND C002ID IN ({0})", string.Join(",", ryidList.ToArray()));
                    db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                }
            }
            // The early return above already rules out null and empty lists, so this call runs
            // whenever execution reaches this point.
            if (ryidList != null || ryidList.Count == 0)
            {
                right_command(db, sbdid, adflag, operators, macid, ryidList);
            }
        }
        /// <summary>
        /// Queues schedule commands for machines whose B002006 is 1 or 2. There is one command kind
        /// per machine type in B002022: type 2 gets a bare ADDTIME row, type 3 gets a timezone
        /// string built from the B001 row whose B001001 is sjdbh, and type 5 gets a JSON list of
        /// the B001 rows with B001005 = 5.
        /// </summary>
        public static void sjd_mj(NHDbContext db, int sjdbh, string adflag, int macid, string operators)
        {
            List<SqlParameter> parameter = new List<SqlParameter>()
            {
                new SqlParameter("@Creator",operators),
                new SqlParameter("@macid",macid),
                new SqlParameter("@sjdbh",sjdbh)
            };
            string sql = "";
            // macid 0 means every eligible machine. Any other value restricts the work to that
            // machine, and only if its B002006 is 1 or 2.
            if (macid == 0)
            {
                sql = "SELECT ID FROM B002 WHERE B002006 IN (1,2)";
            }
            else
            {
                sql = "SELECT ID FROM B002 WHERE B002006 IN (1,2) AND ID=@macid";
            }
            // If no machine qualifies, nothing is inserted and the method returns.
            List<int> macidList = db.Database.SqlQuery<int>(sql, parameter.ToArray()).ToList();
            if (macidList == null || macidList.Count == 0) { return; }
            // Only B002022 = 2 machines in the list get this row. The empty B008008 text means the
            // ADDTIME row carries no payload.
            sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                         SELECT @Creator,GETDATE(),ID,0,B002004,0,'ADDTIME',0,0,0,'','',0,0,0 FROM B002 WHERE B002022=2 AND ID IN({0})", string.Join(",", macidList.ToArray()));
            db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
            // Builds one tab-separated line of 30 "Name=value" pairs: three slots for each of Sun
            // to Sat and Hol1 to Hol3. Each value uses two consecutive 4-character slices of
            // B001007. Each slice goes through dbo.f_int2hex and is left-padded to four
            // characters. The pair is then joined, passed through dbo.f_hex2int and printed as an
            // int. Slices start at 1, 5, 9 … 237, so B001007 is read up to character 240, and
            // every pair, including the last, ends with char(9).
            sql = string.Format(@"SELECT TOP 1 'SunTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,1,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,5,4)),4))))+char(9)+
                                    'SunTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,9,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,13,4)),4))))+char(9)+
                                    'SunTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,17,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,21,4)),4))))+char(9)+
                                    'MonTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,25,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,29,4)),4))))+char(9)+
                                    'MonTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,33,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,37,4)),4))))+char(9)+
                                    'MonTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,41,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,45,4)),4))))+char(9)+
                                    'TueTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,49,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,53,4)),4))))+char(9)+
                                    'TueTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,57,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,61,4)),4))))+char(9)+
                                    'TueTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,65,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,69,4)),4))))+char(9)+
                                    'WedTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,73,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,77,4)),4))))+char(9)+
                                    'WedTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,81,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,85,4)),4))))+char(9)+
                                    'WedTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,89,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,93,4)),4))))+char(9)+
                                    'ThuTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,97,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,101,4)),4))))+char(9)+
                                    'ThuTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,105,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,109,4)),4))))+char(9)+
                                    'ThuTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,113,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,117,4)),4))))+char(9)+
                                    'FriTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,121,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,125,4)),4))))+char(9)+
                                    'FriTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,129,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,133,4)),4))))+char(9)+
                                    'FriTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,137,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,141,4)),4))))+char(9)+
                                    'SatTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,145,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,149,4)),4))))+char(9)+
                                    'SatTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,153,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,157,4)),4))))+char(9)+
                                    'SatTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,161,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,165,4)),4))))+char(9)+
                                    'Hol1Time1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,169,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,173,4)),4))))+char(9)+
                                    'Hol1Time2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,177,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,181,4)),4))))+char(9)+
                                    'Hol1Time3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,185,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,189,4)),4))))+char(9)+
                                    'Hol2Time1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,193,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,197,4)),4))))+char(9)+
                                    'Hol2Time2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,201,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,205,4)),4))))+char(9)+
                                    'Hol2Time3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,209,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,213,4)),4))))+char(9)+
                                    'Hol3Time1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,217,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,221,4)),4))))+char(9)+
                                    'Hol3Time2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,225,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,229,4)),4))))+char(9)+
                                    'Hol3Time3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(B001007,233,4)),4)+right('0000'+dbo.f_int2hex(substring(B001007,237,4)),4))))+char(9)[D002002]
                                    FROM B001 WHERE B001001=@sjdbh");
            // Returns null when no B001 row has B001001 = sjdbh. The next line then treats it as
            // an empty string.
            string D002002 = db.Database.SqlQuery<string>(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray()).FirstOrDefault();
            // The command is later placed inside a quoted SQL literal. Single quotes are doubled
            // so the schedule text stays inside that literal. The trailing "'+ convert(…," + sjdbh
            // + ")+'" closes and reopens the literal, so the server appends the number itself. For
            // example, sjdbh 4 makes the stored text end with "TimezoneId=4".
            string cmd = @"DATA UPDATE timezone " + (D002002 ?? "").Replace("'", "''") + @"TimezoneId='+ convert(nvarchar(10)," + sjdbh + @")+'";
            // Only B002022 = 3 machines in the list receive the timezone command, with the same
            // ADDTIME marker in B008003.
            sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                     SELECT @Creator,GETDATE(),ID,0,B002004,0,'ADDTIME',0,0,0,'','" + cmd + "',0,0,0 FROM B002 WHERE B002022=3 AND ID IN({0})", string.Join(",", macidList.ToArray()));
            db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
            cmd = "";
            // Reads every B001 row with B001005 = 5 into the request model, aliasing the columns
            // to tid, tCode, tName and tContent. This list is independent of sjdbh.
            sql = @"select id tid,B001001 tCode,B001002 tName,B001007 tContent from B001 where B001005=5;";
            List<SELVOLIN.MSS.Model.SignalingPush.SendPassageTimesRequestDataContent> times = db.Database.SqlQuery<SELVOLIN.MSS.Model.SignalingPush.SendPassageTimesRequestDataContent>(sql).ToList<SendPassageTimesRequestDataContent>();
            if (times.Count > 0) {
                // The JSON text is passed as the @cmd parameter instead of being spliced in, so
                // its quotes need no escaping.
                cmd = SELVOLIN.MSS.Common.JsonHelper.JsonConvertString(times);
                sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                     SELECT @Creator,GETDATE(),ID,0,B002004,0,'8',0,0,0,'',@cmd,0,0,0 FROM B002 WHERE B002022=5 AND ID IN({0})", string.Join(",", macidList.ToArray()));
                // Added only now, because @cmd exists only in this last statement. The earlier
                // statements run with the first three parameters.
                parameter.Add(new SqlParameter("@cmd", cmd));
                db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
            }
        }
        /// <summary>
        /// Reads the machine's B002022 type and B003013 setting, then sends the people to one of
        /// the command writers. Machines of types 0 and 5 are written inline here; types 2 and 3 go
        /// to the zk and zkkzb helpers; any other type queues nothing.
        /// </summary>
        public static void right_command(NHDbContext db, int sbdid, string adflag, string operators, int macid, List<int> ryidList)
        {
            string sql = "";
            int B002022 = 0;
            int b002023 = 0;
            int B003013 = 0;
            List<SqlParameter> parameter = new List<SqlParameter>()
            {
                new SqlParameter("@Creator",operators),
                new SqlParameter("@B002ID",macid)
            };
            string columns = ConvertModelHelper.GetModeColumns<DevicecdataModel>();
            columns = columns.Replace(",ID", "");
            // Loads B002004, B002022, B002023 and the B003013 value from the LEFT JOINed B003 row
            // for this machine only.
            sql = string.Format(@"SELECT a.ID,a.B002004,a.B002022,a.B002023,b.B003013 FROM B002(NOLOCK) a LEFT JOIN B003 b ON a.ID=b.B002ID WHERE a.ID=" + macid, columns);
            DevicecdataModel device = db.Database.SqlQuery<DevicecdataModel>(sql).FirstOrDefault();
            // An unknown macid queues nothing.
            if (device == null) { return; }
            B002022 = device.B002022;
            b002023 = device.B002023;
            B003013 = device.B003013;
            parameter.Add(new SqlParameter("@B002004", device.B002004));
            string remark = "";
            string operate = "";
            // Type 0 machines get one B008 row per person. B008003 holds "0" for add or "1" for
            // remove, and B008008 holds a bracketed key/value text.
            if (B002022 == 0)
            {
                if (adflag == "A")
                {
                    remark = "0";
                    // The doubled quotes become plain double quotes in the C# string. The
                    // "'+convert(nvarchar,C002001)+'" part breaks out of the SQL literal, so each
                    // inserted row carries that person's own C002001. For example, C002001 1001
                    // gives ["remark":"INSERT","personno":"1001"].
                    operate = @"[""remark"":""INSERT"",""personno"":""'+convert(nvarchar,C002001)+'""]";
                }
                else
                {
                    remark = "1";
                    operate = @"[""remark"":""DELETE"",""personno"":""'+convert(nvarchar,C002001)+'""]";
                }

                // One row is inserted per C002 ID in the list. Parameters are passed without
                // cloning because this is the only statement that uses them before the method
                // returns.
                sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                         SELECT @Creator,GETDATE(),@B002ID,ID,@B002004,0,'" + remark + "',0,0,0,'','" + operate + "',0,0,0 FROM dbo.C002(NOLOCK) WHERE ID IN ({0})", string.Join(",", ryidList.ToArray()));
                // The C002001 values are read from the prefixed C002 table, so they come from the
                // same place as the person list.
                sql = sql.Replace("dbo.", UnionNameDB);
                db.Database.ExecuteSqlCommand(sql, parameter.ToArray());
                return;
            }
            // Type 5 machines use the same row shape with B008003 set to "5" or "12" and a
            // "type"/"uCode" text.
            if (B002022 == 5)
            {
                if (adflag == "A")
                {
                    remark = "5";
                    // "Add" pairs with B008003 "5" here, and "Del" pairs with "12" in the else
                    // branch.
                    operate = @"[""type"":""Add"",""uCode"":""'+convert(nvarchar,C002001)+'""]";
                }
                else
                {
                    remark = "12";
                    operate = @"[""type"":""Del"",""uCode"":""'+convert(nvarchar,C002001)+'""]";
                }

                sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                         SELECT @Creator,GETDATE(),@B002ID,ID,@B002004,0,'" + remark + "',0,0,0,'','" + operate + "',0,0,0 FROM dbo.C002(NOLOCK) WHERE ID IN ({0})", string.Join(",", ryidList.ToArray()));
                sql = sql.Replace("dbo.", UnionNameDB);
                db.Database.ExecuteSqlCommand(sql, parameter.ToArray());
                return;
            }
            // For type 2, B003013 0 selects the per-person detailed commands, and any other value
            // selects the bare rows.
            if (B002022 == 2) //ZK
            {
                if (B003013 == 0)
                {
                    right_command_zk_push(db, sbdid, macid, device.B002004, adflag, operators, ryidList);
                }
                else
                {
                    right_command_zk_nopush(db, sbdid, macid, device.B002004, adflag, operators, ryidList);
                }
                return;
            }
            // For type 3, the detailed writer always receives 1 as its macjz argument.
            if (B002022 == 3) //ZKKZB
            {
                if (B003013 == 0)
                {
                    // Because macjz is 1, the door mapping in right_command_zkkzb_push resolves to
                    // door 1 for the first authorization row.
                    right_command_zkkzb_push(db, macid, 1, device.B002004, adflag, operators, ryidList);
                }
                else
                {
                    right_command_zkkzb_nopush(db, macid, device.B002004, adflag, operators, ryidList);
                }
                return;
            }
        }

        /// <summary>
        /// Queues one B008 row per person, with the device serial in both B008001 and B008003 and
        /// an empty command text.
        /// </summary>
        public static void right_command_zk_nopush(NHDbContext db, int sbdid, int macid, string macsn, string adflag, string operators, List<int> ryidList)
        {
            List<SqlParameter> parameter = new List<SqlParameter>()
            {
                new SqlParameter("@Creator",operators),
                new SqlParameter("@macid",macid),
                new SqlParameter("@macsn",macsn)
            };
            string sql = "";
            // Both branches insert the same kind of row for every listed person that exists in
            // C002.
            if (adflag == "A")
            {
                sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                                SELECT @Creator,GETDATE(),@macid,ID,@macsn,0,@macsn,0,0,0,'','',0,0,0 FROM dbo.C002(NOLOCK) WHERE ID IN ({0})", string.Join(",", ryidList.ToArray()));
                sql = sql.Replace("dbo.", UnionNameDB);
                db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
            }
            else
            {
                sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                                SELECT @Creator,GETDATE(),@macid,ID,@macsn,0,@macsn,0,0,0,'','',0,0,0 FROM dbo.C002(NOLOCK) WHERE ID IN ({0})", string.Join(",", ryidList.ToArray()));
                sql = sql.Replace("dbo.", UnionNameDB);
                db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
            }
        }
        /// <summary>
        /// Builds one detailed command row set per person for a B002022 = 2 machine. On add it
        /// queues a user record with name, privilege and card, followed by one row per stored
        /// fingerprint and face template as the machine's B003011 setting allows. On removal it
        /// queues a single user-delete row per person.
        /// </summary>
        public static void right_command_zk_push(NHDbContext db, int sbdid, int macid, string macsn, string adflag, string operators, List<int> ryidList)
        {
            string sql = "";
            if (adflag == "A")
            {
                foreach (int ryid in ryidList)
                {
                    // A fresh parameter list per person, because @ryid changes on each pass.
                    List<SqlParameter> parameter = new List<SqlParameter>()
                   {
                      new SqlParameter("@Creator",operators),
                      new SqlParameter("@macid",macid),
                      new SqlParameter("@macsn",macsn),
                      new SqlParameter("@ryid",ryid)
                   };
                    string operate = "";
                    string c002002 = "";
                    string door = "";
                    string card = "";
                    // Like the other command texts, this one contains "'+ … +'" fragments that end
                    // and restart the SQL literal, so convert() and char(9) are evaluated by the
                    // server when the row is inserted.
                    string cmd = "DATA UPDATE USERINFO PIN='+convert(nvarchar(10)," + ryid + ")";
                    // The person must exist in C002. FirstOrDefault() returns null for a missing
                    // ID, and reading C002002 from it would throw.
                    c002002 = db.C002.Where(x => x.ID == ryid).FirstOrDefault().C002002;
                    // Quotes in the name are doubled because the name ends up inside the SQL
                    // literal.
                    cmd = cmd + "+char(9)+'Name=" + (c002002 ?? "").Replace("'", "''") + "'";
                    // Privilege "0" is used when the person has a B005 row for this machine
                    // serial, and "14" otherwise.
                    if (db.B005.Where(x => x.C002ID == ryid && x.B005001 == macsn).FirstOrDefault() != null)
                    {
                        operate = "0";
                    }
                    else
                    {
                        operate = "14";
                    }
                    cmd = cmd + "+char(9)+'Pri=" + operate + "'";
                    int B003011 = 0;
                    int B003012 = 0;
                    card = "";
                    door = "";
                    // The same machine row is read again for each person. Its B003011 and B003012
                    // values choose the card source and format.
                    sql = string.Format(@"SELECT a.ID,a.B002004,a.B002022,a.B002023,b.B003011,b.B003012 FROM B002(NOLOCK) a LEFT JOIN B003 b ON a.ID=b.B002ID WHERE a.ID=" + macid);
                    DeviceInfoResponseTableData deviceInfo = db.Database.SqlQuery<DeviceInfoResponseTableData>(sql).FirstOrDefault();
                    if (deviceInfo != null)
                    {
                        B003011 = deviceInfo.B003011;
                        B003012 = deviceInfo.B003012;
                        // Card lookup happens only for B003011 values 0, 3, 4 and 6. With 1, 2 or
                        // 5 the card stays empty and falls back to zero below.
                        if (B003011 == 0 || B003011 == 3 || B003011 == 4 || B003011 == 6)
                        {
                            if (B003011 == 0)
                            {
                                C005 c005 = db.C005.Where(x => x.C002ID == ryid && x.C005006 == 0).FirstOrDefault();
                                if (c005 != null)
                                {
                                    card = c005.C005002;
                                    door = c005.C005003;
                                }
                            }
                            else
                            {
                                // For B003011 values 3, 4 and 6, the C005 row must also have
                                // C005008 = 1.
                                C005 c005 = db.C005.Where(x => x.C002ID == ryid && x.C005006 == 0 && x.C005008 == 1).FirstOrDefault();
                                if (c005 != null)
                                {
                                    card = c005.C005002;
                                    door = c005.C005003;
                                }
                            }
                        }
                        // With B003012 1 or 2, a non-empty C005003 value replaces the C005002 card
                        // number.
                        if (B003012 == 1 || B003012 == 2)
                        {
                            if (door != "")
                            {
                                card = door;
                            }
                        }
                        // A missing card is treated as zero, so the command still carries a card
                        // field.
                        if (string.IsNullOrEmpty(card)) { card = "00000000"; }
                        // The card must be a decimal number that fits in a long, or
                        // Convert.ToInt64 throws. For example, "305419896" gives the hex
                        // "12345678".
                        string hexcard = Convert.ToString(Convert.ToInt64(card), 16);
                        if (B003012 == 1)
                        {
                            // B003012 1 keeps only the last six hex digits. For example,
                            // "12345678" becomes "345678".
                            hexcard = hexcard.Substring(Math.Max(0, hexcard.Length - 6));
                        }
                        // Takes hex digit pairs from the right, which reverses the byte order.
                        // "12345678" gives 78, 56, 34, 12, which becomes "78563412". An odd length
                        // pads the last, leftmost digit with a zero: "abc" gives "bc" then "0a".
                        int i = 1;
                        cmd = cmd + "+char(9)+'Card=[";
                        string cardBytes = "";
                        // (Length + 1) / 2 is the number of byte pairs. For example, 3 digits make
                        // 2 passes.
                        for (; i <= (hexcard.Length + 1) / 2; i++)
                        {
                            if (2 * i > hexcard.Length)
                            {
                                cardBytes = cardBytes + Left("0" + hexcard, 2);
                            }
                            else
                            {
                                cardBytes = cardBytes + Left(Right(hexcard, 2 * i), 2);
                            }
                        }
                        // The byte text is right-padded with zeros to 10 characters. "78563412"
                        // becomes "7856341200", and a zero card gives "0000000000".
                        cmd = cmd + cardBytes.PadRight(10, '0') + "]";
                        // ADDUSER is queued first, before any template rows for this person.
                        sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                         SELECT @Creator,GETDATE(),@macid,ID,@macsn,0,'ADDUSER',0,0,0,'','" + cmd + "',0,0,0 FROM dbo.C002(NOLOCK) WHERE ID IN ({0})", ryid);
                        sql = sql.Replace("dbo.", UnionNameDB);
                        db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                        // B003011 values 1, 3, 5 and 6 also queue one ADDFINGER row for each C008
                        // row of the person.
                        if (B003011 == 1 || B003011 == 3 || B003011 == 5 || B003011 == 6)
                        {
                            // FID, Size and TMP come from each C008 row at insert time. Size is
                            // the length of the C008002 text.
                            cmd = "DATA UPDATE FINGERTMP PIN='+convert(nvarchar(10)," + ryid + ")+char(9)+'FID='+convert(nvarchar(2),C008001)+char(9)+'Size='+convert(nvarchar(10),len(C008002))+char(9)+'Valid=1'+char(9)+'TMP='+C008002+'";
                            sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                                    SELECT @Creator,GETDATE(),@macid,ID,@macsn,0,'ADDFINGER',0,0,0,'','" + cmd + "',0,0,0 FROM C008(NOLOCK) WHERE C002ID=@ryid order by C008001 ");
                            db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                        }
                        // B003011 values 2, 4, 5 and 6 queue face rows. Only C009 rows with
                        // C009002 > 0 and C009001 other than 99 are sent.
                        if (B003011 == 2 || B003011 == 4 || B003011 == 5 || B003011 == 6)
                        {
                            // Unlike the fingerprint rows, SIZE is taken from C009002 itself
                            // rather than from a length.
                            cmd = "DATA UPDATE FACE PIN='+convert(nvarchar(10)," + ryid + ")+char(9)+'FID='+convert(nvarchar(2),C009001)+char(9)+'SIZE='+convert(nvarchar(10),C009002)+char(9)+'VALID=1'+char(9)+'TMP='+C009003+'";
                            sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                                    SELECT @Creator,GETDATE(),@macid,ID,@macsn,0,'ADDFACE',0,0,0,'','" + cmd + "',0,0,0 FROM C009(NOLOCK) WHERE C002ID=@ryid and C009002>0 and C009001<>99 order by C009002");
                            db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                        }
                    }

                }

            }
            else
            {
                // A removal queues one DELUSE row per person, with no card or template rows.
                foreach (int ryid in ryidList)
                {
                    List<SqlParameter> parameter = new List<SqlParameter>()
                   {
                      new SqlParameter("@Creator",operators),
                      new SqlParameter("@macid",macid),
                      new SqlParameter("@macsn",macsn),
                      new SqlParameter("@ryid",ryid)
                   };
                    // The trailing "+'" ends the PIN expression so the literal closes cleanly once
                    // placed in the SQL.
                    string cmd = "DATA DELETE USERINFO PIN='+convert(nvarchar(10)," + ryid + ")+'";
                    // An INSERT … SELECT with no FROM yields exactly one row, using @ryid as the
                    // C002ID.
                    sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                         SELECT @Creator,GETDATE(),@macid,@ryid,@macsn,0,'DELUSE',0,0,0,'','" + cmd + "',0,0,0", string.Join(",", ryidList.ToArray()));
                    db.Database.ExecuteSqlCommand(sql, parameter.ToArray());
                }
            }
        }
        /// <summary>
        /// Queues bare rows for a B002022 = 3 machine. An add queues one ADD row per person. A
        /// removal queues DELUSER or DELMK for each person, depending on whether the person still
        /// holds other matching point assignments.
        /// </summary>
        public static void right_command_zkkzb_nopush(NHDbContext db, int macid, string macsn, string adflag, string operators, List<int> ryidList)
        {
            string sql = "";
            if (adflag == "A")
            {
                // The parameters are created inline because this is the only statement in the add
                // branch.
                sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                         SELECT @Creator,GETDATE(),@macid,ID,@macsn,0,'ADD',0,0,0,'','',0,0,0 FROM dbo.C002(NOLOCK) WHERE ID IN ({0})", string.Join(",", ryidList.ToArray()));
                sql = sql.Replace("dbo.", UnionNameDB);
                db.Database.ExecuteSqlCommand(sql, new SqlParameter("@Creator", operators), new SqlParameter("@macid", macid), new SqlParameter("@macsn", macsn));
            }
            else
            {
                // Each person is handled separately, because the decision depends on that person's
                // own B006 row and B024 assignments.
                foreach (int ryid in ryidList)
                {
                    int B006003 = 0;
                    int fzid = 1;
                    // B006003 defaults to 0 when there is no B006 row for this person and machine.
                    // It becomes @sjdbh below.
                    B006 b006 = db.B006.Where(x => x.B002ID == macid && x.C002ID == ryid).FirstOrDefault();
                    if (b006 != null)
                    {
                        B006003 = b006.B006003;
                    }
                    List<SqlParameter> parameter = new List<SqlParameter>()
                    {
                             new SqlParameter("@Creator",operators),
                        new SqlParameter("@macid",macid),
                        new SqlParameter("@macsn",macsn),
                        new SqlParameter("@sjdbh",B006003),
                        new SqlParameter("@macjz",fzid),
                        new SqlParameter("@ryid",ryid)
                    };
                    // Counts points linked through B017 to machines whose B002024 equals @sjdbh
                    // and whose B017002 differs from @macjz, where this person still has a B024
                    // row.
                    sql = @"SELECT COUNT(a.ID) FROM (SELECT B017.B016ID ID FROM B017,B002 
                               WHERE B017.B002ID = B002.ID and B002024 = @sjdbh and B017002<> @macjz) a left join B024 on a.ID = B024.B016ID and B024.C002ID = @ryid where B024.C002ID is not null";
                    // A count of 0 means no such assignment remains, so the whole user is deleted
                    // (DELUSER).
                    if (db.Database.SqlQuery<int>(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray()).FirstOrDefault() == 0)
                    {
                        // The single ID is formatted straight into the IN list. A person missing
                        // from C002 therefore produces no row.
                        sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                             SELECT @Creator,GETDATE(),@macid,ID,@macsn,0,'DELUSER',0,0,0,'','',0,0,0 FROM dbo.C002(NOLOCK) WHERE ID IN ({0})", ryid);
                        sql = sql.Replace("dbo.", UnionNameDB);
                        db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                    }
                    else
                    {
                        // If other matching assignments remain, only DELMK is queued and the user
                        // record stays on the device.
                        sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                             SELECT @Creator,GETDATE(),@macid,ID,@macsn,0,'DELMK',0,0,0,'','',0,0,0 FROM dbo.C002(NOLOCK) WHERE ID IN ({0})", ryid);
                        sql = sql.Replace("dbo.", UnionNameDB);
                        db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                    }
                }
            }
        }
        /// <summary>
        /// Writes the detailed commands for a B002022 = 3 machine. On add, each person gets a user
        /// record with a card number, followed by two door-authorization rows. On removal, each
        /// person gets either a full delete or a delete of one door authorization, decided by the
        /// same count query as the non-push writer.
        /// </summary>
        public static void right_command_zkkzb_push(NHDbContext db, int macid, int macjz, string macsn, string adflag, string operators, List<int> ryidList)
        {
            string sql = "";
            if (adflag == "A")
            {
                foreach (int ryid in ryidList)
                {
                    int B006003 = 0;
                    // The person's B006003 value for this machine, 0 if none, is used as the
                    // AuthorizeTimezoneId below.
                    B006 b006 = db.B006.Where(x => x.B002ID == macid && x.C002ID == ryid).FirstOrDefault();
                    if (b006 != null)
                    {
                        B006003 = b006.B006003;
                    }
                    List<SqlParameter> parameter = new List<SqlParameter>()
                    {
                        new SqlParameter("@Creator",operators),
                        new SqlParameter("@macid",macid),
                        new SqlParameter("@macsn",macsn),
                        new SqlParameter("@macjz",macjz),
                        new SqlParameter("@ryid",ryid)
                    };
                    int B003011 = 0;
                    int B003012 = 0;
                    string card = "";
                    string door = "";
                    string cmd = "";
                    string hexcard = "";
                    int doorId = 2;
                    sql = string.Format(@"SELECT a.ID,a.B002004,a.B002022,a.B002023,b.B003011,b.B003012 FROM B002(NOLOCK) a LEFT JOIN B003 b ON a.ID=b.B002ID WHERE a.ID=" + macid);
                    DeviceInfoResponseTableData deviceInfo = db.Database.SqlQuery<DeviceInfoResponseTableData>(sql).FirstOrDefault();
                    if (deviceInfo != null)
                    {
                        B003011 = deviceInfo.B003011;
                        B003012 = deviceInfo.B003012;
                        if (B003011 == 0 || B003011 == 3 || B003011 == 4 || B003011 == 6) { 
                             if (B003011 == 0)
                             {
                                 C005 c005 = db.C005.Where(x => x.C002ID == ryid && x.C005006 == 0).FirstOrDefault(); if (c005 != null)
                                {
                                    card = c005.C005002;
                                    door = c005.C005003;
                                }
                            }
                             else
                             {
                                 C005 c005 = db.C005.Where(x => x.C002ID == ryid && x.C005006 == 0 && x.C005008 == 1).FirstOrDefault(); if (c005 != null)
                                 {
                                     card = c005.C005002;
                                     door = c005.C005003;
                                 }
                             }
                        }
                        // Here B003012 2 or 3 lets a non-empty C005003 value replace the card
                        // number.
                        if (B003012 == 2 || B003012 == 3)
                        {
                            if (door != "")
                            {
                                card = door;
                            }
                        }
                        // For B003012 2 with a door value, only the low six hex digits are kept
                        // and the card is converted back to decimal. For example, "305419896"
                        // gives hex "12345678", then "345678", then "3430008".
                        if (B003012 == 2 && door != "")
                        {
                            hexcard = Convert.ToString(Convert.ToInt64(card), 16);
                            hexcard = hexcard.Substring(Math.Max(0, hexcard.Length - 6));
                            card = Convert.ToInt32(hexcard, 16).ToString();
                        }
                        // A missing card becomes "0", which goes into CardNo.
                        if (string.IsNullOrEmpty(card)) { card = "0"; }
                        parameter.Add(new SqlParameter("@card", card));
                        // @card and @ryid are real SQL parameters used inside the concatenation,
                        // so the server builds the text. The string does not end with "+'" because
                        // the surrounding "'" in the INSERT closes the literal after EndTime=0.
                        cmd = @"DATA UPDATE user CardNo='+CONVERT(varchar,@card)+char(9)+'Pin='+convert(nvarchar(10),@ryid)+char(9)+'Password='+char(9)+'Group=0'+char(9)+'StartTime=0'+char(9)+'EndTime=0";
                        // VALUES inserts exactly one row, with @ryid as C002ID, whether or not the
                        // person exists in C002.
                        sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                                 VALUES(@Creator,GETDATE(),@macid,@ryid,@macsn,0,'ADDUSER',0,0,0,'','" + cmd + "',0,0,0)");
                        db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                        // macjz 3 maps to door value 4, 4 maps to 8, and any other value is used
                        // as it is. With the 1 passed by right_command, the door value is 1.
                        if (macjz == 3)
                        {
                            doorId = 4;
                        }
                        else if (macjz == 4)
                        {
                            doorId = 8;
                        }
                        else
                        {
                            doorId = macjz;
                        }
                        // Queues the authorization for the mapped door, using B006003 as the
                        // timezone. convert(nvarchar(1)) fits single-digit door values such as 1,
                        // 2, 4 and 8.
                        cmd = @"DATA UPDATE userauthorize AuthorizeDoorid='+convert(nvarchar(1)," + doorId + @")+char(9)+'AuthorizeTimezoneId='+convert(nvarchar(2)," + B006003 + @")+char(9)+'Pin='+convert(nvarchar(10)," + ryid + @")+'";
                        sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                                 VALUES(@Creator,GETDATE(),@macid,@ryid,@macsn,0,'ADDMK',0,0,0,'','" + cmd + "',0,0,0)");
                        db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                        // A second ADDMK row is always queued for door 2 with the same timezone,
                        // in addition to the mapped door.
                        cmd = @"DATA UPDATE userauthorize AuthorizeDoorid='+convert(nvarchar(1),2)+char(9)+'AuthorizeTimezoneId='+convert(nvarchar(2)," + B006003 + @")+char(9)+'Pin='+convert(nvarchar(10)," + ryid + @")+'";
                        sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                                 VALUES(@Creator,GETDATE(),@macid,@ryid,@macsn,0,'ADDMK',0,0,0,'','" + cmd + "',0,0,0)");
                        db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                    }
                }
            }
            else
            {
                // On removal, fzid holds the person's B006003 value for this machine, 0 if none,
                // and is used as @sjdbh in the count query.
                foreach (int ryid in ryidList)
                {
                    string cmd = "";
                    int fzid = 0;
                    B006 b006 = db.B006.Where(x => x.B002ID == macid && x.C002ID == ryid).FirstOrDefault();
                    if (b006 != null)
                    {
                        fzid = b006.B006003;
                    }
                    List<SqlParameter> parameter = new List<SqlParameter>()
                    {
                        new SqlParameter("@Creator",operators),
                        new SqlParameter("@macid",macid),
                        new SqlParameter("@macsn",macsn),
                        new SqlParameter("@macjz",macjz),
                        new SqlParameter("@sjdbh",fzid),
                        new SqlParameter("@ryid",ryid)
                    };
                    int doorId = 0;
                    // The same assignment count as in right_command_zkkzb_nopush, with @macjz set
                    // to this method's macjz argument.
                    sql = @"SELECT COUNT(a.ID) FROM (SELECT B017.B016ID ID FROM B017,B002 
                               WHERE B017.B002ID = B002.ID and B002024 = @sjdbh and B017002<> @macjz) a left join B024 on a.ID = B024.B016ID and B024.C002ID = @ryid where B024.C002ID is not null";
                    // With no remaining matching assignment, both the authorization and the user
                    // record are deleted. DELMK is queued before DELUSER.
                    if (db.Database.SqlQuery<int>(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray()).FirstOrDefault() == 0)
                    {
                        cmd = @"DATA DELETE userauthorize Pin='+convert(nvarchar(10)," + ryid + @")+'";
                        sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                                 VALUES(@Creator,GETDATE(),@macid,@ryid,@macsn,0,'DELMK',0,0,0,'','" + cmd + "',0,0,0)");
                        db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                        cmd = @"DATA DELETE user Pin='+convert(nvarchar(10)," + ryid + @")+'";
                        sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                                 VALUES(@Creator,GETDATE(),@macid,@ryid,@macsn,0,'DELUSER',0,0,0,'','" + cmd + "',0,0,0)");
                        db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                    }
                    else
                    {
                        // Uses the same door mapping as the add branch: 3 becomes 4, 4 becomes 8,
                        // and any other value stays as it is.
                        if (macjz == 3)
                        {
                            doorId = 4;
                        }
                        else if (macjz == 4)
                        {
                            doorId = 8;
                        }
                        else
                        {
                            doorId = macjz;
                        }
                        // Only the authorization for this person on the mapped door is deleted,
                        // and the user record stays.
                        cmd = @"DATA DELETE userauthorize Pin='+convert(nvarchar(10)," + ryid + @")+char(9)+'AuthorizeDoorid='+convert(nvarchar(10)," + doorId + @")+'";
                        sql = string.Format(@"INSERT INTO B008(Creator,CreateTime,B002ID,C002ID,B008001,B008002,B008003,B008004,B008005,B008006,B008007,B008008,B008012,B008014,B008015)
                                                 VALUES(@Creator,GETDATE(),@macid,@ryid,@macsn,0,'DELMK',0,0,0,'','" + cmd + "',0,0,0)");
                        db.Database.ExecuteSqlCommand(sql, parameter.Select(x => ((ICloneable)x).Clone()).ToArray());
                    }
                }
            }
        }
        /// <summary>
        /// Returns the first length characters. Substring throws ArgumentOutOfRangeException if the
        /// string is shorter. The card loop only calls it on strings of at least two characters.
        /// </summary>
        public static string Left(string param, int length)
        {
            //left（）函数
            return param.Substring(0, length);
        }

        /// <summary>
        /// right（）函数
        /// </summary>
        /// <param name="param"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string Right(string param, int length)
        {
            // Returns the last length characters. Substring throws if length exceeds the string
            // length, which the card loop avoids by asking for 2*i characters only while 2*i does
            // not exceed the hex length.
            return param.Substring(param.Length - length, length);
        }
    }
}
