/*
 * Backs a picture-upload client. userLogin checks an A004 account's password and stores a newly
 * generated code in A004015 as its token, and CheckUserToken maps a token back to that account.
 * uploadUserImg writes a person's new image path, records the change in C010 and runs the
 * personnel trigger on it. getUserInfo pages through C002 rows by ID. Each method opens and
 * disposes its own NHDbContext.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Common.Security;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.Entity.System;
using SELVOLIN.MSS.IService.Personnel;
using SELVOLIN.MSS.Model.Personnel;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace SELVOLIN.MSS.Service.Personnel
{
    public class RsPictureService : IRsPictureService
    {
        /// <summary>
        /// Returns (0, token) on success or (1, message). An unknown account and a wrong password
        /// give the same message, and a null password is checked as empty text.
        /// </summary>
        public Tuple<int, string> userLogin(string account, string pwd)
        {
            using (NHDbContext dbhelper = new NHDbContext())
            {
                int errorcode = 1;
                string errormessage = "操作失败";
                if (!string.IsNullOrEmpty(account))
                {
                    var user = dbhelper.A004.Where(i => i.A004001 == account).FirstOrDefault();
                    if (user != null)
                    {
                        if (SHAHelper.CheckPasswordMatch(!string.IsNullOrEmpty(pwd) ? pwd : "", user.A004003))
                        {
                            errorcode = 0;
                            // Each successful login overwrites A004015, so the token from an
                            // earlier login of the same account stops matching in CheckUserToken.
                            errormessage = GenerateRandomCode.CreateDateTimeRandomCode("yyyyMMddHHmmss", 14);
                            dbhelper.Database.ExecuteSqlCommand("Update A004 Set A004015=@A004015,Updater=getdate() Where A004001=@A004001",
                                new SqlParameter("@A004015", errormessage),
                                new SqlParameter("@A004001", account));
                        }
                        else
                            errormessage = "登录用户密码错误！";
                    }
                    else
                        errormessage = "登录用户密码错误！";
                }
                else
                    errormessage = "操作用户不能为空";
                return new Tuple<int, string>(errorcode, errormessage);
            }
        }

        public Tuple<int, string> CheckUserToken(string token)
        {
            using (NHDbContext dbhelper = new NHDbContext())
            {
                // A null token is searched as empty text. Result codes: 2 for no matching row, 1
                // when A004007 is not 1, and 0 with the A004001 account as the message.
                var existUser = dbhelper.Database.SqlQuery<A004>("Select * From A004 Where A004015 =@A004015", new SqlParameter("@A004015", token ?? "")).FirstOrDefault();
                if (existUser == null)
                    return new Tuple<int, string>(2, "token已失效，请重新登录");
                if (existUser.A004007 != 1)
                    return new Tuple<int, string>(1, "账号未启用");
                return new Tuple<int, string>(0, existUser.A004001);
            }
        }

        /// <summary>
        /// Returns (0, imagepath) on success. An unknown jobNum returns before Commit, so disposing
        /// the transaction rolls it back. An empty jobNum commits an empty transaction and returns
        /// code 1.
        /// </summary>
        public Tuple<int, string> uploadUserImg(string jobNum, string imagepath)
        {
            using (NHDbContext dbhelper = new NHDbContext())
            {
                int errorcode = 1;
                string errormessage = "操作失败";
                using (var ts = dbhelper.Database.BeginTransaction())
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(jobNum))
                        {
                            var user = dbhelper.C002.Where(i => i.C002001 == jobNum).FirstOrDefault();
                            if (user != null)
                            {
                                var updateParams = new[]{
                                    new SqlParameter("@C002027", imagepath),
                                    new SqlParameter("@ID", user.ID)
                                };
                                // Raw SQL does not refresh the tracked user entity, so
                                // user.C002027 below still holds the previous path. That old path
                                // goes to C010002 and the new one to C010003.
                                dbhelper.Database.ExecuteSqlCommand("UPDATE dbo.C002 SET Updater=GETDATE(),C002027=@C002027 WHERE ID=@ID", updateParams);

                                C010 model = new C010()
                                {
                                    C002ID = user.ID,
                                    C010001 = 5,
                                    C010002 = user.C002027,
                                    C010003 = imagepath,
                                    C010004 = 0,
                                    C010005 = "变更照片模板",
                                    Creator = "Rsuser",
                                    CreateTime = DateTime.Now
                                };
                                dbhelper.C010.Add(model);
                                // SaveChanges runs in the open transaction and fills model.ID,
                                // which the trigger uses to load this C010 row.
                                dbhelper.SaveChanges();

                                // C010001 5 makes the trigger call right_auto with czflag 5 and
                                // "A". Any failure there lands in the catch and rolls back the
                                // photo update as well.
                                PersonnelTriggerService.PersonelTrigger(dbhelper, "M", model.ID, user.ID, "A", 0, "Rsuser");
                            }
                            else
                                return new Tuple<int, string>(errorcode, "工号不存在");
                            errorcode = 0;
                            errormessage = imagepath;
                        }
                        else
                            errormessage = "工号为空!";
                        ts.Commit();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("UploadUserImg==>" + ex.Message);
                        errorcode = 1;
                        // For trigger failures this text carries the trigger's prefix.
                        errormessage = ex.Message;
                        ts.Rollback();
                    }
                    return new Tuple<int, string>(errorcode, errormessage);
                }
            }
        }

        public IList<RsPictureModel> getUserInfo(int maxId, int rSize, String account)
        {
            using (NHDbContext dbhelper = new NHDbContext())
            {
                string topClause = " Top " + rSize;
                // An rSize of zero or less returns null, not an empty list.
                if (rSize > 0)
                {
                    string sqlWhere = "";
                    // Rows come in ascending ID above maxId, so a caller pages by passing the last
                    // ID it got. For example, maxId 100 and rSize 50 give the first 50 rows with
                    // ID over 100. Only people with a C003 row where C003001=1 appear, and each
                    // C005 row adds its own output row. identityNumber is always empty.
                    string sql = string.Format(@"SELECT {0} a.ID,
                                                    a.C002001[jobNum],
                                                    a.C002002[userName],
                                                    c.C005002[cardNum],
                                                    ''[identityNumber],
                                                    C002027[imgPath]
                                                    FROM dbo.C002(NOLOCK) a
                                                    LEFT JOIN C003(NOLOCK) b ON a.ID=b.C002ID
                                                    LEFT JOIN C005(NOLOCK) c ON a.ID=c.C002ID where a.ID>@ID and b.C003001=1" + sqlWhere + " Order By a.ID", topClause);
                    return dbhelper.Database.SqlQuery<RsPictureModel>(sql, new SqlParameter("@ID", maxId)).ToList();
                }
                else
                    return null;
            }
        }
    }
}
