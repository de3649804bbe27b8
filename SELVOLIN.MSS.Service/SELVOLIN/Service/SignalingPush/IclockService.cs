/*
 * Reads and writes device records keyed by serial number, opening and disposing its own
 * NHDbContext in each call and keeping no shared state. SetValidation reports whether a serial has
 * exactly one B002 row and exactly one B017 row holding a hash derived from that B002 row.
 * getcdata reads the device's settings, modifyDate stamps its sync time and addctata logs the raw
 * messages it sends into B012. getInstructionlist and getInstruction return pending B008 commands.
 * modifyInstruction flags a command as handled, after which neither query returns it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Common.Security;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.Entity.System;
using SELVOLIN.MSS.IService.SignalingPush;
using SELVOLIN.MSS.Model;
using System.Data.SqlClient;
using System.Linq.Expressions;
using SELVOLIN.MSS.Model.SignalingPush;

namespace SELVOLIN.Service.SignalingPush
{
    public class IclockService : IIclockService
    {
        #region 修改同步时间
        /// <summary>
        /// 修改同步时间
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public int modifyDate(string sn)
        {
            using (var context = new NHDbContext())
            {
                // Resets B002021 to 0 and sets B002020 to the database time on every B002 row
                // whose B002004 equals sn. It returns the affected-row count, which is 0 for an
                // unknown serial.
                string taskstr = "UPDATE B002 SET B002021=0,B002020=GETDATE() WHERE B002004=@B002004";
                return context.Database.ExecuteSqlCommand(taskstr, new SqlParameter("@B002004", sn));
            }
        }
        #endregion

        #region 设备合法性验证
        /// <summary>
        /// 设备合法性验证
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public bool SetValidation(string sn, string method,string table,string PostStr)
        {
            using (var context = new NHDbContext())
            {
                // flag starts true and is set false in every failing branch; within each check,
                // the two branches differ only in what they log.
                bool flag = true;
                // Loads every B002 row with that serial so that both missing and duplicate rows
                // can be detected.
                var hql = context.B002.Where(i => i.B002004 == sn).ToList();
                // Zero rows and more than one row both fail. Any method value other than exactly
                // "Get" (case-sensitive) takes the second branch, which also logs the table name
                // and the posted body.
                if (hql.Count() != 1)
                {
                      if(method=="Get")
                        {
                            flag = false;
                            LogHelper.Error("cdata_B002_Get==>" + hql.Count() + "==>" + sn);
                        }
                        else
                        {
                            flag = false;
                            LogHelper.Error("cdata_B002_Post==>" + hql.Count() + "==>" + sn + "==>"+ table+"==>"+PostStr);
                        }
                }
                else
                {
                    B002 model = hql[0];
                    // The expected B017005 value is the MD5Helper hash of the serial, the row's
                    // B002005 and a fixed suffix, joined in that order. A null B002005 adds
                    // nothing to the string.
                    var B002006 = MD5Helper.MD5(sn + model.B002005 + "SALT_PLACEHOLDER");
                    // Exactly one matching B017 row is required. The count logged in this branch
                    // is always 1, because it is the B002 count that already passed the first
                    // check.
                    if(context.B017.Where(i => i.B017005 == B002006).ToList().Count() != 1)
                    {
                        if (method == "Get")
                        {
                            flag = false;
                            LogHelper.Error("cdata_B017_Get==>" + hql.Count() + "==>" + sn );
                        }
                        else
                        {
                            flag = false;
                            LogHelper.Error("cdata_B017_Post==>" + hql.Count() + "==>" + sn + "==>" + table + "==>" + PostStr );
                        }
                        
                    }
                }
                return flag;
            }
        }
        #endregion

        #region 获取需要推送的消息
        public DevicecdataModel getcdata(string sn)
        {
            using (var context = new NHDbContext())
            {
                // After ',ID' is removed from the helper's column list, the only ID in the select
                // list is the a.ID named explicitly in the query.
                var columns = ConvertModelHelper.GetModeColumns<DevicecdataModel>();
                columns = columns.Replace(",ID", "");
                // SessionID is CONVERT(int, GETDATE()), which in SQL Server is a whole number of
                // days, not a value unique to each call. A device with several B003 rows yields
                // several rows and FirstOrDefault keeps one; an unknown serial returns null.
                string sqlstr = string.Format(@"SELECT a.ID,{0},CONVERT(int,GETDATE())[SessionID] FROM dbo.B002(NOLOCK) a 
                                                LEFT JOIN B003(NOLOCK) b on a.ID=b.B002ID WHERE a.B002004 = @sn", columns);
                return context.Database.SqlQuery<DevicecdataModel>(sqlstr, new SqlParameter("@sn", sn)).FirstOrDefault();
            }
        }
        #endregion

        #region 记录机具发的消息
        public bool addctata(string sn,string address, string table, string stamp, string opstamp, string photostamp, string type, string post)
        {
           
            using (var context = new NHDbContext())
            {
                bool res = false;
                // Each null or empty argument becomes an empty string, so every SqlParameter
                // carries a non-null value when the row is inserted.
                sn = string.IsNullOrEmpty(sn) ? "" : sn;
                address = string.IsNullOrEmpty(address) ? "" : address;
                table = string.IsNullOrEmpty(table) ? "" : table;
                stamp = string.IsNullOrEmpty(stamp) ? "" : stamp;
                opstamp = string.IsNullOrEmpty(opstamp) ? "" : opstamp;
                photostamp = string.IsNullOrEmpty(photostamp) ? "" : photostamp;
                type = string.IsNullOrEmpty(type) ? "" : type;
                post = string.IsNullOrEmpty(post) ? "" : post;
                var commandTextparms= new List<SqlParameter>() { new SqlParameter("@Creator","nhsys"),
                                                                new SqlParameter("@B012001",sn),
                                                                new SqlParameter("@B012002",address),
                                                                new SqlParameter("@B012003",table),
                                                                new SqlParameter("@B012004",stamp),
                                                                new SqlParameter("@B012005",opstamp),
                                                                new SqlParameter("@B012006",photostamp),
                                                                new SqlParameter("@B012007",type),
                                                                new SqlParameter("@B012008",post)}.ToArray();
                // Inserts one B012 row with a fixed Creator and a CreateTime taken from the
                // database clock. The method returns true when at least one row is affected.
                if (context.Database.ExecuteSqlCommand(@"INSERT INTO dbo.B012(B012001,B012002,B012003,B012004,B012005,B012006,B012007,B012008,Creator,CreateTime)
                                                    VALUES(@B012001,@B012002,@B012003,@B012004,@B012005,@B012006,@B012007,@B012008,@Creator,getdate())", commandTextparms) > 0)
                {
                    res = true;
                }
                return res;
            }
        }
        #endregion

        #region 获取设备的指令
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="sn">机具序号</param>
        /// <returns></returns>
        public List<DeviceCommandModel> getInstructionlist(string sn)
        {
            using (var context = new NHDbContext())
            {
                // Returns up to 50 commands for the serial whose B008002 is 0 and whose joined
                // B002 row has B002022 = 2; modifyInstruction is what changes B008002 to 1. The
                // WHERE test on b drops commands with no B002 match, and with no ORDER BY the set
                // of rows returned is not fixed.
                string sqlstr = string.Format(@"SELECT TOP 50 a.ID,a.B008003,a.B008001,a.B008008,a.B008012,a.B008003 FROM B008(NOLOCK) a 
                                                LEFT JOIN B002(NOLOCK) b ON a.B002ID=b.ID
                                                WHERE a.B008001=@B008001 AND a.B008002=0 AND b.B002022=2");
                return context.Database.SqlQuery<DeviceCommandModel>(sqlstr, new SqlParameter("@B008001", sn)).ToList();
            }
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="sn">机具序号</param>
        /// <returns></returns>
        public DeviceCommandModel getInstruction(string sn)
        {
            using (var context = new NHDbContext())
            {
                string sqlstr = string.Format(@"SELECT TOP 1 a.ID,a.B008003,a.B008001,a.B008008,a.B008012,a.B008003 FROM B008(NOLOCK) a 
                                                LEFT JOIN B002(NOLOCK) b ON a.B002ID=b.ID
                                                WHERE a.B008001=@B008001 AND a.B008002=0 AND b.B002022=3");
                // Uses the same pending filter but with B002022 = 3, and returns one row or null
                // when none qualifies.
                return context.Database.SqlQuery<DeviceCommandModel>(sqlstr, new SqlParameter("@B008001", sn)).FirstOrDefault();
            }
        }
        #endregion

        #region 获取当前时间戳
        public int getCurrentTime()
        {
            using (var context = new NHDbContext())
            {
                // Counts seconds as if every month had 31 days: ((year-2000)*372 + (month-1)*31 +
                // (day-1))*86400, plus the time of day in seconds. For the third day of the second
                // month of the year after 2000 at 04:05:06, this gives (372 + 31 + 2)*86400 +
                // 14706 = 35,006,706. The int result stays in range only while year-2000 is below
                // 67.
                return context.Database.SqlQuery<int>(@"SELECT (((DATEPART(year,getdate())-2000)*12*31+(DATEPART(month,getdate())-1)*31+(DATEPART(day,getdate())-1))*(24*60*60)+DATEPART(hour,getdate())*60*60+DATEPART(minute,getdate())*60+DATEPART(second,getdate()))").FirstOrDefault();
            }
        }
        #endregion

        #region 修改指令状态
        public int modifyInstruction(int ID, int B008012, string B008013)
        {
            using (var context = new NHDbContext())
            {
                SqlParameter[] commandTextparms = new List<SqlParameter>() { new SqlParameter("@ID", ID),
                                                                             new SqlParameter("@B008012",B008012),
                                                                             new SqlParameter("@B008013", B008013)}.ToArray();
                // Sets B008002 to 1, which takes the command out of both instruction queries. It
                // also records the supplied status and text and stamps B008010 and B008011 with
                // the database time. It returns the affected-row count, which is 0 when no row has
                // that ID.
                string updatestr = string.Format(@"UPDATE B008 SET B008002=1,B008012=@B008012,B008010=GETDATE(),B008013=@B008013,B008011=GETDATE() WHERE ID=@ID ");
                return context.Database.ExecuteSqlCommand(updatestr, commandTextparms);
            }
        }
        #endregion

        #region 获取审核结果
        public bool getCheck()
        {
            using (var context = new NHDbContext())
            {
                bool hasCheck = false;
                // Counts B008 rows for all devices together where B008012 is 2 and B008008 is
                // 'CHECK'; any count above zero returns true.
                string sqlstr = @"SELECT COUNT(0)[num] FROM dbo.B008(NOLOCK) WHERE B008012=2 and B008008='CHECK'";
                if (context.Database.SqlQuery<int>(sqlstr).FirstOrDefault() > 0)
                {
                    hasCheck = true;
                }
                return hasCheck;
            }
        }
        #endregion
    }
}
