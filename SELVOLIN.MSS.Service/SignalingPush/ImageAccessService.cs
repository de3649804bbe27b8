/*
 * Serves requests from a device identified by the string sn. Each method opens its own
 * NHDbContext, looks the device up in B002 by B002004, and answers with a JSON string built by
 * CommonService or JsonHelper. Heartbeat stamps the device row and counts its open B008 tasks.
 * GetTaskList hands out those tasks and marks them B008012=1, and SendTaskStatus later records the
 * device's outcome for each one, after which SetDifference adjusts B007 for tasks it marked 'OK'.
 * SendRecord stores a reported pass in B010; the remaining Send methods only log what they
 * receive.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Common.Security;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.IService.SignalingPush;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Model.SignalingPush;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace SELVOLIN.MSS.Service.SignalingPush
{
   /// <summary>
   /// Holds no fields: every method creates and disposes its own context, so nothing carries over
   /// between calls except what is written to the database.
   /// </summary>
   public class ImageAccessService : IImageAccessService
    {
        /// <summary>
        /// 设备心跳
        /// </summary>
        public string Heartbeat(string sn)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // The rows are materialised with ToList rather than FirstOrDefault so that
                // duplicates can be detected; zero matches and two or more matches both take the
                // error branch below, which logs the actual count.
                List<B002> b002 = db.B002.Where(i => i.B002004 == sn).ToList();
                if (b002.Count() != 1)
                {
                    LogHelper.Error("HeartbeatB002==>" + b002.Count() + "==>" + sn);
                    return CommonService.ResponseErrorInfo("设备序列号存在多记录！");
                }
                B002 db002 = b002[0];
                // A device whose B002019 is 1 is rejected before the update below, so its
                // heartbeat columns are not stamped.
                if(db002.B002019==1)
                    return CommonService.ResponseErrorInfo("设备未启用！");
                int b002id = db002.ID;
                //写心跳信息
                db.Database.ExecuteSqlCommand("Update B002 Set B002020=getdate(),B002021=0 Where ID=" + b002id);
                // taskFlag is a count, not a yes/no value; it uses the same B008012 0-or-1 filter
                // as GetTaskList, so tasks already handed out but not yet confirmed are included.
                // With three such rows the device receives taskFlag 3.
                int taskFlag= db.B008.Where(i => i.B002ID == b002id && (i.B008012 == 0 || i.B008012 == 1)).Count();
                // sysTime is the service's local clock, while version and appUrl are read from
                // configuration on every call.
                var data = new HeartbeatResponseData()
                {
                    sysTime = DateTime.Now,
                    version = ConfigurationHelper.GetConfigurationValue("ImageAccessApkVersion"),
                    appUrl = ConfigurationHelper.GetConfigurationValue("ImageAccessApkUrl"),
                    taskFlag= taskFlag
                    };
                HeartbeatResponseModel response = new HeartbeatResponseModel()
                {
                    data=data
                };
                return JsonHelper.JsonConvertString(response);
            }
        }

        /// <summary>
        /// 获取任务信息
        /// </summary>
        public string GetTaskList(string sn, int taskNum)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // Unlike Heartbeat, this takes the first matching row without rejecting duplicates
                // and does not check B002019.
                B002 b002 = db.B002.Where(i => i.B002004 == sn).FirstOrDefault();
                if(b002 == null)
                {
                    return CommonService.ResponseErrorInfo("不存在该序列号设备！");
                }
                // The aliases match the property names of TaskListResponseData so SqlQuery can map
                // the columns. Ordering by id returns the oldest tasks first, and taskNum 10
                // returns at most ten rows. Because rows already at B008012=1 still match, a task
                // handed out but never confirmed is sent again on the next call. A taskNum of 0
                // returns nothing, so no update runs and data is an empty list.
                string sql = "select top "+ taskNum + " id,C002ID uId,Convert(int,B008003) type,B008008 content from B008 where (B008012=0 or B008012=1) and B002ID=" + b002.ID+" order by id";
                List<TaskListResponseData> taskList = db.Database.SqlQuery<TaskListResponseData>(sql).ToList();
                if(taskList.Count>0)
                {
                    // content is rewritten in place for types 5, 12 and 13 only; every other type
                    // keeps the stored B008008 text.
                    taskList.ForEach(item =>
                    {
                        if (item.type == 5)//人员基本信息
                        {
                            SendPersonInfoResponseData personInfo = new SendPersonInfoResponseData();
                            // The aliases match SendPersonInfoResponseData. isnull makes timeID 0
                            // when the person has no B006 row for this device; uGroup is the
                            // number of B021 rows linking the person and the device; gIDs is
                            // always an empty string.
                            sql = "Select C002001 uCode,C002002 uName,C003015 departCode,C003016 departName," +
                                "Convert(varchar,C003004,120) inf,C002027 imgUrl," +
                                "(Select C005003 From dbo.C005 Where C002ID=a.ID) cardNo," +
                                "isnull((Select B006003 From B006 Where B002ID="+b002.ID+" and C002ID=a.ID),0) timeID," +
                                "(Select Count(*) From B021 Where C002ID=a.ID and B002ID=" + b002.ID + ") uGroup," +
                                "'' gIDs From dbo.C002 a left join dbo.C003 b On a.ID=b.C002ID Where a.ID=" + item.uId +""; 
                            // Only the tables written with the dbo. prefix (C002, C003, C005) are
                            // redirected to BaseGlobals.UnionNameDB; B006 and B021 have no prefix
                            // and are read from the current database.
                            sql = sql.Replace("dbo.", BaseGlobals.UnionNameDB);
                            personInfo = db.Database.SqlQuery<SendPersonInfoResponseData>(sql).FirstOrDefault();
                            item.content = JsonHelper.JsonConvertString(personInfo);
                        }
                        else if (item.type == 12)//心跳参数设置
                        {
                            //心跳参数设置请求条件是空
                            item.content = "{}";
                        }
                        else if (item.type == 13)//打开调试模式
                        {
                            //调试密码取自配置DeviceDebugPassword
                            string pwd = SHAHelper.EncryptPassword(ConfigurationHelper.GetConfigurationValue("DeviceDebugPassword"));
                            // The configured value is hashed by SHAHelper for each type-13 task
                            // and spliced into a one-field JSON object by concatenation.
                            item.content = "{\"passWord\":\"" + pwd + "\"}";
                        }
                    });

                    //更新任务状态
                    var ids = taskList.Select(i => i.id).ToArray();
                    // The list is non-empty inside this branch, so the IN list always has at least
                    // one id, for example "4,7,9".
                    string sWhere = string.Join(",", ids);
                    // The status update runs after all content has been built; if it affects no
                    // rows the list is cleared, so the device is not given tasks whose hand-out
                    // could not be recorded.
                    sql = "Update B008 Set B008002=1,B008010=getdate(),B008012=1 where id in(" + sWhere + ")";
                    if (db.Database.ExecuteSqlCommand(sql)==0)
                        taskList.Clear();
                }
                TaskListResponseModel response = new TaskListResponseModel()
                {
                    data =taskList
                };
                return JsonHelper.JsonConvertString(response);
            }
        }

        /// <summary>
        /// 设备发起的-采集的任务下发确认
        /// </summary>
        public string SendTaskStatus(string sn, List<SendTaskStatusRequestDataContent> content)
        {
            using (NHDbContext db = new NHDbContext())
            {
                if (db.B002.Where(i => i.B002004 == sn).FirstOrDefault()==null)
                {
                    return CommonService.ResponseErrorInfo("不存在该序列号设备！");
                }
                // All updates are collected into one batch string and run by a single
                // ExecuteSqlCommand; error texts supplied by the device go through the parameters
                // list, while ids are concatenated.
                string sql = "";
                List<SqlParameter> parameters = new List<SqlParameter>();
                //1、下发成功
                var ids1 = content.Select(i => i.id).ToArray();
                // Every reported id, whatever its flag, gets B008011 stamped; only an empty
                // content list leaves this step, and with it the whole batch, empty.
                string sWhere1 = string.Join(",", ids1);
                if (!string.IsNullOrEmpty(sWhere1))
                {
                    sql += "Update B008 Set B008011=getdate() where id in(" + sWhere1 + ");";
                }
                //2、下发失败
                foreach (SendTaskStatusRequestDataContent item in content.Where(i => i.flag == 0).ToList())
                {
                    // Names come from the current parameter count, so two flag-0 items produce
                    // @errInfo0 and @errInfo1 and the names never collide.
                    string paramName = "@errInfo" + parameters.Count;
                    sql += "Update B008 Set B008012=3,B008013=" + paramName + " where id=" + item.id + ";";
                    // A null errInfo is stored as an empty string.
                    parameters.Add(new SqlParameter(paramName, (object)item.errInfo ?? ""));
                }
                //3、采集成功
                var ids3 = content.Where(i => i.flag == 1).ToList().Select(i => i.id).ToArray();
                string sWhere3 = string.Join(",", ids3);
                if (!string.IsNullOrEmpty(sWhere3))
                {
                    sql += "Update B008 Set B008012=2,B008013='OK' where id in(" + sWhere3 + ");";
                }
                //4、采集失败
                foreach (SendTaskStatusRequestDataContent item in content.Where(i => i.flag == 3 || i.flag == 4 || i.flag == 5||i.flag==6||i.flag==7||i.flag==8).ToList())
                {
                    // Flags 3 to 8 each map to a fixed message with B008012=3; any other flag,
                    // such as 2 or 9, receives only the B008011 stamp from step 1.
                    switch(item.flag)
                    {
                        case 3:
                            sql += "Update B008 Set B008012=3,B008013='生成模板失败' where id=" + item.id + ";";
                            break;
                        case 4:
                            sql += "Update B008 Set B008012=3,B008013='模板入库失败' where id=" + item.id + ";";
                            break;
                        case 5:
                            sql += "Update B008 Set B008012=3,B008013='图片质量异常' where id=" + item.id + ";";
                            break;
                        case 6:
                            sql += "Update B008 Set B008012=3,B008013='图片下载失败' where id=" + item.id + ";";
                            break;
                        case 7:
                            sql += "Update B008 Set B008012=3,B008013='无图片' where id=" + item.id + ";";
                            break;
                        case 8:
                            sql += "Update B008 Set B008012=3,B008013='无卡号' where id=" + item.id + ";";
                            break;
                    }
                }
                //采集成功的B007和B008区别
                if (!string.IsNullOrEmpty(sql))
                {
                    //更新数据
                    if (db.Database.ExecuteSqlCommand(sql, parameters.ToArray()) > 0)
                    {
                        // Runs only after the batch affected at least one row, and is passed
                        // sWhere3, which is empty when no item had flag 1.
                        SetDifference(db, sWhere3);
                        return CommonService.ResponseSuccessInfo("00000003");
                    }
                    else
                    {
                        // The batch ran but changed nothing, for example when none of the reported
                        // ids exist in B008.
                        return CommonService.ResponseErrorInfo("执行失败！");
                    }
                }
                else
                {
                    // Reached only when content is empty, because any item adds the step-1
                    // statement.
                    return CommonService.ResponseErrorInfo("数据异常！");
                }
            }
        }
        /// <summary>
        /// Uses the caller's context and a comma-separated id list. For each B008 row whose B008013
        /// reads OK, a B008003 of "12" deletes the B007 link for that device and person, and "5"
        /// inserts one. Any exception is caught and logged, so a failure here leaves the reply from
        /// SendTaskStatus unchanged, and statements already run earlier in the loop stay applied.
        /// </summary>
        public void SetDifference(NHDbContext db, string idsOk)
        {
            //设置差异表：B007设备人员信息同步，B008设备与人员关系下发信息
            try
            {
                // For an empty idsOk, Split yields one empty string and int.Parse throws; the
                // catch logs it and B007 is left unchanged.
                int[] ids = Array.ConvertAll(idsOk.Split(','), int.Parse);
                for (int i = 0; i < ids.Length; i++)  //for循环
                {
                    int id = ids[i];
                    B008 b008 = db.B008.Where(x => x.ID == id).FirstOrDefault();
                    // ToUpper makes the comparison case-insensitive, so rows set to 'OK' by
                    // SendTaskStatus, or earlier, pass.
                    if (b008 != null && b008.B008013.ToUpper() == "OK")
                    {
                        //采集成功
                        if (b008.B008003 == "12")
                        {
                            // Removes every B007 row for this device and person pair.
                            db.Database.ExecuteSqlCommand(
                                  "DELETE B007 WHERE B002ID=@B002ID AND C002ID=@C002ID",
                                  new SqlParameter("@C002ID", b008.C002ID),
                                  new SqlParameter("@B002ID", b008.B002ID)
                                    );
                        }
                        else if (b008.B008003 == "5")//新增人员
                        {
                            //插入避免重复插入
                            string sql = string.Format("INSERT INTO B007(Creator,CreateTime,C002ID,B002ID,B007001,B007002,B007003,B007004,B007007) " +
                                "SELECT Creator,GETDATE(),C002ID,B002ID,B008001,0,0,0,1 from B008 a " +
                                "WHERE ID=@B008ID and not exists (select B002ID,C002ID from B007 where a.B002ID=B002ID and a.C002ID=C002ID)");

                            // The NOT EXISTS check means a repeated confirmation of the same task,
                            // or an existing link, adds no second B007 row for the same B002ID and
                            // C002ID; B008001 is copied into B007001 and the last four columns get
                            // fixed values 0, 0, 0, 1.
                            db.Database.ExecuteSqlCommand(
                                 sql,
                                 new SqlParameter("@B008ID", id)
                                   );
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the exception is not rethrown.
                LogHelper.Error("ImageAccessService==>SetDifferenceError==>" + ex.Message);
            }
        }
        /// <summary>
        /// 人员组平台下发子系统接入系统参数指令
        /// </summary>
        public string SendSystemParam(string sn, List<SendSystemParamRequestDataContent> content)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // This method and the four that follow share one pattern: confirm that some B002
                // row matches sn, log the received content as JSON, and return success code
                // "00000003" without writing anything.
                if (db.B002.Where(i => i.B002004 == sn).FirstOrDefault() == null)
                {
                    return CommonService.ResponseErrorInfo("不存在该序列号设备！");
                }
                LogHelper.Info(sn + "===>" + JsonHelper.JsonConvertString(content));
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }

        /// <summary>
        /// 人员组平台下发通行时间段指令
        /// </summary>
        public string SendPassageTimes(string sn, List<SendPassageTimesRequestDataContent> content)
        {
            using (NHDbContext db = new NHDbContext())
            {
                if (db.B002.Where(i => i.B002004 == sn).FirstOrDefault() == null)
                {
                    return CommonService.ResponseErrorInfo("不存在该序列号设备！");
                }
                LogHelper.Info(sn + "===>" + JsonHelper.JsonConvertString(content));
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }

        /// <summary>
        /// 人员组平台下发特殊物品清单指令
        /// </summary>
        public string SendPassingGoods(string sn, List<SendPassingGoodsRequestDataContent> content)
        {
            using (NHDbContext db = new NHDbContext())
            {
                if (db.B002.Where(i => i.B002004 == sn).FirstOrDefault() == null)
                {
                    return CommonService.ResponseErrorInfo("不存在该序列号设备！");
                }
                LogHelper.Info(sn + "===>" + JsonHelper.JsonConvertString(content));
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }
        /// <summary>
        /// 人员组平台下发人员名单指令
        /// </summary>
        public string SendPersonList(string sn, List<SendPersonListRequestDataContent> content)
        {
            using (NHDbContext db = new NHDbContext())
            {
                if (db.B002.Where(i => i.B002004 == sn).FirstOrDefault() == null)
                {
                    return CommonService.ResponseErrorInfo("不存在该序列号设备！");
                }
                LogHelper.Info(sn + "===>" + JsonHelper.JsonConvertString(content));
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }

        /// <summary>
        /// 人员组平台下发人员详细信息指令
        /// </summary>
        public string SendPersonInfo(string sn, SendPersonInfoRequestDataContent content)
        {
            using (NHDbContext db = new NHDbContext())
            {
                if (db.B002.Where(i => i.B002004 == sn).FirstOrDefault() == null)
                {
                    return CommonService.ResponseErrorInfo("不存在该序列号设备！");
                }
                LogHelper.Info(sn + "===>" + JsonHelper.JsonConvertString(content));
                return CommonService.ResponseSuccessInfo("00000003");
            }
        }
        /// <summary>
        /// 人员组平台下发实时指令回复指令
        /// </summary>
        public string RealTimeReply(string sn, RealTimeReplyRequestDataContent content)
        {
            using (NHDbContext db = new NHDbContext())
            {
                // Failures are reported through resultFlag and info inside the data object rather
                // than through ResponseErrorInfo, so success and failure replies share one JSON
                // shape.
                var response = new RealTimeReplyResponseData();
                List<B002> b002 = db.B002.Where(i => i.B002004 == sn).ToList();
                if (b002.Count() != 1)
                {
                    LogHelper.Error("RealTimeReplyB002==>" + b002.Count() + "==>" + sn);
                    response.resultFlag = 0;
                    response.info = "设备序列号存在多记录！";
                }
                else
                {
                    //B002查询存在
                    B002 db002 = b002[0];
                    int b002id = db002.ID;
                    // The key is the MD5 of sn, B002005 and a fixed suffix, concatenated in that
                    // order; exactly one B017 row must carry it in B017005. SendRecord builds the
                    // same key.
                    string sqh = MD5Helper.MD5(sn + db002.B002005 + "DEVICE_SALT_PLACEHOLDER");
                    List<B017> b017 = db.B017.Where(i => i.B017005 == sqh).ToList();
                    if (b017.Count() != 1)
                    {
                        LogHelper.Error("RealTimeReplyB017==>" + b017.Count() + "==>" + sn + "==>" + b002id + "==>" + sqh);
                        response.resultFlag = 0;
                        response.info = "设备点数据异常！";
                    }
                    else
                    {
                        // resultFlag is 1 only when both lookups find exactly one row.
                        response.resultFlag = 1;
                        response.info = "打卡成功！";
                    }
                }
                RealTimeReplyResponseModel replyResponse = new RealTimeReplyResponseModel()
                {
                    data =response
                };
                return JsonHelper.JsonConvertString(replyResponse);
            }
        }
        /// <summary>
        /// 人员组平台下发人员刷卡记录指令
        /// </summary>
        public string SendRecord(string sn, SendRecordRequestDataContent content,string imgUrl)
        {
            using (NHDbContext db = new NHDbContext())
            {
                List<B002> b002 = db.B002.Where(i => i.B002004 == sn).ToList();
                if (b002.Count() != 1)
                {
                    LogHelper.Error("SendRecordB002==>" + b002.Count() + "==>" + sn);
                    return CommonService.ResponseErrorInfo("设备序列号存在多记录！");
                }
                //B002查询存在
                B002 db002 = b002[0];
                int b002id = db002.ID;
                // The same key as in RealTimeReply; anything other than exactly one B017 match
                // stops the method before any insert.
                string sqh = MD5Helper.MD5(sn + db002.B002005 + "DEVICE_SALT_PLACEHOLDER");
                List<B017> b017 = db.B017.Where(i => i.B017005 == sqh).ToList();
                if (b017.Count() != 1)
                {
                    LogHelper.Error("SendRecordB017==>" + b017.Count() + "==>" + sn + "==>" + b002id + "==>" + sqh);
                    return CommonService.ResponseErrorInfo("设备点数据异常！");
                }
                // B003040 from this row fills B010007, with 0 used when the device has no B003
                // row.
                B003 b003 = db.B003.Where(i => i.B002ID == b002id).FirstOrDefault();
                string pointNo = "";
                // Takes the first B016 row reached through B017 for this device; B016001 becomes
                // pointNo and B016004 decides the direction below.
                string sql = "SELECT b.B016001,b.B016003,b.B016004 FROM B016(NOLOCK) b INNER JOIN B017(NOLOCK) a ON a.B016ID=b.ID WHERE a.B002ID=" + b002id+"";//查询B016
                var device = db.Database.SqlQuery<DevicePointResponseTableData>(sql).FirstOrDefault();
                if(device!=null)
                { 
                    pointNo = device.B016001;
                }
                sql = "";
                // B002006 chooses what is inserted: 0 gives one row with B010011 set to 0, 1 gives
                // one row with the computed direction, and 2 gives both rows for a single pass.
                // Any other value leaves sql empty, so nothing is inserted and the failure reply
                // is returned.
                if (db002.B002006 == 0||db002.B002006==2)
                {
                    sql = "Insert Into B010(B002ID,C002ID,B010001,B010002,B010003,B010004,B010005,B010006," +
                "B010007,B010008,B010009,B010010,B010011,B010012,Creator,CreateTime)Values(" +
                b002id + "," + content.uId + ",@sn,@pointNo,'','',@times,@cardNo," +
                (b003 != null ? b003.B003040 : 0) + "," + content.rType + "," + content.flag + ",@imgUrl,0,@temperature, 'Dev', getdate());";
                }
                if (db002.B002006 == 1 || db002.B002006 == 2)
                {
                    int direction = 1;
                    if (device != null)
                    {
                        // A B016004 of 0 maps to 1 and any other value to 2; with no B016 row the
                        // direction stays 1.
                        direction = device.B016004 == 0 ? 1 : 2;
                    }
                    // += appends, so in mode 2 both inserts run in the same command.
                    sql += "Insert Into B010(B002ID,C002ID,B010001,B010002,B010003,B010004,B010005,B010006,B010007,B010008,B010009,B010010,B010011,B010012,Creator,CreateTime)Values(" +
                         b002id + "," + content.uId + ",@sn,@pointNo,'','',@times,@cardNo," +
                         (b003 != null ? b003.B003040 : 0) + "," + content.rType + "," + content.flag + ",@imgUrl," + direction + ",@temperature,'Dev', getdate());";
                }
                int exeCount = 0;
                if (!string.IsNullOrEmpty(sql))
                {
                    // Null text values are sent as empty strings, except temperature, which
                    // becomes DBNull so the column receives NULL. exeCount is the total for all
                    // statements, for example 2 in mode 2.
                    exeCount=db.Database.ExecuteSqlCommand(sql,
                        new SqlParameter("@sn", (object)sn ?? ""),
                        new SqlParameter("@pointNo", (object)pointNo ?? ""),
                        new SqlParameter("@times", (object)content.times ?? ""),
                        new SqlParameter("@cardNo", (object)content.cardNo ?? ""),
                        new SqlParameter("@imgUrl", (object)imgUrl ?? ""),
                        new SqlParameter("@temperature", (object)content.temperature ?? DBNull.Value));
                }
                // One inserted row is enough for the success reply.
                if (exeCount > 0)
                    return CommonService.ResponseSuccessInfo("记录保存成功！");
                else
                    return CommonService.ResponseErrorInfo("记录保存失败！");
            }
        }
    }
}
