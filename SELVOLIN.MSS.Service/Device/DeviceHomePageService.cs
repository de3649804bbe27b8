/*
 * Computes device dashboard figures, per-bucket task counts and paged instruction lists for a
 * device type code, returning every result as a JSON string. Each public method opens its own
 * NHDbContext, builds raw SQL text, runs it, wraps the rows in a response model and serializes it
 * with JsonHelper. The only state shared between calls is UnionNameDB, which the two paging
 * methods put in place of the "dbo." prefix on some joined tables. Those two paging methods pass
 * their SQL to SQLHelper.sqlQueryString, which returns the rows and reports the row count through
 * a ref argument.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity;
using SELVOLIN.MSS.IService.Device;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace SELVOLIN.MSS.Service.Device
{
    public class DeviceHomePageService : IDeviceHomePageService
    {
        /// <summary>
        /// Read from BaseGlobals once, when each instance is created; later changes to the global
        /// do not reach an existing instance.
        /// </summary>
        private string UnionNameDB = BaseGlobals.UnionNameDB;

        /// <summary>
        /// Splits a comma list and keeps only the items that int.TryParse accepts, rewritten by
        /// int.ToString, so the result holds only integers and commas and can be placed inside an
        /// SQL IN list. Example: " 1, x,02" gives "1,2". Null or empty input gives "", and so does
        /// input where no item parses, because joining an empty list yields "".
        /// </summary>
        private static string ToIntList(string values)
        {
            if (string.IsNullOrEmpty(values))
            {
                return "";
            }
            List<string> list = new List<string>();
            foreach (string item in values.Split(','))
            {
                int value;
                if (int.TryParse(item.Trim(), out value))
                {
                    list.Add(value.ToString());
                }
            }
            return string.Join(",", list);
        }

        /// <summary>
        /// SingleOrDefault throws if more than one A004 row has this A004001 value. A missing
        /// operator returns the error response before any counting is done, and the operator's ID
        /// is then used in the B016 counts.
        /// </summary>
        public string GetDeviceHomePageDetails(string B002006, string Operator)
        {
            using (NHDbContext db = new NHDbContext())
            {
                var userInfo = db.A004.SingleOrDefault(t => t.A004001 == Operator);
                if (userInfo == null)
                {
                    return CommonService.ResponseErrorInfo("01040009");
                }

                // Every IN list in the query below is filled from this cleaned value, so each
                // count uses the same set of device types.
                B002006 = ToIntList(B002006);
                // With no numeric type the IN lists hold NULL, which matches no row, so every count is 0.
                if (B002006 == "") { B002006 = "NULL"; }
                
                // Each CTE is an aggregate with no GROUP BY at its own level, so each one yields
                // exactly one row, and the final cross join gives one row whose column aliases map
                // onto the result model. In T4, T5 and T7 the WHERE test on b.B018001 drops B016
                // rows that have no B018 match, so those LEFT JOINs keep only rows linked to this
                // operator. T11_1 groups today's B010 and B011 rows by C002ID, so T11 counts
                // distinct C002ID values while T12 counts every row. "Today" compares the first
                // ten characters of style 120 (yyyy-mm-dd). T13 counts (B002ID, C002ID) pairs
                // present in only one of B006 and B007; EXCEPT de-duplicates, so B006
                // {(1,5),(1,6)} and B007 {(1,6),(2,7)} give 2.
                string sql = $@";WITH
                                                T1 as
                                                (
	                                                SELECT COUNT(0)[EquipmentCount] FROM B002 WHERE B002006 IN ({B002006})
                                                ),
                                                T2 as
                                                (
	                                                SELECT COUNT(0)[OnlineCount] FROM B002 WHERE B002021 = 0 AND B002006 IN ({B002006})
                                                ),
                                                T3 as
                                                (
	                                                SELECT COUNT(0)[OfflineCount] FROM B002 WHERE B002021 = 1 AND B002006 IN ({B002006})
                                                ),
                                                T4 as
                                                (
	                                                SELECT COUNT(0)[PointCount] FROM B016 a LEFT JOIN B018 b ON a.ID=b.B016ID WHERE B016003 IN ({B002006}) AND b.B018001={userInfo.ID}
                                                ),
                                                T5 as
                                                (
	                                                SELECT COUNT(0)[AllStaffCount] FROM B016 a LEFT JOIN B018 b ON a.ID=b.B016ID WHERE B016003 IN ({B002006}) AND b.B018001={userInfo.ID} AND B016016 = 0
                                                ),
                                                T6 as
                                                (
	                                                SELECT COUNT(0)[StaffCount] FROM B022 WHERE B022001 IN ({B002006}) AND B022005 = 0
                                                ),
                                                T7 as
                                                (
	                                                SELECT COUNT(0)[AuthorizedCount] FROM B016 a LEFT JOIN B018 b ON a.ID=b.B016ID WHERE B016016=1 AND B016003 IN ({B002006}) AND b.B018001={userInfo.ID}
                                                ),
                                                T8 as
                                                (	
	                                                SELECT COUNT(0)[RestrictedCount] FROM B023 WHERE B023001 IN ({B002006}) AND B023006 = 0
                                                ),
                                                T9 as
                                                (
	                                                SELECT COUNT(0)[TobeExecutedCount] FROM B008 a LEFT JOIN B002 b ON a.B002ID=b.ID 
	                                                WHERE B008002 = 0 AND B008012 = 0 AND b.B002006 IN ({B002006})
                                                ),
                                                T10 as
                                                (
	                                                SELECT COUNT(0)[ExecutionFailedCount] FROM B008 a LEFT JOIN B002 b ON a.B002ID=b.ID 
                                                    WHERE b.B002006 IN ({B002006}) AND B008002 = 1 AND B008012 = 3 
                                                ),
                                                T11_1 as
                                                (
	                                                SELECT COUNT(C002ID)[Number] FROM 
                                                    (SELECT CreateTime,ID,B002ID,C002ID,B010001,B010002,B010003,B010004,B010005,B010006,B010007,B010008,B010009,B010010,B010011,B010012 FROM B010(NOLOCK) 
	                                                 UNION ALL 
	                                                 SELECT CreateTime,ID,B002ID,C002ID,B011001,B011002,B011003,B011004,B011005,B011006,B011007,B011008,B011009,B011010,B011011,B011012 FROM B011(NOLOCK)) a 
                                                    LEFT JOIN B002 b ON a.B002ID=b.ID
	                                                WHERE b.B002006 IN ({B002006}) AND B010011 IN ({B002006}) AND CONVERT(nvarchar(10),B010005,120)=CONVERT(nvarchar(10),GETDATE(),120) group by c002id
                                                ),
                                                T11 as
                                                (
	                                                SELECT COUNT(0)[Number] FROM T11_1
                                                ),
                                                T12 as
                                                (	
	                                                SELECT COUNT(0)[SwipeCount] FROM 
                                                    (SELECT CreateTime,ID,B002ID,C002ID,B010001,B010002,B010003,B010004,B010005,B010006,B010007,B010008,B010009,B010010,B010011,B010012 FROM B010(NOLOCK) 
	                                                 UNION ALL 
	                                                 SELECT CreateTime,ID,B002ID,C002ID,B011001,B011002,B011003,B011004,B011005,B011006,B011007,B011008,B011009,B011010,B011011,B011012 FROM B011(NOLOCK)) a LEFT JOIN B002 b ON a.B002ID=b.ID
                                                    WHERE b.B002006 IN ({B002006}) AND B010011 IN ({B002006}) AND CONVERT(nvarchar(10),B010005,120)=CONVERT(nvarchar(10),GETDATE(),120)
                                                ),
                                                EXCEPT_A as
                                                (	
	                                                SELECT B002ID,C002ID FROM B006 WHERE B002ID in (SELECT ID From B002 WHERE B002006 IN ({B002006})) 
	                                                EXCEPT 
	                                                SELECT B002ID,C002ID FROM B007 WHERE B002ID in (SELECT ID From B002 WHERE B002006 IN ({B002006}))
                                                ),
                                                EXCEPT_B as
                                                (	
	                                                SELECT B002ID,C002ID FROM B007 WHERE B002ID in (SELECT ID From B002 WHERE B002006 IN ({B002006})) 
	                                                EXCEPT 
	                                                SELECT B002ID,C002ID FROM B006 WHERE B002ID in (SELECT ID From B002 WHERE B002006 IN ({B002006}))
                                                ),
                                                T13 as
                                                (
	                                                SELECT COUNT(0)[DifferenceCount] FROM 
                                                    (
                                                        SELECT B002ID,C002ID FROM EXCEPT_A
                                                        UNION All
                                                        SELECT B002ID,C002ID FROM EXCEPT_B) a
                                                )
                                                SELECT * FROM T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13";

                // Because the query always yields one row, FirstOrDefault takes that row.
                DeviceHomePageResponseTableData dataModel = db.Database.SqlQuery<DeviceHomePageResponseTableData>(sql).FirstOrDefault();
                return JsonHelper.JsonConvertString(new DeviceHomePageResponseTableModel
                {
                    data = dataModel
                });
            } 
        }

        public string GetDeviceHomePageTaskInfo(string B002006)
        {
            using (NHDbContext db = new NHDbContext())
            {
                string sql = "";
                string tmpSql = "";
                // Despite the names, Tmin ends up as the later bound of each bucket and Tmax as
                // the earlier one. The strings are placed in the SQL as literals in yyyy-MM-dd
                // HH:mm:ss form.
                string Tmax = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string Tmin = "";
                // Worked trace with the time at 10:00:00. For i=1, Tmin is 10:00:00, Tmax is
                // 09:55:00 and the label is Tminute 5. For i=2, the range is 09:50:00 to 09:55:00
                // and the label is 10. This continues down to i=12, the range 09:00:00 to
                // 09:05:00, labelled 60.
                for (int i = 1; i < 13; i++)
                {
                    Tmin = Tmax;
                    Tmax = DateTime.Now.AddMinutes(-5 * i).ToString("yyyy-MM-dd HH:mm:ss");
                    if (i == 1)
                    {
                        // Every bucket adds a row with zero counts, so a bucket with no B008 rows
                        // still appears after grouping. The CASE expressions turn B008012 values 2
                        // and 3 into one-per-row success and error flags. The range is given as
                        // BETWEEN '{1}' AND '{0}', that is from Tmax (earlier) to Tmin (later).
                        tmpSql =
                               string.Format(@"SELECT 5*{2}[Tminute],0[SuccessCount],0[ErrorCount] UNION ALL
                                                 SELECT 5*{2}[Tminute],(CASE B008012 WHEN 2 THEN 1 ELSE 0 END)[SuccessCount],(CASE B008012 WHEN 3 THEN 1 ELSE 0 END)[ErrorCount] FROM B008 a 
                                                 LEFT JOIN B002 b ON a.B002ID=b.ID 
                                                 WHERE b.B002006=@B002006 AND B008010 BETWEEN CONVERT(nvarchar(20),'{1}',120) AND CONVERT(nvarchar(20),'{0}',120)",
                             Tmin, Tmax, i);
                    }else
                    {
                        // Later iterations prefix UNION ALL, so the accumulated text stays a
                        // single union of all twelve buckets.
                        tmpSql += string.Format(@"UNION ALL SELECT 5*{2}[Tminute],0[SuccessCount],0[ErrorCount] UNION ALL
                                                 SELECT 5*{2}[Tminute],(CASE B008012 WHEN 2 THEN 1 ELSE 0 END)[SuccessCount],(CASE B008012 WHEN 3 THEN 1 ELSE 0 END)[ErrorCount] FROM B008 a 
                                                 LEFT JOIN B002 b ON a.B002ID=b.ID 
                                                 WHERE b.B002006=@B002006 AND B008010 BETWEEN CONVERT(nvarchar(20),'{1}',120) AND CONVERT(nvarchar(20),'{0}',120)",
                                Tmin, Tmax, i);
                    }

                }

                // Summing the flags per Tminute label gives one row per bucket, twelve rows in
                // all, thanks to the zero rows.
                sql = string.Format(@";WITH T AS({0}) SELECT Tminute,SUM(SuccessCount)[SuccessCount],SUM(ErrorCount)[ErrorCount] FROM T group by Tminute", tmpSql);

                List<DeviceHomePageTaskResponseTableData> dataModel = db.Database.SqlQuery<DeviceHomePageTaskResponseTableData>(sql, new SqlParameter("@B002006", B002006)).ToList(); 
                return JsonHelper.JsonConvertString(new DeviceHomePageTaskResponseTableModel
                {
                    data = dataModel
                });
            }
        }

        /// <summary>
        /// Lists B008 rows counted as failed on the dashboard (B008002=1, B008012=3) for one device
        /// type, joined to C002, C001 and B002, and paged through SQLHelper.
        /// </summary>
        public string GetExecuteFailedInstructions(string where, string B002006, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext db = new NHDbContext())
            {
                string columns = ConvertModelHelper.GetModeColumns<DeviceInfoExecuteFailedResponseTableData>();

                // a.ID and a.CreateTime are already listed in the SELECT, so they are taken out of
                // the model's column list.
                columns = columns.Replace(",ID", "");
                columns = columns.Replace(",CreateTime", "");

                int deviceType;
                // On a parse failure deviceType stays 0, so the value appended to the filter is
                // always an integer.
                int.TryParse(B002006, out deviceType);
                where = where + " AND a.B008002=1 AND a.B008012=3 AND d.B002006=" + deviceType;
                var B008013 = parameters.FirstOrDefault(x => x.ParameterName == "@B008013");
                if (B008013 != null)
                {
                    // B008013 is offered as 0 or 1 but stored as text. 0 (all) drops the test, and
                    // 1 becomes a not-equal test against "success".
                    if (B008013.Value.ToString() == "0")
                    {
                        where = where.Replace("B008013=@B008013", "1=1");
                    }
                    else if(B008013.Value.ToString() == "1")
                    {
                        // This changes the parameter object that is already in the caller's array,
                        // so SQLHelper sees "success" instead of 1. Both rewrites take effect only
                        // if the caller's where text contains exactly "B008013=@B008013". Any
                        // other value leaves the filter untouched.
                        parameters.FirstOrDefault(x => x.ParameterName == "@B008013").Value = "success";
                        where = where.Replace("B008013=@B008013", "B008013!=@B008013");
                    }   
                }

                int total = 0;
                // The caller's where text, now extended with " AND ..." above, goes right after
                // the last join, so it must begin with its own WHERE clause.
                string sql = string.Format(@"SELECT 
		                                          a.ID,a.CreateTime,{0}
                                                  FROM B008(NOLOCK) a
                                                  LEFT JOIN dbo.C002(NOLOCK) b ON a.C002ID = b.ID
                                                  LEFT JOIN dbo.C001(NOLOCK) c ON b.C001ID = c.ID
                                                  LEFT JOIN dbo.B002(NOLOCK) d ON a.B002ID = d.ID" + where, columns);
                sql = sql.Replace("dbo.", UnionNameDB);
                // The helper receives the full SQL, the where text and the parameters, and fills
                // total by ref. pageIndex and pageSize are not passed to it; they only shape the
                // response fields below.
                List<DeviceInfoExecuteFailedResponseTableData> dataModel = SQLHelper<DeviceInfoExecuteFailedResponseTableData>.sqlQueryString(db, sql, where, ref total, parameters, false).ToList();
                DeviceInfoExecuteFailedResponseTableModel res = new DeviceInfoExecuteFailedResponseTableModel();
                res.pageIndex = pageIndex;
                // Ceiling division. With 45 records and a page size of 20, the result is 2 + 1 = 3
                // pages; with 40 records it is 2. A pageSize of 0 throws DivideByZeroException.
                res.totalPage = total / pageSize + (total % pageSize > 0 ? 1 : 0);
                res.totalRecords = total;
                res.data = dataModel;
                return JsonHelper.JsonConvertString(res);
            }
        }

        /// <summary>
        /// Lists the (B002ID, C002ID) pairs that appear in only one of B006 and B007, the same set
        /// counted as DifferenceCount on the dashboard, but with device types chosen from fixed
        /// sets rather than from the caller's text.
        /// </summary>
        public string GetDifferenceInstructions(string where, string B002006, SqlParameter[] parameters, int pageIndex, int pageSize)
        {
            using (NHDbContext db = new NHDbContext())
            {
                int total = 0;
                string sql = "";
                string sqlFront = "";
                string sqlTail = "";
                string sqlParam = "";
                // B002006 is only compared and is never placed in the SQL. "1" selects types 1 and
                // 2, and any other value, including null, selects type 0.
                if (B002006 == "1")
                {
                    sqlParam = " WHERE B002006 IN (1,2)";
                }
                else
                {
                    sqlParam = " WHERE B002006 IN (0)";
                }


                // The WITH clause defines T as the union of the two one-sided difference sets. The
                // count query (sqlFront) and the detail query (sqlTail) both read from T, and
                // SQLHelper combines them with the caller's where text and parameters.
                sql = string.Format(@";WITH
                                            EXCEPT_A as
                                            (	
	                                            SELECT B002ID,C002ID FROM B006 WHERE B002ID in (SELECT ID From B002 {0}) 
	                                            EXCEPT 
	                                            SELECT B002ID,C002ID FROM B007 WHERE B002ID in (SELECT ID From B002 {0})
                                            ),
                                            EXCEPT_B as
                                            (	
	                                            SELECT B002ID,C002ID FROM B007 WHERE B002ID in (SELECT ID From B002 {0}) 
	                                            EXCEPT 
	                                            SELECT B002ID,C002ID FROM B006 WHERE B002ID in (SELECT ID From B002 {0})
                                            ),
                                            T as
                                            (
	                                            SELECT B002ID,C002ID FROM EXCEPT_A
                                                UNION All
                                                SELECT B002ID,C002ID FROM EXCEPT_B
                                            )"
                                 , sqlParam);

                sqlFront = "SELECT COUNT(0)[total] FROM T";

                sqlTail = "SELECT b.ID,c.C002001,c.C002002,b.B002004,b.B002001,b.B002002 From T a LEFT JOIN B002(NOLOCK) b on a.B002ID=b.ID LEFT JOIN dbo.C002(NOLOCK) c on a.C002ID=c.ID";
                // Only the C002 reference carries "dbo.", so only that join is redirected; B002 is
                // read without a prefix.
                sqlTail = sqlTail.Replace("dbo.", UnionNameDB);
                List<DeviceInfoDifferenceResponseTableData> dataModel = SQLHelper<DeviceInfoDifferenceResponseTableData>.sqlQueryString(db, sql, where, ref total, parameters, true, sqlFront, sqlTail, false).ToList();
                DeviceInfoDifferenceResponseTableModel res = new DeviceInfoDifferenceResponseTableModel();
                res.pageIndex = pageIndex;
                // Same page arithmetic as in the failed-instructions list: a positive pageSize is
                // required.
                res.totalPage = total / pageSize + (total % pageSize > 0 ? 1 : 0);
                res.totalRecords = total;
                res.data = dataModel;
                return JsonHelper.JsonConvertString(res);
            }
        }
    }
}
