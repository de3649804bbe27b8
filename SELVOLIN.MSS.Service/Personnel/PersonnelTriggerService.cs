/*
 * Turns a personnel change or a permission operation into per-door and per-controller calls on
 * DeviceTriggerService. PersonelTrigger reads the operation, and for "M" the C010 record, then
 * picks a czflag code and an add/delete flag. right_auto runs the SQL for that czflag to collect
 * B016 door IDs or B002 controller IDs for the one person ryid. It then calls right_point or
 * right_command once per ID. Every query and call uses the caller's NHDbContext, so they run
 * inside any transaction the caller opened on it.
 */
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.Service.Device;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace SELVOLIN.MSS.Service.Personnel
{
    public class PersonnelTriggerService
    {
        /// <summary>
        /// Maps Operation to one right_auto call. "M" switches on the C010 row's C010001 value.
        /// "All" uses czflag 6 and "Limit" czflag 7, both with the caller's adflag and B016003. Any
        /// other Operation, null included, falls through to czflag 1 with "A".
        /// </summary>
        public static void PersonelTrigger(NHDbContext db, string Operation, int C010ID, int C002ID, string adflag, int B016003, string operators)
        {
            try
            {
                if (Operation == "M")
                {
                    // With no C010 ID there is nothing to switch on, so "M" does nothing.
                    if (C010ID == 0)
                    {
                        return;
                    }
                    C010 c010 = db.C010.Where(c => c.ID == C010ID).FirstOrDefault();
                    // The C010 row must exist, or c010 is null and the switch throws into the
                    // catch below. C010001 values outside 0 to 5 do nothing.
                    switch (c010.C010001)
                    {
                        case 0:
                            // C010002 and C010003 must hold integer text here, or int.Parse
                            // throws. C010002 becomes tempid2 and C010003 tempid1: C010002 "12"
                            // and C010003 "15" give "D" calls for doors under C001ID 12, then "A"
                            // calls for doors under 15.
                            int oldDepartId = int.Parse(c010.C010002);
                            int newDepartId = int.Parse(c010.C010003);
                            right_auto(db, C002ID, 0, "A", newDepartId, oldDepartId, 0, operators);
                            break;
                        case 1:
                            // Only the exact text "1" adds; any other value, null included,
                            // deletes.
                            if (c010.C010003 == "1")
                            {
                                right_auto(db, C002ID, 1, "A", 0, 0, 0, operators);
                            }
                            else
                            {
                                right_auto(db, C002ID, 1, "D", 0, 0, 0, operators);
                            }
                            break;
                        case 2:
                            // The only C010 case that forwards the caller's adflag instead of a
                            // fixed "A".
                            right_auto(db, C002ID, 2, adflag, 0, 0, 0, operators);
                            break;
                        case 3:
                            right_auto(db, C002ID, 3, "A", 0, 0, 0, operators);
                            break;
                        case 4:
                            right_auto(db, C002ID, 4, "A", 0, 0, 0, operators);
                            break;
                        case 5:
                            right_auto(db, C002ID, 5, "A", 0, 0, 0, operators);
                            break;
                        default:
                            break;
                    }
                    return;
                }
                if (Operation == "All")//全权限
                {
                    right_auto(db, C002ID, 6, adflag, 0, 0, B016003, operators);
                    return;
                }
                if (Operation == "Limit")
                {
                    right_auto(db, C002ID, 7, adflag, 0, 0, B016003, operators);
                    return;
                }
                right_auto(db, C002ID, 1, "A", 0, 0, 0, operators);
            }
            catch (Exception ex)
            {
                // The new exception carries the prefix plus the original message text only.
                throw new Exception("人员信息触发异常:" + ex.Message);
            }
        }

        /// <summary>
        /// ryid is the single entry of the C002 ID list in every device call, and adflag is
        /// forwarded unchanged. tempid1, tempid2 and B016003 only feed the SQL. A czflag value with
        /// no branch below does nothing.
        /// </summary>
        public static void right_auto(NHDbContext db, int ryid, int czflag, string adflag, int tempid1, int tempid2, int B016003, string operators)
        {

            string sql = "";
            // One parameter set serves every query. The queries get clones because a SqlParameter
            // already added to one command's collection cannot be added to another, and czflag 7
            // runs two queries from this list.
            List<SqlParameter> paraArr = new List<SqlParameter>
            {
                new SqlParameter("@operators",operators),
                new SqlParameter("@tempid1",tempid1),
                new SqlParameter("@tempid2",tempid2),
                new SqlParameter("@ryid",ryid),
                new SqlParameter("@B016003",B016003)
            };
            if (czflag == 0)
            {
                // tempid2 is handled before tempid1, so a door returned by both queries gets its
                // "D" call before its "A" call. A value of 0 skips that side.
                if (tempid2 > 0)
                {
                    // B020 doors for C001ID tempid2, minus doors whose B016 row has B016016=0 and
                    // doors this person holds in B019. Those are the extra sources czflag 1 unions
                    // in, so they are left alone here.
                    sql = @"Select B016ID From B020(NOLOCK) where C001ID=@tempid2 and 
                                    (B016ID not in(select distinct ID FROM B016 where B016016=0)) and
                                    (B016ID not in(select distinct B016ID FROM B019 where C002ID=@ryid))";
                    List<int> doorIdList = db.Database.SqlQuery<int>(sql, paraArr.Select(x => ((ICloneable)x).Clone()).ToArray()).ToList();
                    List<int> C002IdList = new List<int>();
                    C002IdList.Add(ryid);
                    foreach (int doorId in doorIdList)
                    {
                        DeviceTriggerService.right_point(db, doorId, 0, "D", "T", operators, C002IdList);
                    }
                }
                if (tempid1 > 0)
                {
                    sql = @"Select B016ID From B020(NOLOCK) where C001ID=@tempid1 and 
                                    (B016ID not in(select distinct ID FROM B016 where B016016=0)) and
                                    (B016ID not in(select distinct B016ID FROM B019 where C002ID=@ryid))";
                    List<int> doorIdList = db.Database.SqlQuery<int>(sql, paraArr.Select(x => ((ICloneable)x).Clone()).ToArray()).ToList();
                    List<int> C002IdList = new List<int>();
                    C002IdList.Add(ryid);
                    foreach (int doorId in doorIdList)
                    {
                        DeviceTriggerService.right_point(db, doorId, 0, "A", "T", operators, C002IdList);
                    }
                }
            }
            else if (czflag == 1)
            {
                // The person's C002 row must exist; its C001ID is matched against B020.C001ID
                // below.
                int bmid = db.C002.Where(c => c.ID == ryid).FirstOrDefault().C001ID;
                // UNION drops duplicates, so a door found in several of the three sources gets one
                // call. ID>=0 drops negative IDs from each source.
                sql = @"Select ID From B016(NOLOCK) where B016016=0 and ID>=0
                           Union Select a.B016ID From B020(NOLOCK) a where a.C001ID=@bmid and a.B016ID>=0
                           Union Select a.B016ID From B019(NOLOCK) a where a.C002ID=@ryid and a.B016ID>=0";
                List<SqlParameter> parasList = paraArr.ToList();
                parasList.AddRange(new List<SqlParameter>() {
                    new SqlParameter("@bmid",bmid)
                });
                List<int> doorIdList = db.Database.SqlQuery<int>(sql, parasList.ToArray()).ToList();
                List<int> C002IdList = new List<int>();
                C002IdList.Add(ryid);
                foreach (int doorId in doorIdList)
                {
                    DeviceTriggerService.right_point(db, doorId, 0, adflag, "T", operators, C002IdList);
                }
            }

            else
            {

                // PersonelTrigger never passes 8, 9 or 10; they share the czflag 2 query.
                if (czflag == 2 || czflag == 8 || czflag == 9 || czflag == 10)
                {
                    // Returns B002ID from this person's B006 rows with ID>=tempid1 whose B006001
                    // is the B002004 of a B002 row with B003011 0, 3, 4 or 6. From PersonelTrigger
                    // tempid1 is 0.
                    sql = @"Select B002ID from B006 where C002ID=@ryid and ID>=@tempid1 and
                               B006001 in(select B002004 from B002 a left join b003 b on a.ID=b.B002ID where B003011=0 or B003011=3 or B003011=4 or B003011=6)";
                    List<int> controllerIdList = db.Database.SqlQuery<int>(sql, paraArr.Select(x => ((ICloneable)x).Clone()).ToArray()).ToList();
                    List<int> C002IdList = new List<int>();
                    C002IdList.Add(ryid);
                    foreach (int controllerId in controllerIdList)
                    {
                        DeviceTriggerService.right_command(db, 0, adflag, operators, controllerId, C002IdList);
                    }
                }
                else if (czflag == 3)
                {
                    // Same shape as the czflag 2 query, with the B003011 set 1, 3, 5, 6.
                    sql = @" Select B002ID from B006 where C002ID=@ryid and ID>=@tempid1 and
                            B006001 in(select B002004 from B002 a left join b003 b on a.ID=b.B002ID where B003011=1 or B003011=3 or B003011=5 or B003011=6)";
                    List<int> controllerIdList = db.Database.SqlQuery<int>(sql, paraArr.Select(x => ((ICloneable)x).Clone()).ToArray()).ToList();
                    List<int> C002IdList = new List<int>();
                    C002IdList.Add(ryid);
                    foreach (int controllerId in controllerIdList)
                    {
                        DeviceTriggerService.right_command(db, 0, adflag, operators, controllerId, C002IdList);
                    }
                }
                else if (czflag == 4 || czflag == 5)
                {
                    // No ID filter on B006 here; tempid1 only gates the B003011 test. From
                    // PersonelTrigger tempid1 is 0, so 0<100 holds and rows match on B003011 2, 4,
                    // 5 or 6, or on B002022 0 or 5. At 100 or more only the B002022 test remains.
                    sql = @" Select B002ID from B006 where C002ID=@ryid and
                            B006001 in(select B002004 from B002 a left join b003 b on a.ID=b.B002ID
                            WHERE ((B003011=2 or B003011=4 or B003011=5 or B003011=6) and @tempid1<100) or (B002022=0 or B002022=5))";
                    List<int> controllerIdList = db.Database.SqlQuery<int>(sql, paraArr.Select(x => ((ICloneable)x).Clone()).ToArray()).ToList();
                    List<int> C002IdList = new List<int>();
                    C002IdList.Add(ryid);
                    foreach (int controllerId in controllerIdList)
                    {
                        DeviceTriggerService.right_command(db, 0, adflag, operators, controllerId, C002IdList);
                    }
                }
                else if (czflag == 6)
                {
                    sql = @"Select ID FROM B016 WHERE B016003=@B016003";
                    List<int> doorIdList = db.Database.SqlQuery<int>(sql, paraArr.Select(x => ((ICloneable)x).Clone()).ToArray()).ToList();
                    List<int> C002IdList = new List<int>();
                    C002IdList.Add(ryid);
                    foreach (int doorId in doorIdList)
                    {
                        DeviceTriggerService.right_point(db, doorId, 0, adflag, "T", operators, C002IdList);
                    }
                }
                else if (czflag == 7)
                {
                    // With "A", every door of that B016003 is sent "D" first. Only then are this
                    // person's B023 rows with B023006=0 sent "A". Any other adflag sends "D" just
                    // for B023 rows with B023006=2.
                    if (adflag == "A")
                    {
                        sql = @"Select ID FROM B016 WHERE B016003=@B016003";
                        List<int> doorIdList = db.Database.SqlQuery<int>(sql, paraArr.Select(x => ((ICloneable)x).Clone()).ToArray()).ToList();
                        List<int> C002IdList = new List<int>();
                        C002IdList.Add(ryid);
                        //先对门禁权限做减法
                        foreach (int doorId in doorIdList)
                        {
                            DeviceTriggerService.right_point(db, doorId, 0, "D", "T", operators, C002IdList);
                        }
                        //再对门禁权限进行加法
                        sql = @"Select B016ID FROM B023 WHERE B023001=@B016003 AND C002ID=@ryid AND B023006=0";
                        List<int> addDoorIdList = db.Database.SqlQuery<int>(sql, paraArr.Select(x => ((ICloneable)x).Clone()).ToArray()).ToList();
                        C002IdList = new List<int>();
                        C002IdList.Add(ryid);
                        foreach (int doorId in addDoorIdList)
                        {
                            DeviceTriggerService.right_point(db, doorId, 0, "A", "T", operators, C002IdList);
                        }
                    }
                    else
                    {
                        sql = @"Select B016ID FROM B023 WHERE B023001=@B016003 AND C002ID=@ryid AND B023006=2";
                        List<int> doorIdList = db.Database.SqlQuery<int>(sql, paraArr.Select(x => ((ICloneable)x).Clone()).ToArray()).ToList();
                        List<int> C002IdList = new List<int>();
                        C002IdList.Add(ryid);
                        foreach (int doorId in doorIdList)
                        {
                            DeviceTriggerService.right_point(db, doorId, 0, "D", "T", operators, C002IdList);
                        }
                    }
                }
            }
        }
    }
}
