/*
 * Exercises CommonService against the database reached through NHDbContext: the echo call,
 * platform parameters and the rows they seed or prune, login and token checks, function permission
 * checks by menu router and by interface path, and document numbering. Each test calls the service
 * and then opens a short-lived NHDbContext to read or add rows. Later service calls therefore see
 * what earlier steps saved. Random suffixes on routers and document types keep a test's rows apart
 * from rows left by earlier runs.
 */
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.Entity.System;
using SELVOLIN.MSS.Service;
using System;
using System.Linq;
using System.Threading;
using Xunit;
using static SELVOLIN.MSS.Tests.TestData;

namespace SELVOLIN.MSS.Tests
{
    public class CommonServiceTests
    {
        /// <summary>
        /// xUnit builds a new test class instance for each test, so this field gives every test its
        /// own CommonService and carries no state between tests.
        /// </summary>
        private readonly CommonService service = new CommonService();

        [Fact]
        public void HelloAnswersItsData()
        {
            // The answer is the literal prefix followed by the argument, so "X" gives "helloX".
            Assert.Equal("helloX", service.hello("X"));
        }

        [Fact]
        public void PlatformParaSeedsUsersCompanyAndPrunesOldDeviceCommands()
        {
            using (var db = new NHDbContext())
            {
                // The two B008 rows share B008002 and differ only in B008001 and CreateTime, one
                // 100 days old and one new, so the checks below show which age the pruning
                // removes.
                db.B008.Add(new B008 { B008002 = 1, B008001 = "old", Creator = "t", CreateTime = DateTime.Now.AddDays(-100) });
                db.B008.Add(new B008 { B008002 = 1, B008001 = "new", Creator = "t", CreateTime = DateTime.Now });
                db.SaveChanges();
            }
            // The first GetPlatformPara call answers the parameters and also does the seeding and
            // pruning checked below; the second call for companyName must not seed again, which
            // the counts of exactly 1 enforce.
            var data = Json(service.GetPlatformPara())["data"];
            Assert.Equal("门禁一卡通管理平台", (string)data["platformName"]);
            Assert.Equal(0, (int)data["unionFlag"]);
            Assert.Equal("示例科技", (string)Json(service.GetPlatformPara())["data"]["companyName"]);
            using (var db = new NHDbContext())
            {
                // Exactly one NHSYS row, one admin row and one A010 row after two GetPlatformPara
                // calls shows that seeding does not add duplicates.
                Assert.Equal(1, db.A004.Count(u => u.A004001 == "NHSYS"));
                Assert.Equal(1, db.A004.Count(u => u.A004001 == "admin"));
                Assert.Equal(1, db.A010.Count());
                // The 100-day-old row is gone while the fresh row with the same B008002 stays.
                Assert.False(db.B008.Any(c => c.B008001 == "old"));
                Assert.Equal(1, db.B008.Count(c => c.B008001 == "new"));
            }
        }

        [Fact]
        public void LoginAnswersATokenThatChecksBackToTheUser()
        {
            // The token from the first login checks back with the user name admin as its message.
            string token = AdminToken();
            Assert.Equal("admin", (string)Json(service.CheckUserToken(token))["message"]);
            // A second login gives a different token, and after it the first token is answered
            // with 00000024 instead of the user name, so only the newest login's token still
            // checks back.
            Assert.NotEqual(token, AdminToken());
            Assert.Equal("00000024", (string)Json(service.CheckUserToken(token))["message"]);
        }

        [Fact]
        public void LoginRefusesWrongPasswordAndUnknownUser()
        {
            // GetPlatformPara runs first because the earlier test shows it is the call that seeds
            // the admin account used here.
            service.GetPlatformPara();
            // A known user with a wrong password answers 00000023, while an unknown user answers
            // 00000022, so the two failures can be told apart.
            Assert.Equal("00000023", (string)Json(service.GetUserLogin("admin", "bad", "", ""))["message"]);
            Assert.Equal("00000022", (string)Json(service.GetUserLogin("nobody", "123456", "", ""))["message"]);
        }

        [Fact]
        public void FunctionPermissionRegistersMenuThenChecksTheGrant()
        {
            string token = AdminToken();
            // A random eight-hex-digit router keeps the menu row unique to this run, which the
            // Single lookup below relies on.
            string router = "/perm" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // On the first check of an unknown router the service adds a menu row and answers
            // 00000033; the same call again finds the row without a grant and answers 00000029.
            var first = Json(service.CheckFunctionPermission(token, "菜单", "菜單", "Menu", router, ""));
            Assert.Equal("00000033", (string)first["message"]);
            Assert.Equal("00000029", (string)Json(service.CheckFunctionPermission(token, "菜单", "菜單", "Menu", router, ""))["message"]);
            using (var db = new NHDbContext())
            {
                // The stored A001004 is the router without its leading slash, and the new row's
                // A001008 holds its own ID.
                A001 menu = db.A001.Single(f => f.A001004 == router.Substring(1));
                Assert.Equal(menu.ID, menu.A001008);
                int admin = db.A004.Single(u => u.A004001 == "admin").ID;
                // An A005 row linking the menu to admin is the grant that turns the next check
                // into 00000030.
                db.A005.Add(new A005 { A001ID = menu.ID, A004ID = admin, Creator = "t", CreateTime = DateTime.Now });
                db.SaveChanges();
            }
            Assert.Equal("00000030", (string)Json(service.CheckFunctionPermission(token, "菜单", "菜單", "Menu", router, ""))["message"]);
            // The two-segment router "/none/child" answers 00000031, a different code from the one
            // for the first check of a new router.
            Assert.Equal("00000031", (string)Json(service.CheckFunctionPermission(token, "子", "子", "Sub", "/none/child", ""))["message"]);
            // A token that never came from a login answers 00000024, the same code a superseded
            // token gets.
            Assert.Equal("00000024", (string)Json(service.CheckFunctionPermission("bad", "菜单", "菜單", "Menu", router, ""))["message"]);
        }

        [Fact]
        public void FunctionPermissionByInterfacePath()
        {
            string token = AdminToken();
            // A path that matches no A001005 value answers 00000028.
            Assert.Equal("00000028", (string)Json(service.CheckFunctionPermission(token, "Nothing/Here"))["message"]);
            using (var db = new NHDbContext())
            {
                var function = new A001 { A001001 = "接口", A001004 = "iface", A001005 = "/api/Iface/Call", Creator = "t", CreateTime = DateTime.Now };
                db.A001.Add(function);
                db.SaveChanges();
                // A001008 and A001009 can be set to the row's own ID only after the first
                // SaveChanges assigns that ID, hence the second save.
                function.A001008 = function.A001009 = function.ID;
                db.SaveChanges();
                // The overload is given "Iface/Call" and still finds the row stored with A001005
                // "/api/Iface/Call"; without a grant it answers 00000029, and after the A005 row
                // below it answers 00000030.
                Assert.Equal("00000029", (string)Json(service.CheckFunctionPermission(token, "Iface/Call"))["message"]);
                db.A005.Add(new A005 { A001ID = function.ID, A004ID = db.A004.Single(u => u.A004001 == "admin").ID, Creator = "t", CreateTime = DateTime.Now });
                db.SaveChanges();
            }
            Assert.Equal("00000030", (string)Json(service.CheckFunctionPermission(token, "Iface/Call"))["message"]);
        }

        [Fact]
        public void DocumentNumbersCountUpPerTypeAndDay()
        {
            // The type is "T" plus one random letter, so 26 types are possible. The numbers are
            // the type, today's yyyyMMdd and a five-digit counter: type TQ gives TQ, the date,
            // 00001, then the same with 00002. The expected values need the type to have no
            // numbers yet today.
            string type = "T" + (char)('A' + new Random().Next(26));
            string day = DateTime.Now.ToString("yyyyMMdd");
            string first = (string)Json(service.GetDocumentNumber(type))["message"];
            string second = (string)Json(service.GetDocumentNumber(type))["message"];
            Assert.Equal(type + day + "00001", first);
            Assert.Equal(type + day + "00002", second);
        }

        [Fact]
        public void DocumentNumbersAskedAtOnceAreAllDifferent()
        {
            string type = "C" + (char)('A' + new Random().Next(26));
            var numbers = new string[20];
            // The Barrier holds all 20 threads until each has arrived, then releases them together
            // so their GetDocumentNumber calls overlap.
            var start = new Barrier(numbers.Length);
            var threads = Enumerable.Range(0, numbers.Length).Select(i => new Thread(() =>
            {
                start.SignalAndWait();
                // Each thread writes only its own array slot, so the array needs no lock.
                numbers[i] = (string)Json(service.GetDocumentNumber(type))["message"];
            })).ToList();
            threads.ForEach(t => t.Start());
            threads.ForEach(t => t.Join());
            // Twenty distinct values mean no two concurrent calls got the same counter for the
            // type.
            Assert.Equal(numbers.Length, numbers.Distinct().Count());
        }
    }
}
