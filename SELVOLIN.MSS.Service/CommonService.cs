/*
 * Serves the platform's shared endpoints: platform settings, login, token checks, function
 * permission checks and daily document numbers, each returned as a JSON string built from a status
 * and message model. Most methods open their own NHDbContext and run raw SQL, rewriting every
 * "dbo." prefix with UnionNameDB so the same statements can target another database. Login writes
 * a token into A004015, and the token, permission and menu-registration methods later find the
 * user by matching that column, so a client must log in before the others succeed. Document
 * numbers are kept in the Redis cache, not the database.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Common.Security;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.System;
using SELVOLIN.MSS.IService;
using SELVOLIN.MSS.Model;
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace SELVOLIN.MSS.Service
{
    public class CommonService : ICommonService
    {
        /// <summary>
        /// 對象字符串
        /// </summary>
        private string UnionNameDB = BaseGlobals.UnionNameDB;

        /// <summary>
        /// Static, so one lock is shared by every instance in this process; it does not serialize
        /// callers running in other processes against the same cache.
        /// </summary>
        private static readonly object DocumentNumberLock = new object();

        /// <summary>
        /// 請求測試
        /// </summary>
        public string hello(string data)
        {
            return "hello" + data;
        }

        /// <summary>
        /// Base builder behind the two helpers below; used directly by CheckUserToken to return
        /// status 999 for token failures instead of the usual 1.
        /// </summary>
        public static string ResponseBaseInfo(int status, string message)
        {
            BaseResponseModel responseModel = new BaseResponseModel()
            {
                status = status,
                message = message,
            };
            return JsonHelper.JsonConvertString(responseModel);
        }

        /// <summary>
        /// Status 0 marks success throughout this class; the message carries either a result such
        /// as a token or user code, or a numeric message code.
        /// </summary>
        public static string ResponseSuccessInfo(string message)
        {
            BaseResponseModel responseModel = new BaseResponseModel()
            {
                status = 0,
                message = message,
            };
            return JsonHelper.JsonConvertString(responseModel);
        }

        /// <summary>
        /// Status 1 marks failure; the message is a numeric message code, sometimes with an
        /// exception message appended.
        /// </summary>
        public static string ResponseErrorInfo(string message)
        {
            BaseResponseModel responseModel = new BaseResponseModel()
            {
                status = 1,
                message = message,
            };
            return JsonHelper.JsonConvertString(responseModel);
        }

        /// <summary>
        /// 獲取平台參數，如：平台名稱、LOGO、公司信息、卡片信息等等
        /// </summary>
        /// <returns></returns>
        public string GetPlatformPara()
        {
            using (NHDbContext db = new NHDbContext())
            {
                // Default reported when no company row can be read; in the union branch it is
                // overwritten even when the query returns nothing, so companyName can end up null
                // there.
                string companyName = "示例科技";
                int cardType = 0;
                int cardSector = 0;
                // Only in non-union mode does this call also seed data and prune logs, so every
                // call in that mode can write to the database.
                if (BaseGlobals.NHN8_Union == "0")
                {
                    //初始化系統用戶
                    if (db.A004.Where(i => i.A004001.ToUpper() == "NHSYS").FirstOrDefault() == null)
                    {
                        // Both seeded accounts get the same hash of the configured initial
                        // password; the existence check compares upper case, so an existing
                        // "nhsys" row also prevents seeding.
                        string pwd = SHAHelper.EncryptPassword(ConfigurationHelper.GetConfigurationValue("InitUserPassword"));
                        string userSql = "Insert Into A004(A002ID, A004001, A004002, A004003, A004004, A004005, A004006, A004007, A004008, A004009, A004010, A004011, A004012, A004013, A004014, A004015, A004016, Creator,CreateTime)\r\n                        Values(0, 'NHSYS', '系统维护员', '" + pwd + "', 'sysadmin@mail.example', getdate(), '2050-01-01', 1, 10, '', getdate(), '', '13899999999', 1, 0, '', 0, 'NHSYS',getdate());";
                        userSql = userSql + "Insert Into A004(A002ID, A004001, A004002, A004003, A004004, A004005, A004006, A004007, A004008, A004009, A004010, A004011, A004012, A004013, A004014, A004015, A004016, Creator,CreateTime)\r\n                        Values(0, 'admin', '超级管理员', '" + pwd + "', 'admin@mail.example', getdate(), '2050-01-01', 1, 10, '', getdate(), '', '13999999999', 1, 0, '', 0, 'NHSYS',getdate());";
                        // Both inserts run as one batch, so the admin row is only added when the
                        // NHSYS row is missing.
                        db.Database.ExecuteSqlCommand(userSql);
                    }
                    //获取公司信息
                    var companyInfo = db.A010.FirstOrDefault();
                    // When the table is empty it is seeded, but companyName keeps the default for
                    // this call; the seeded name is only read on a later call.
                    if(companyInfo == null)
                    {
                        //初始化公司表
                        string sql = "Insert Into A010(A010001, A010002, A010003, A010004, A010005, A010006, A010007, A010008, Creator, CreateTime)\r\n                        Values('示例科技', '示例区', '13899999999', '王生', '', '', 0, '', 'NHSYS', getdate())";
                        db.Database.ExecuteSqlCommand(sql);
                    }
                    else
                    {
                        companyName = companyInfo.A010001;
                    }
                    //獲取卡片信息
                    var cardInfo = db.A011.FirstOrDefault();
                    // Card type and sector stay 0 when no A011 row exists.
                    if (cardInfo != null)
                    {
                        cardType = cardInfo.A011004;
                        cardSector = cardInfo.A011005;
                    }
                    //删除90天前交易日志
                    string sql2 = "DELETE B008 WHERE B008002=1 AND datediff(day,createtime,GETDATE())>90";
                    // Runs on every call in this mode, removing B008 rows whose B008002 is 1 and
                    // whose createtime is more than 90 days old.
                    db.Database.ExecuteSqlCommand(sql2);
                }
                else
                {
                    //获取公司信息
                    string sql = "select top 1 A010001 from dbo.A010";
                    // Union mode only reads, through the prefixed tables, and seeds or deletes
                    // nothing.
                    sql = sql.Replace("dbo.", UnionNameDB);
                    companyName = db.Database.SqlQuery<string>(sql).FirstOrDefault();
                    //獲取卡片信息
                    sql = "select top 1 * from dbo.A011";
                    sql = sql.Replace("dbo.", UnionNameDB);
                    var cardInfo = db.Database.SqlQuery<A011>(sql).FirstOrDefault();
                    if (cardInfo != null)
                    {
                        cardType = cardInfo.A011004;
                        cardSector = cardInfo.A011005;
                    }
                }

                PlatformParaResponseModel responseModel = new PlatformParaResponseModel()
                {
                    data = new PlatformParaResponseData()
                    {
                        platformName = ConfigurationHelper.GetConfigurationValue("PlatformName"),
                        platformLogo = ConfigurationHelper.GetConfigurationValue("PlatformLogo"),
                        officialUrl = ConfigurationHelper.GetConfigurationValue("OfficialUrl"),
                        helpUrl = ConfigurationHelper.GetConfigurationValue("HelpUrl"),
                        language = ConfigurationHelper.GetConfigurationValue("Language"),
                        version = ConfigurationHelper.GetConfigurationValue("Version"),
                        companyName = companyName,
                        cardType = cardType,
                        cardSector = cardSector,
                        unionFlag = int.Parse(ConfigurationHelper.GetConfigurationValue("NHN8_Union")),
                        unionWebUrl = ConfigurationHelper.GetConfigurationValue("NHN8_WebUrl"),
                    }
                };
                return JsonHelper.JsonConvertString(responseModel);
            }
        }

        /// <summary>
        /// 用戶登錄
        /// </summary>
        /// <param name="userCode">工號</param>
        /// <param name="userPwd">工號密碼</param>
        /// <param name="VerifyCodeImg">驗證碼（圖片）</param>
        /// <param name="VerifyCodeSMS">短信驗證碼</param>
        /// <returns></returns>
        public string GetUserLogin(string userCode, string userPwd, string VerifyCodeImg, string VerifyCodeSMS)
        {
            using (var db = new NHDbContext())
            {
                // A null user code is sent as an empty string, so it simply finds no user.
                var user = db.Database.SqlQuery<A004>("select * from dbo.A004 where A004001=@userCode".Replace("dbo.", UnionNameDB), new SqlParameter("@userCode", userCode ?? "")).FirstOrDefault();
                if(user == null)
                {
                    //賬號不存在
                    return ResponseErrorInfo("00000022");
                }
                // Checks run in order: unknown account, then disabled account (A004007 not 1),
                // then password, so a disabled account reports disabled even with a wrong
                // password.
                if(user.A004007 != 1)
                {
                    //賬號被暫停使用
                    return ResponseErrorInfo("00000027");
                }
                // A null or empty password is checked as an empty string against the stored hash.
                if(!SHAHelper.CheckPasswordMatch(string.IsNullOrEmpty(userPwd) ? "" : userPwd, user.A004003))
                {
                    //密碼錯誤
                    return ResponseErrorInfo("00000023");
                }
                string token = GenerateRandomCode.CreateDateTimeRandomCode("yyyyMMddHHmmss", 14); //系統生成唯一的Token
                // Stores the new token and sets A004010 to the current time; the old token is
                // overwritten, so CheckUserToken and the permission checks stop accepting the
                // user's previous token.
                db.Database.ExecuteSqlCommand("Update dbo.A004 Set A004015=@token,A004010=getdate() Where A004001=@userCode".Replace("dbo.", UnionNameDB),
                    new SqlParameter("@token", token ?? ""), new SqlParameter("@userCode", userCode ?? ""));
                
                // On success the message field carries the token itself, not a message code.
                return ResponseSuccessInfo(token);
            }
        }

        /// <summary>
        /// 驗證Token
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public string CheckUserToken(string token)
        {
            using (var db = new NHDbContext())
            {
                string sql = "select * from dbo.A004 where A004015=@token";
                sql = sql.Replace("dbo.", UnionNameDB);
                // The user is found only by token, so this works only after GetUserLogin has
                // stored one.
                var user = db.Database.SqlQuery<A004>(sql, new SqlParameter("@token", token ?? "")).FirstOrDefault();
                if (user == null)
                {
                    //Token不存在
                    return ResponseBaseInfo(999, "00000024");
                }
                // Dates are compared against the web server's local clock, while the login update
                // stamps times with the database's getdate().
                if (user.A004005 > global::System.DateTime.Now)
                {
                    //密碼過期
                    return ResponseBaseInfo(999, "00000025");
                }
                if(user.A004006 < global::System.DateTime.Now)
                {
                    //賬號過期
                    return ResponseBaseInfo(999, "00000026");
                }
                if (user.A004007 != 1)
                {
                    //賬號未啟用
                    return ResponseBaseInfo(999, "00000027");
                }
                // On success the message carries the user code from A004001.
                return ResponseSuccessInfo(user.A004001);
            }
        }

        /// <summary>
        /// 校驗用戶功能權限
        /// </summary>
        /// <param name="token"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string CheckFunctionPermission(string token, string interfacePath)
        {
            using (var db = new NHDbContext())
            {
                //對請求進行路由分析
                interfacePath = "/api/" + interfacePath;

                //先確認Token存不存在，存不存在
                string sql = "select * from dbo.A004 where A004015=@token";
                sql = sql.Replace("dbo.", UnionNameDB);
                var user = db.Database.SqlQuery<A004>(sql, new SqlParameter("@token", token ?? "")).FirstOrDefault();
                if (user == null)
                {
                    //無法檢查到登錄狀態，Token不存在
                    return ResponseErrorInfo("00000024");
                }

                //Token存在，先檢查接口是否存在
                sql = "select * from dbo.A001 where A001005=@interfacePath";
                sql = sql.Replace("dbo.", UnionNameDB);
                // Only the first matching A001 row is used if several share the same path.
                var function = db.Database.SqlQuery<A001>(sql, new SqlParameter("@interfacePath", interfacePath)).FirstOrDefault();
                if (function == null)
                {
                    //接口不存在，請勿調用
                    return ResponseErrorInfo("00000028");
                }

                //接口存在，檢查用戶是否有權限調用
                sql = "select * from dbo.A005 where A001ID=" + function.ID + " and A004ID=" + user.ID;
                sql = sql.Replace("dbo.", UnionNameDB);
                var userFunction = db.Database.SqlQuery<A005>(sql).FirstOrDefault();
                if (userFunction == null)
                {
                    //沒有權限調用此功能
                    return ResponseErrorInfo("00000029");
                }

                //一切正常
                return ResponseSuccessInfo("00000030");
            }
        }

        /// <summary>
        /// 校驗用戶功能權限２
        /// </summary>
        /// <param name="token"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        public string CheckFunctionPermission(string token, string fNameZH, string fNameTW, string fNameEN, string router, string interfacePath)
        {
            // Registers unknown menus and interfaces into A001 as it meets them, then checks the
            // user's A005 grant for the matched entry. Menu entries have an empty A001005;
            // interface entries carry the path there. The NHSYS user skips the grant check once
            // the entry exists.
            using (var db = new NHDbContext())
            {
                //確認Token用戶
                string sql = "select * from dbo.A004 where A004015=@token";
                sql = sql.Replace("dbo.", UnionNameDB);
                var user = db.Database.SqlQuery<A004>(sql, new SqlParameter("@token", token ?? "")).FirstOrDefault();
                if (user == null)
                {
                    //無法檢查到登錄狀態，Token不存在
                    return ResponseErrorInfo("00000024");
                }

                //開始功能采集
                int parentCode = 0; //功能的父功能
                // Throws if router is null or empty, so callers must send at least one character,
                // normally the leading "/".
                router = router.Substring(1); //删除前面的"/"符号
                //判断是否有上级菜单
                if (router.IndexOf("/") > 0)
                {
                    //判断是否为路由（router）上级菜单
                    if (string.IsNullOrEmpty(interfacePath))
                    {
                        // For "sys/user" this takes "sys", which must already exist as a menu
                        // entry before the child can be registered.
                        string pRouter = router.Split('/')[0]; //先取首段，查看首段的是否已经登録过
                        sql = "select * from dbo.A001 where A001004=@router and A001005=''";
                        sql = sql.Replace("dbo.", UnionNameDB);
                        var function1 = db.Database.SqlQuery<A001>(sql, new SqlParameter("@router", pRouter)).FirstOrDefault();
                        if(function1 == null)
                        {
                            //请先完善上级菜单!!!
                            return ResponseErrorInfo("00000031");
                        }
                        //有上级菜单，需检查当前菜单是否存在，不存在的需先入库
                        sql = "select * from dbo.A001 where A001004=@router and A001005=''";
                        sql = sql.Replace("dbo.", UnionNameDB);
                        // Same query text as the parent lookup, now with the full router, to find
                        // the child menu itself.
                        var function2 = db.Database.SqlQuery<A001>(sql, new SqlParameter("@router", router)).FirstOrDefault();
                        if (function2 == null)
                        {
                            // Passes the parent's A001008 as the new entry's parent code; for
                            // entries made by addCheckFunctionPermission that column holds the
                            // entry's own ID.
                            return addCheckFunctionPermission(db, fNameZH, fNameTW, fNameEN, router, "", function1.A001008);
                        }
                        // Holds the ID of the matched entry itself, which is what the A005 grant
                        // check uses.
                        parentCode = function2.ID;
                    }
                    else
                    {
                        //是否為路由（router）
                        sql = "select * from dbo.A001 where A001004=@router and A001005=''";
                        sql = sql.Replace("dbo.", UnionNameDB);
                        // With an interface path, the full router must already be registered as a
                        // menu entry; that menu becomes the interface's parent.
                        var function1 = db.Database.SqlQuery<A001>(sql, new SqlParameter("@router", router)).FirstOrDefault();
                        if (function1 == null)
                        {
                            //请先完善上级菜单!!!!<是路由，找不到上级菜单>
                            return ResponseErrorInfo("00000032");
                        }
                        sql = "select * from dbo.A001 where A001004=@router and A001005=@interfacePath";
                        sql = sql.Replace("dbo.", UnionNameDB);
                        // An interface is matched on both router and path, so the same path under
                        // another router counts as a new entry.
                        var function2 = db.Database.SqlQuery<A001>(sql, new SqlParameter("@router", router), new SqlParameter("@interfacePath", interfacePath)).FirstOrDefault();
                        if(function2 == null)
                        {
                            return addCheckFunctionPermission(db, fNameZH, fNameTW, fNameEN, router, interfacePath, function1.A001008);
                        }
                        parentCode = function2.ID;
                    }
                }
                else
                {
                    // No A001005 filter here, so any entry with this router matches, interface
                    // rows included.
                    sql = "select * from dbo.A001 where A001004=@router";
                    sql = sql.Replace("dbo.", UnionNameDB);
                    var function1 = db.Database.SqlQuery<A001>(sql, new SqlParameter("@router", router)).FirstOrDefault();
                    if (function1 == null)
                    {
                        // A new top-level entry gets parent code 0.
                        return addCheckFunctionPermission(db, fNameZH, fNameTW, fNameEN, router, "", 0);
                    }
                    parentCode = function1.ID;
                }

                //不需要检查用户是否有权限，管理员超级用户都放行
                if (user.A004001.ToUpper() == "NHSYS")
                {
                    return ResponseSuccessInfo("00000030");
                }

                //接口存在，檢查用戶是否有權限調用
                sql = "select * from dbo.A005 where A001ID=" + parentCode + " and A004ID =" + user.ID;
                sql = sql.Replace("dbo.", UnionNameDB);
                var userFunction = db.Database.SqlQuery<A005>(sql).FirstOrDefault();
                if (userFunction == null)
                {
                    //沒有權限調用此功能
                    return ResponseErrorInfo("00000029");
                }
                //一切正常
                return ResponseSuccessInfo("00000030");
            }
        }

        /// <summary>
        /// 功能菜單自動生成
        /// </summary>
        /// <param name="router"></param>
        /// <param name="interfacePath"></param>
        /// <returns></returns>
        private string addCheckFunctionPermission(NHDbContext db, string fNameZH, string fNameTW, string fNameEN, string router, string interfacePath, int pCode)
        {
            // Runs on the caller's context, so the insert and the follow-up update share this
            // transaction and either both commit or both roll back.
            using (DbContextTransaction dbContextTransaction = db.Database.BeginTransaction())
            {
                try
                {
                    // Inserts the entry with the parent code in A001002, and in the same batch
                    // returns the new identity through scope_identity.
                    string sql = "Insert Into dbo.A001(A001001, A001001_EN, A001001_ZH_TW, A001002, A001003, A001004, A001005, A001006, A001007, A001008, A001009, Creator, CreateTime)\r\n                    Values(@fNameZH, @fNameEN, @fNameTW,"+pCode+",1, @router, @interfacePath, 1, '功能菜单', 0, 1, 'System', getdate()); SELECT CAST(scope_identity() AS INT);";
                    sql = sql.Replace("dbo.", UnionNameDB);
                    int newIndex = db.Database.SqlQuery<int>(sql,
                        new SqlParameter("@fNameZH", fNameZH ?? ""),
                        new SqlParameter("@fNameEN", fNameEN ?? ""),
                        new SqlParameter("@fNameTW", fNameTW ?? ""),
                        new SqlParameter("@router", router ?? ""),
                        new SqlParameter("@interfacePath", interfacePath ?? "")).FirstOrDefault();
                    //修改父级代码
                    sql = "Update dbo.A001 Set A001008="+ newIndex + ",A001009="+newIndex+" where ID="+ newIndex;
                    sql = sql.Replace("dbo.", UnionNameDB);
                    db.Database.ExecuteSqlCommand(sql);
                    dbContextTransaction.Commit();

                    // Returns status 1 with code 00000033 even after a successful commit, so the
                    // request that registers an entry never receives a pass; the check can only
                    // succeed on a later request.
                    return ResponseErrorInfo("00000033");
                }
                catch (Exception e)
                {
                    dbContextTransaction.Rollback();
                    // The exception text is appended straight after the code, so callers see the
                    // code followed by the message.
                    return ResponseErrorInfo("00000034"+e.Message);
                }
            }
        }

        /// <summary>
        /// 獲取最新單號（只適用於生產單號）
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetDocumentNumber(string type)
        {
            using (var db = new NHDbContext())
            {
                // The key, and the number itself, are scoped per type and per local calendar day,
                // so each day's sequence starts again at 00001.
                string timeStamp = DateTime.Now.ToString("yyyyMMdd");
                string documentNumber = "";
                // One request at a time reads and writes the number, so no two callers get the same one.
                lock (DocumentNumberLock)
                {
                    // Read and write stay inside the lock so two requests in this process cannot
                    // get the same number.
                    var lastNumber = NHRedisCache.Get("DocumentNumber:" + timeStamp + ":" + type);
                    if (string.IsNullOrEmpty(lastNumber))
                    {
                        documentNumber = type + timeStamp + "00001";
                    }
                    else
                    {
                        // Assumes a two-character type, so that index 10 skips type and date; for
                        // example with type "AB" and a stored number ending "00007", Substring(10)
                        // gives "00007", 7 + 1 gives "000008", and the last five characters give
                        // "00008".
                        string sequence = "00000" + (int.Parse(lastNumber.Substring(10)) + 1);
                        // Keeping only the last five digits means a sequence past 99999 wraps, for
                        // example 100000 becomes "00000".
                        documentNumber = type + timeStamp + sequence.Substring(sequence.Length - 5);
                    }

                    // 86400 is passed as the third argument of the cache insert; if the insert
                    // reports failure the number is dropped and an empty message is returned.
                    if (!NHRedisCache.Insert("DocumentNumber:" + timeStamp + ":" + type, documentNumber, 86400))
                    {
                        documentNumber = "";
                    }
                }
                // Returned with status 0 even when the number is empty, so callers must check for
                // an empty message.
                BaseResponseModel responseModel = new BaseResponseModel()
                {
                    status = 0,
                    message = documentNumber,
                };
                return JsonHelper.JsonConvertString(responseModel);
            }
        }
    }
}
