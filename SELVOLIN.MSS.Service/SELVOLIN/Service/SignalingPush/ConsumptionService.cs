/*
 * Reads and updates device command, person, meal-record and configuration data through
 * NHDbContext, opening a new context in each call and disposing it before the call returns.
 * getdevicelist fetches pending C008 commands for a serial number, and taskSuccess marks one
 * command finished so it no longer matches that pending filter. addDevicePerson and
 * delDevicePerson shape one B002 person row into an 'ADD' or 'DEL' payload. addDiningRecord passes
 * a meal record to the p_devicerecord stored procedure, and getSetting and getPeriod read
 * configuration from C015 and D002. The class keeps no fields, so no state is shared between calls
 * and the methods can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.Entity.System;
using SELVOLIN.MSS.IService.SignalingPush;
using System.Data.SqlClient;
using System.Linq.Expressions;
using SELVOLIN.MSS.Model.SignalingPush;

namespace SELVOLIN.Service.SignalingPush
{
    public class ConsumptionService : IConsumptionService
    {
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="SerialNo">机具序号</param>
        /// <returns></returns>
        public IList<DeviceCommandModel> getdevicelist(string SerialNo)
        {
            using (var context = new NHDbContext())
            {
                // Returns at most 100 pending commands for the serial: C008012 must be 0 and
                // C008002 must be 'F', which is the pair taskSuccess overwrites with 2 and 'T'.
                // The WHERE clause tests c.C001001, so rows whose C002 or C001 join finds no match
                // have NULL there and are dropped. Only commands whose C001 code is one of the two
                // listed values qualify. There is no ORDER BY, so the database decides which 100
                // rows come back. SerialNo reaches SQL only through the @C008001 parameter.
                string sqlstr = string.Format(@"SELECT TOP 100 a.ID,a.C008003,a.C008001,a.C008008,a.C008012,a.C008003 FROM C008(NOLOCK) a 
                                                LEFT JOIN C002(NOLOCK) b ON a.C002ID=b.ID
                                                LEFT JOIN C001(NOLOCK) C ON b.C001ID=c.ID
                                                WHERE a.C008001=@C008001 AND a.C008012=0 and a.C008002='F' AND (c.C001001='KQ912' or c.C001001='P600')", SerialNo);
                // ToList runs the query before the context is disposed; an unknown serial yields
                // an empty list, not null.
                return context.Database.SqlQuery<DeviceCommandModel>(sqlstr, new SqlParameter("@C008001", SerialNo)).ToList();
            }
        }

        #region 增加人员
        public addDevicePersonModel addDevicePerson(string personno)
        {
            using (var context = new NHDbContext())
            {
                // Builds an 'ADD' payload for the person matched on B002001. A B002006 value of 0
                // maps to the first status label. Any other value, including NULL, falls to the
                // else label, because NULL never equals 0 in a simple CASE. B003 is left-joined on
                // B002ID, so a person with several B003 rows yields several result rows, and a
                // person with none still yields one row with CardNo NULL.
                string sqlstr = string.Format(@"SELECT a.ID,
                                                    'ADD'[method],
                                                    a.B002001[Number],
                                                    a.B002002[Name],
                                                    c.B001001[deptCode],
                                                    (case a.B002006 when 0 then '在职' else '离职' end)[eStatus],
                                                    a.B002004[inDate],
                                                    a.B002005[outdate],
                                                    b.B003003[CardNo] 
                                                    FROM B002(nolock) a 
                                                    LEFT JOIN B003(NOLOCK) b on a.ID=b.B002ID
                                                    LEFT JOIN B001(NOLOCK) c ON a.B001ID=c.ID
                                                    WHERE a.B002001=@B002001");
                // FirstOrDefault keeps one of those rows, picked without any ordering, and returns
                // null when no B002 row has that number.
                return context.Database.SqlQuery<addDevicePersonModel>(sqlstr, new SqlParameter("@B002001", personno)).FirstOrDefault();
            }
        }
        #endregion
        #region 停用人员
        public delDevicePersonModel delDevicePerson(string personno)
        {
            using (var context = new NHDbContext())
            {
                // Runs the same person lookup but returns a 'DEL' marker with only the ID and
                // number. The B003 and B001 joins add no columns and can only repeat identical
                // rows, which FirstOrDefault reduces to the first one; the result is null when the
                // number is unknown.
                string sqlstr = string.Format(@"SELECT a.ID,
                                                    'DEL'[method],
                                                    a.B002001[Number]
                                                    FROM B002(nolock) a 
                                                    LEFT JOIN B003(NOLOCK) b on a.ID=b.B002ID
                                                    LEFT JOIN B001(NOLOCK) c ON a.B001ID=c.ID
                                                    WHERE a.B002001=@B002001");
                return context.Database.SqlQuery<delDevicePersonModel>(sqlstr, new SqlParameter("@B002001", personno)).FirstOrDefault();
            }
        }
        #endregion
        #region 执行成功
        /// <summary>
        /// 执行成功
        /// </summary>
        /// <param name="taskid">任务的ID</param>
        /// <param name="error">客户端返回的结果</param>
        /// <returns></returns>
        public int taskSuccess(string taskid, string error)
        {
            using (var context = new NHDbContext())
            {
                // Uses a 0-means-success convention: res stays 1 unless the update changes at
                // least one row.
                int res = 1;
                // Marks the command finished: it sets C008002 to 'T' and C008012 to 2, stores the
                // client's reply in C008013 and stamps C008011 with the database time. After this
                // the row no longer passes getdevicelist's pending filter.
                string taskstr = string.Format(@"UPDATE C008 SET C008002='T',C008012=2,C008013=@C008013,C008011=GETDATE() WHERE ID=@ID ");
                // A null reply is stored as an empty string, and a null or empty taskid is sent as
                // an empty string, so neither parameter carries a null value. An ID that matches
                // no row leaves res at 1.
                if (context.Database.ExecuteSqlCommand(taskstr, new SqlParameter("@C008013", error ?? ""), new SqlParameter("@ID", string.IsNullOrEmpty(taskid) ? "" : taskid)) > 0)
                {
                    res = 0;
                }
                return res;
            }
        }
        #endregion
        #region 消费记录添加
        public Tuple<int, string> addDiningRecord(ConsumptionModel model)
        {
            using (var context = new NHDbContext())
            {
                string res = "操作失败";
                // The name, mark and reply parameters are always empty strings; only the number,
                // card, machine and meal time come from the model.
                SqlParameter[] commandTextparms = {new SqlParameter("@person", model.Number),
                                                    new SqlParameter("@name", ""),
                                                    new SqlParameter("@skkh", model.CardNumber),
                                                    new SqlParameter("@sn", model.MachineNo),
                                                    new SqlParameter("@dtime", model.MealsTime),
                                                    new SqlParameter("@mark", ""),
                                                    new SqlParameter("@replyresult", "")
                                                   };
                // The row count from ExecuteSqlCommand is discarded, so a failure reaches the
                // caller only as an exception thrown out of this method.
                context.Database.ExecuteSqlCommand("exec p_devicerecord @person,@name,@skkh,@sn,@dtime,@mark,@replyresult", commandTextparms);


                // Reaching this point means the procedure call did not throw. The result is then
                // always code 0 with the success text, so the initial failure text is never
                // returned.
                int code = 0;
                res = "操作成功";
                return new Tuple<int, string>(code, res);


            }
        }


        #endregion
        #region 获取机具参数配置
        /// <summary>
        /// 获取机具参数配置
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public ConsumptionModel getSetting(string sn)
        {
            using (var context = new NHDbContext())
            {
                // sn is only tested for null or empty and is not used in the query. Any non-empty
                // value therefore reads the same row, while null or empty returns null.
                if (!string.IsNullOrEmpty(sn))
                {
                    // Reads the six C015 settings with no WHERE clause.
                    string commandText = string.Format(@"SELECT 
                                                C015005[DiningMode],
                                                C015006[Quota],
                                                C015007[DiningLimit],
                                                C015008[WalletMode],
                                                C015009[Deduction],
                                                C015010[SchoolTime]
                                                FROM C015(NOLOCK) a");

                    // FirstOrDefault takes the first row the database returns, in no set order, or
                    // null when C015 is empty.
                    return context.Database.SqlQuery<ConsumptionModel>(commandText, new object[] { }).FirstOrDefault();
                }
                return null;

            }
        }

        /// <summary>
        /// 获取机具参数配置
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public IList<ConsumptionModel> getPeriod(string sn)
        {
            using (var context = new NHDbContext())
            {
                // As in getSetting, sn only decides whether the query runs: null or empty returns
                // null, and any other value returns every D002 row with D002005 = 0.
                if (!string.IsNullOrEmpty(sn))
                {
                    // Produces one D002002 string per row with 30 Name=value entries: three per
                    // day for Sunday to Saturday and three for each of three holiday sets, each
                    // followed by a tab, including the last. Entry k, counted from 0, reads two
                    // four-character slices of D002007 starting at positions 1+8k and 5+8k. Each
                    // slice passes through dbo.f_int2hex and is left-padded with '0' to four
                    // characters. The two slices are joined into eight characters for
                    // dbo.f_hex2int, then cast to int and varchar(10). For example, SunTime2 (k =
                    // 1) reads positions 9 and 13, and Hol3Time3 (k = 29) reads 233 and 237.
                    string commandText = string.Format(@"SELECT D002001,
                                                'SunTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,1,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,5,4)),4))))+char(9)+
                                                'SunTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,9,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,13,4)),4))))+char(9)+
                                                'SunTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,17,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,21,4)),4))))+char(9)+
                                                'MonTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,25,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,29,4)),4))))+char(9)+
                                                'MonTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,33,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,37,4)),4))))+char(9)+
                                                'MonTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,41,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,45,4)),4))))+char(9)+
                                                'TueTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,49,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,53,4)),4))))+char(9)+
                                                'TueTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,57,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,61,4)),4))))+char(9)+
                                                'TueTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,65,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,69,4)),4))))+char(9)+
                                                'WedTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,73,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,77,4)),4))))+char(9)+
                                                'WedTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,81,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,85,4)),4))))+char(9)+
                                                'WedTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,89,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,93,4)),4))))+char(9)+
                                                'ThuTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,97,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,101,4)),4))))+char(9)+
                                                'ThuTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,105,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,109,4)),4))))+char(9)+
                                                'ThuTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,113,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,117,4)),4))))+char(9)+
                                                'FriTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,121,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,125,4)),4))))+char(9)+
                                                'FriTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,129,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,133,4)),4))))+char(9)+
                                                'FriTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,137,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,141,4)),4))))+char(9)+
                                                'SatTime1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,145,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,149,4)),4))))+char(9)+
                                                'SatTime2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,153,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,157,4)),4))))+char(9)+
                                                'SatTime3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,161,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,165,4)),4))))+char(9)+
                                                'Hol1Time1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,169,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,173,4)),4))))+char(9)+
                                                'Hol1Time2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,177,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,181,4)),4))))+char(9)+
                                                'Hol1Time3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,185,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,189,4)),4))))+char(9)+
                                                'Hol2Time1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,193,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,197,4)),4))))+char(9)+
                                                'Hol2Time2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,201,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,205,4)),4))))+char(9)+
                                                'Hol2Time3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,209,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,213,4)),4))))+char(9)+
                                                'Hol3Time1='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,217,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,221,4)),4))))+char(9)+
                                                'Hol3Time2='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,225,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,229,4)),4))))+char(9)+
                                                'Hol3Time3='+convert(varchar(10),convert(int,dbo.f_hex2int(right('0000'+dbo.f_int2hex(substring(D002007,233,4)),4)+right('0000'+dbo.f_int2hex(substring(D002007,237,4)),4))))+char(9)[D002002]
                                                FROM D002 WHERE D002005=0");

                    // ToList yields an empty list, not null, when no D002 row has D002005 = 0. The
                    // tab-separated string is mapped by column name into the model's D002002
                    // property.
                    return context.Database.SqlQuery<ConsumptionModel>(commandText, new object[] { }).ToList();
                }
                return null;

            }
        }
        #endregion
    }
}
