/*
 * Runs the system-area services against the live database and Redis, and checks the message codes
 * and JSON fields they answer. Each test builds its requests with the TestData helpers: Edit for
 * add and modify, Table for list filters and paging, Export for export fields. It calls one
 * service and reads the answer through Msg, Json or Data. Rows are named with a suffix from U() so
 * that one test's rows stay apart from another's. Menus and Group register fixtures that several
 * tests share. The company-info and system-parameter tests copy tables A010 and A011 first and put
 * the copies back in finally.
 */
using Newtonsoft.Json.Linq;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.System;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.System;
using SELVOLIN.MSS.Service;
using SELVOLIN.MSS.Service.System;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using Xunit;
using static SELVOLIN.MSS.Tests.TestData;

namespace SELVOLIN.MSS.Tests
{
    /// <summary>
    /// System area: company, parameters, dictionary, menus, operators, operation log, buildings, department groups, tasks.
    /// The tests build requests through ConvertModelHelper (TestData); the web start binds the JSON fields as they come.
    /// </summary>
    public class SystemAreaTests
    {
        /// <summary>
        /// Operator name, client address and base URL passed to every service call that takes them;
        /// the operation-log test expects Op and Ip to show up again in the stored rows.
        /// </summary>
        private const string Op = "admin", Ip = "10.0.0.1", Url = "http://web";

        /// <summary>
        /// Matches the signature shared by the seven Export*Table methods, so the last test can
        /// keep them in one array as method groups and drive them the same way.
        /// </summary>
        private delegate string ExportCall(string where, SqlParameter[] parameters, string file, string op, string ip, string path, string url);

        /// <summary>Registers root "R-u", menu "M-u" under it and button "B-M-u" for /api/{api} through the permission check.</summary>
        private static int[] Menus(string u, string api)
        {
            // Each call goes through CheckFunctionPermission with the admin token, and each call
            // names its parent by path. The root and the menu pass an empty interface. Only the
            // button gets "/api/" + api, which later lets the operation log link a path to this
            // chain.
            var common = new CommonService();
            string token = AdminToken();
            common.CheckFunctionPermission(token, "R-" + u, "R", "Root", "/r" + u, "");
            common.CheckFunctionPermission(token, "M-" + u, "M", "Menu", "/r" + u + "/m", "");
            common.CheckFunctionPermission(token, "B-M-" + u, "B", "Button", "/r" + u + "/m", "/api/" + api);
            using (var db = new NHDbContext())
            {
                // Reads back the three IDs in the order root, menu, button; callers index them as
                // [0], [1], [2]. Single throws unless each A001001 name occurs exactly once, so u
                // must not repeat between calls.
                return new[] { "R-", "M-", "B-M-" }.Select(n => db.A001.Single(f => f.A001001 == n + u).ID).ToArray();
            }
        }

        /// <summary>Adds a department group; answers its ID.</summary>
        private static int Group(string name)
        {
            // The add is expected to answer 00000003. Later tests check that A002002 reads back as
            // "note", so that value is fixed here for every group this helper makes.
            var p = Edit<DepartGroupDataRequestAddData>("A", out var c, out _, "A002001", name, "A002002", "note");
            Assert.Equal("00000003", Msg(new DepartGroupService().AddDepartGroup(c, p, Op, Ip, "DepartGroupService/AddDepartGroup")));
            // Finds the new row by exact A002001 match ("=," + name), so the group name must be
            // unique for Single to succeed.
            var lp = Table<DepartGroupRequestTableData>(out var lw, out int li, out int ls, "A002001", "=," + name);
            return (int)Data(new DepartGroupService().GetDepartGroupTable(lw, lp, 1, 10)).Single()["ID"];
        }

        [Fact]
        public void CompanyInfoIsSavedAndReadBack()
        {
            AdminToken();
            var service = new CompanyInfoService();
            List<A010> kept;
            // Copies the current A010 rows untracked, so finally can restore them after the test
            // empties the table.
            using (var db = new NHDbContext()) kept = db.A010.AsNoTracking().ToList();
            try
            {
                // GetCompanyInfo answers the existing row; its ID is fed into the save so the
                // update hits that row.
                string id = (string)Json(service.GetCompanyInfo(""))["data"]["ID"], name = "Co" + U();
                var p = Edit<CompanyInfoRequestSaveData>("S", out var c, out var w, "ID", id, "A010001", name, "A010002", "Addr", "A010003", "555", "A010006", "a@b.c");
                Assert.Equal("00000003", Msg(service.SaveCompanyInfo(c, w, p, Op, Ip, "CompanyInfoService/SaveCompanyInfo")));
                var after = Json(service.GetCompanyInfo(""))["data"];
                Assert.Equal(new[] { name, "Addr", "555", "a@b.c" }, new[] { "A010001", "A010002", "A010003", "A010006" }.Select(k => (string)after[k]));
                // Same save aimed at ID 999999, which matches no row; the service must answer
                // 01010002 instead of inserting.
                p = Edit<CompanyInfoRequestSaveData>("S", out c, out w, "ID", "999999", "A010001", name, "A010002", "x", "A010003", "x");
                Assert.Equal("01010002", Msg(service.SaveCompanyInfo(c, w, p, Op, Ip, "")));
                using (var db = new NHDbContext())
                {
                    // Empties A010 so the next read goes down the no-row path and answers
                    // 01010001.
                    db.A010.RemoveRange(db.A010);
                    db.SaveChanges();
                }
                Assert.Equal("01010001", Msg(service.GetCompanyInfo("")));
            }
            finally
            {
                // Runs even when an assertion fails: it clears whatever the test left and re-adds
                // the rows copied at the start.
                using (var db = new NHDbContext())
                {
                    db.A010.RemoveRange(db.A010);
                    db.A010.AddRange(kept);
                    db.SaveChanges();
                }
            }
        }

        [Fact]
        public void SystemParametersAreSavedAndReadBack()
        {
            var service = new SystemParameterService();
            List<A011> kept;
            using (var db = new NHDbContext())
            {
                // Copies then deletes A011, so the read below starts from an empty table.
                kept = db.A011.AsNoTracking().ToList();
                db.A011.RemoveRange(db.A011);
                db.SaveChanges();
            }
            try
            {
                // With no A011 row, the read still answers a record whose A011002, A011006 and
                // A011017 are 0. The save cycle then edits that record by its ID.
                var first = Json(service.GetSysParameter(""))["data"];
                Assert.Equal(new[] { 0, 0, 0 }, new[] { (int)first["A011002"], (int)first["A011006"], (int)first["A011017"] });
                SaveSysParameterCycle(service);
            }
            finally
            {
                using (var db = new NHDbContext())
                {
                    db.A011.RemoveRange(db.A011);
                    db.A011.AddRange(kept);
                    db.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Changes A011002 and A011020 and sends A011003 and A011004 back unchanged. Then it checks
        /// all four as a group, so a save that dropped or reset a field it was not asked to change
        /// would fail the check.
        /// </summary>
        private static void SaveSysParameterCycle(SystemParameterService service)
        {
            var before = Json(service.GetSysParameter(""))["data"];
            string[] keys = { "A011002", "A011003", "A011004", "A011020" };
            // A missing value becomes "" so the unchanged fields can be re-sent as strings.
            var old = keys.Select(k => (string)before[k] ?? "").ToArray();
            var p = Edit<SystemParameterRequestSaveData>("S", out var c, out var w, "ID", (string)before["ID"], "A011002", "9", "A011003", old[1], "A011004", old[2], "A011020", "x@y.z");
            Assert.Equal("00000003", Msg(service.SaveSysParameter(c, w, p, Op, Ip, "SystemParameterService/SaveSysParameter")));
            var after = Json(service.GetSysParameter(""))["data"];
            Assert.Equal(new[] { "9", old[1], old[2], "x@y.z" }, keys.Select(k => (string)after[k]));

            // An ID with no matching row must answer 01030002.
            p = Edit<SystemParameterRequestSaveData>("S", out c, out w, "ID", "999999", "A011002", "9", "A011003", "0", "A011004", "0");
            Assert.Equal("01030002", Msg(service.SaveSysParameter(c, w, p, Op, Ip, "")));
        }

        [Fact]
        public void DictionaryDataListTreeEditExportAndDelete()
        {
            var service = new DictionaryDataService();
            // The random six-digit A008001 type keeps this run's dictionary rows apart from other
            // rows, so the type filters below see only the three rows added here.
            string type = new Random().Next(100000, 999999).ToString(), u = U();
            // Adds one row of the test type under the given parent ("0" for top level) with the
            // given A008011 flag. It answers Msg, which the test then uses as the new row's ID.
            Func<string, string, string, string> add = (name, parent, fixedRow) =>
            {
                var p = Edit<DictionaryDataRequestAddData>("A", out var c, out var w, "A008001", type, "A008002", "c" + name, "A008003", name + u, "A008003_EN", "en",
                    "A008004", "1", "A008007", "0", "A008010", parent, "A008011", fixedRow);
                return Msg(service.AddDictionaryData(c, w, p, Op, Ip, "DictionaryDataService/AddDictionaryData"));
            };
            // root and locked sit at top level, child sits under root, and locked carries A008011
            // "1", which the delete checks depend on.
            string root = add("root", "0", "0"), child = add("child", root, "0"), locked = add("locked", "0", "1");

            // Reading the type at parent 0 answers only the top-level rows, root then locked,
            // without child.
            var list = Data(service.GetDictionaryData(int.Parse(type), 0));
            Assert.Equal(new[] { root, locked }, list.Select(r => (string)r["ID"]));
            // A008009 carries the row's own ID, both here and through GetDictionaryDataByID below.
            Assert.Equal(root, (string)list[0]["A008009"]);
            var tree = Data(service.GetDictionaryDataTree(int.Parse(type), 0));
            // The tree nests child under root, labelled with its A008003 name.
            Assert.Equal("child" + u, (string)tree.Single(n => (string)n["ID"] == root)["children"].Single()["label"]);
            Assert.Equal(child, (string)Json(service.GetDictionaryDataByID(int.Parse(child)))["data"]["A008009"]);

            var mp = Edit<DictionaryDataRequestModifyData>("M", out var mc, out var mw, "id", child, "A008002", "c2", "A008003", "renamed" + u, "A008004", "2", "A008007", "0");
            Assert.Equal("00000003", Msg(service.ModifyDictionaryData(mc, mw, mp, Op, Ip, "")));
            Assert.Equal("renamed" + u, (string)Json(service.GetDictionaryDataByID(int.Parse(child)))["data"]["A008003"]);
            // Modifying ID 999999 matches no row and must answer 00000010.
            mp = Edit<DictionaryDataRequestModifyData>("M", out mc, out mw, "id", "999999", "A008002", "c", "A008003", "x", "A008004", "2", "A008007", "0");
            Assert.Equal("00000010", Msg(service.ModifyDictionaryData(mc, mw, mp, Op, Ip, "")));

            // Filters to this type with A008010 "<>,0", which keeps only rows that have a parent,
            // so only the renamed child is exported; its second column shows root's ID.
            var xp = Export<DictionaryDataRequestExportData>(out string xw, "fieldKeys", "A008003,A008010", "fieldNames", "名称,上级",
                "A008001", "=," + type, "A008010", "<>,0");
            // The sheet comes back as rows of cell strings, with the header row first and the data
            // rows after it.
            var sheet = Xlsx(f => service.ExportDictionaryDataTable(xw, xp, f, Op, Ip, "X/Export", Url));
            Assert.Equal(new[] { "名称", "上级" }, sheet[0]);
            Assert.Equal(new[] { "renamed" + u, root }, sheet.Skip(1).Single());

            // Deleting root alone, while child still points at it, answers 00000011 and leaves it
            // in place.
            Assert.Equal("00000011", Msg(service.DeleteDictionaryData(root, Op, Ip, "")));
            // The row added with A008011 "1" cannot be deleted and answers 00000035; an empty ID
            // list answers 00000007.
            Assert.Equal("00000035", Msg(service.DeleteDictionaryData(locked, Op, Ip, "")));
            Assert.Equal("00000007", Msg(service.DeleteDictionaryData("", Op, Ip, "")));
            // A non-numeric ID makes the service report 00000012 followed by a full-width colon
            // and the FormatException text. The expected text is taken from int.Parse("x") itself,
            // so it follows the runtime's own wording.
            Assert.Equal("00000012：" + Assert.Throws<FormatException>(() => int.Parse("x")).Message, Msg(service.DeleteDictionaryData("x", Op, Ip, "")));
            // Deleting child and root in one call succeeds, so only locked remains for the type.
            Assert.Equal("00000003", Msg(service.DeleteDictionaryData(child + "," + root, Op, Ip, "")));
            Assert.Equal(new[] { locked }, Data(service.GetDictionaryData(int.Parse(type), 0)).Select(r => (string)r["ID"]));
        }

        [Fact]
        public void MenuFunctionsPageTreeAndExport()
        {
            var service = new MenuFunctionService();
            string u = U();
            // Gives a root, a menu and a button whose names all contain "M-" + u.
            int[] ids = Menus(u, "Menu/" + u);

            // The "like,M-" filter matches both "M-u" and "B-M-u". With one row per page sorted by
            // ID ascending, that gives 2 records over 2 pages, and page 2 holds the button.
            var lp = Table<MenuFunctionRequestTableData>(out var lw, out int li, out int ls, "A001001", "like,M-" + u, "pageIndex", "2", "pageSize", "1", "sortField", "ID", "sortType", "ASC");
            var answer = Json(service.GetMenuFunction(lw, lp, li, ls));
            Assert.Equal(2, (int)answer["totalRecords"]);
            Assert.Equal(2, (int)answer["totalPage"]);
            var row = answer["data"].Single();
            // The button's A001001_EN is "Button" and its A001002 is the menu's ID, the parent
            // passed at registration.
            Assert.Equal(new object[] { ids[2], "Button", ids[1] }, new object[] { (int)row["ID"], (string)row["A001001_EN"], (int)row["A001002"] });

            // With no filters or paging fields, the answer holds every row on one page, so the
            // data count equals totalRecords and the new root is among them.
            lp = Table<MenuFunctionRequestTableData>(out lw, out li, out ls);
            answer = Json(service.GetMenuFunction(lw, lp, li, ls));
            Assert.Equal(answer["data"].Count(), (int)answer["totalRecords"]);
            Assert.Contains(answer["data"], r => (int)r["ID"] == ids[0]);

            // The tree under the root has one node, the menu, whose only child is the button.
            var tree = Data(service.GetMenuFunctionTree(ids[0])).Single();
            Assert.Equal(new object[] { ids[1], "M-" + u, ids[2] }, new object[] { (int)tree["ID"], (string)tree["label"], (int)tree["children"].Single()["ID"] });

            var xp = Export<MenuFunctionDataRequestExportData>(out string xw, "fieldKeys", "A001001,A001005", "fieldNames", "名称,接口",
                "A001001", "like,M-" + u);
            var sheet = Xlsx(f => service.ExportMenuFunctionTable(xw, xp, f, Op, Ip, "X/Export", Url));
            Assert.Equal(new[] { "名称", "接口" }, sheet[0]);
            // Each row is joined into one string and the rows are sorted by length. The menu row
            // is "M-u" followed by its empty interface cell; the button row is "B-M-u" followed by
            // "/api/Menu/u".
            Assert.Equal(new[] { "M-" + u, "B-M-" + u + "/api/Menu/" + u }, sheet.Skip(1).Select(r => string.Concat(r)).OrderBy(s => s.Length));
        }

        [Fact]
        public void OperatorsAreAddedListedModifiedExportedAndDeleted()
        {
            AdminToken();
            var service = new OperatorInfoService();
            string u = U(), name = "op" + u;
            // The operator is put in a fresh group, so the later filters on A002001 and the group
            // delete can find it.
            int group = Group("OG" + u);
            var p = Edit<OperatorInfoDataRequestAddData>("A", out var c, out _, "A002ID", group.ToString(), "A004001", name, "A004002", "Name " + u,
                "A004005", "2024-01-01", "A004006", "2099-12-31", "A004007", "1", "A004013", "1");
            Assert.Equal("00000003", Msg(service.AddOperatorInfo(c, p, Op, Ip, "OperatorInfoService/AddOperatorInfo")));
            // Adding the same operator twice answers 01040002.
            Assert.Equal("01040002", Msg(service.AddOperatorInfo(c, p, Op, Ip, "")));
            var common = new CommonService();
            // A new operator can log in right away with "123456"; status 0 marks that success.
            Assert.Equal(0, (int)Json(common.GetUserLogin(name, "123456", "", ""))["status"]);

            // Each filter matches the new row. "like,e " matches "Name " + u. "in,1,2" matches
            // A004007 "1". The time_range upper bound "2024-01-01 00:00:00" equals A004005, so the
            // bound includes it.
            var lp = Table<OperatorInfoRequestTableData>(out var lw, out int li, out int ls, "A004002", "like,e " + u, "A002001", "=,OG" + u, "A004007", "in,1,2", "A004005", "time_range,2023-12-31,2024-01-01 00:00:00");
            var row = Data(service.GetOperatorInfoTable(lw, lp, li, ls)).Single();
            int id = (int)row["ID"];
            Assert.Equal(new[] { "Name " + u, "OG" + u }, new[] { (string)row["A004002"], (string)row["A002001"] });
            // Msg of a successful login is the token, which is read back from A004012 below.
            string token = Msg(common.GetUserLogin(name, "123456", "", ""));
            lp = Table<OperatorInfoRequestTableData>(out lw, out li, out ls, "A004001", "=," + name);
            // After login, A004012 reads " -- " followed by that token.
            Assert.Equal(" -- " + token, (string)Data(service.GetOperatorInfoTable(lw, lp, 1, 10)).Single()["A004012"]);
            Assert.Equal(new DateTime(2099, 12, 31), (DateTime)Json(service.GetOperatorInfoById(id))["data"]["A004006"]);

            // Same ID, same name, new A004002 and dates: the modify succeeds and the new name
            // reads back.
            var mp = Edit<OperatorInfoDataRequestModifyData>("M", out var mc, out var mw, "id", id.ToString(), "A002ID", group.ToString(), "A004001", name, "A004002", "New",
                "A004005", "2024-02-02", "A004006", "2098-01-01", "A004007", "1", "A004013", "1");
            Assert.Equal("00000003", Msg(service.ModifyOperatorInfo(mc, mw, mp, Op, Ip, "")));
            Assert.Equal("New", (string)Json(service.GetOperatorInfoById(id))["data"]["A004002"]);
            // A004001 "other" is refused for this ID with 01040004. An ID of 999999 with the
            // existing name answers 01040003.
            mp = Edit<OperatorInfoDataRequestModifyData>("M", out mc, out mw, "id", id.ToString(), "A002ID", "0", "A004001", "other", "A004005", "2024-02-02", "A004006", "2098-01-01", "A004007", "1");
            Assert.Equal("01040004", Msg(service.ModifyOperatorInfo(mc, mw, mp, Op, Ip, "")));
            mp = Edit<OperatorInfoDataRequestModifyData>("M", out mc, out mw, "id", "999999", "A002ID", "0", "A004001", name, "A004005", "2024-02-02", "A004006", "2098-01-01", "A004007", "1");
            Assert.Equal("01040003", Msg(service.ModifyOperatorInfo(mc, mw, mp, Op, Ip, "")));

            // The fieldKeys here carry table prefixes "a." and "b.", and the group name column is
            // filled with the group's A002001.
            var xp = Export<OperatorInfoRequestExportData>(out string xw, "fieldKeys", "a.A004001,b.A002001", "fieldNames", "账号,职能组",
                "A004001", "=," + name);
            var sheet = Xlsx(f => service.ExportOperatorInfoTable(xw, xp, f, Op, Ip, "X/Export", Url));
            Assert.Equal(new[] { new[] { "账号", "职能组" }, new[] { name, "OG" + u } }, sheet);

            // The group cannot be deleted while this operator belongs to it; the service answers
            // 00000014.
            Assert.Equal("00000014", Msg(new DepartGroupService().DeleteDepartGroup(group.ToString(), Op, Ip, "")));
            int admin;
            using (var db = new NHDbContext()) admin = db.A004.Single(a => a.A004001 == "admin").ID;
            // A list that includes the admin row answers 01040005 and deletes nothing. The next
            // line's delete of id alone then succeeds because id is still there.
            Assert.Equal("01040005", Msg(service.DeleteOperatorInfo(id + "," + admin, Op, Ip, "")));
            Assert.Equal("00000007", Msg(service.DeleteOperatorInfo("", Op, Ip, "")));
            Assert.Equal("00000003", Msg(service.DeleteOperatorInfo(id.ToString(), Op, Ip, "")));
            // After the delete, GetOperatorInfoById answers null data, and deleting the same ID
            // again answers 00000013.
            Assert.Equal(JTokenType.Null, Json(service.GetOperatorInfoById(id))["data"].Type);
            Assert.Equal("00000013", Msg(service.DeleteOperatorInfo(id.ToString(), Op, Ip, "")));
        }

        [Fact]
        public void OperatorPasswordsAreResetChangedAndCachedLogins()
        {
            AdminToken();
            var service = new OperatorInfoService();
            var common = new CommonService();
            string name = "pw" + U();
            // The operator gets no group (A002ID "0"); the NHSYS ID is looked up next because the
            // reset rules treat that account apart.
            var p = Edit<OperatorInfoDataRequestAddData>("A", out var c, out _, "A002ID", "0", "A004001", name, "A004002", "P", "A004005", "2024-01-01", "A004006", "2099-12-31", "A004007", "1");
            Assert.Equal("00000003", Msg(service.AddOperatorInfo(c, p, Op, Ip, "")));
            int id, nhsys;
            using (var db = new NHDbContext())
            {
                id = db.A004.Single(a => a.A004001 == name).ID;
                nhsys = db.A004.Single(a => a.A004001 == "NHSYS").ID;
            }
            var change = new LoginUserPasswordRequestTableData { A004001 = name, oldPdw = "123456", newPdw = "654321" };
            // Changes the password from "123456" to "654321". After that, login with the old
            // password answers 00000023 and login with the new one succeeds.
            Assert.Equal("00000003", Msg(service.SetLoginUserPassword(change, name, Ip, "")));
            Assert.Equal("00000023", Msg(common.GetUserLogin(name, "123456", "", "")));
            Assert.Equal(0, (int)Json(common.GetUserLogin(name, "654321", "", ""))["status"]);
            // Sending the same change again fails with "原密码错误", because oldPdw no longer matches.
            // A missing A004001 answers "用户不存在".
            Assert.Equal("原密码错误", Msg(service.SetLoginUserPassword(change, name, Ip, "")));
            Assert.Equal("用户不存在", Msg(service.SetLoginUserPassword(new LoginUserPasswordRequestTableData { A004001 = "none" + name }, name, Ip, "")));

            // Resetting by ID sets the password back to "123456", which the next login proves.
            Assert.Equal("00000003", Msg(service.SetOperatorInfoPassword(id.ToString(), Op, Ip, "")));
            Assert.Equal(0, (int)Json(common.GetUserLogin(name, "123456", "", ""))["status"]);
            // A list that includes NHSYS answers 01040007, and an empty list answers 01040006.
            Assert.Equal("01040007", Msg(service.SetOperatorInfoPassword(id + "," + nhsys, Op, Ip, "")));
            Assert.Equal("01040006", Msg(service.SetOperatorInfoPassword("", Op, Ip, "")));

            // With no "LoginUser:" + upper-cased name key set in Redis database 1, the call
            // answers false.
            Assert.False(service.updateLoginUserRedis(change));
            // Opens Redis from the RedisServer app setting, database 1, the same place the service
            // is checked against.
            IDatabase redis = ConnectionMultiplexer.Connect(ConfigurationManager.AppSettings["RedisServer"]).GetDatabase(1);
            redis.StringSet("LoginUser:" + name.ToUpper(), "{}");
            // Once the key exists, even as "{}", the call answers true and rewrites the entry.
            Assert.True(service.updateLoginUserRedis(change));
            var cached = Json(redis.StringGet("LoginUser:" + name.ToUpper()));
            // The rewritten entry holds A004001 and A004002 from the operator row, and no newPdw.
            Assert.Equal(new[] { name, "P", null }, new[] { (string)cached["A004001"], (string)cached["A004002"], (string)cached["newPdw"] });
        }

        [Fact]
        public void OperatorMenuRightsAllotmentAndAuditDepartments()
        {
            var service = new OperatorInfoService();
            string u = U(), name = "mr" + u;
            int[] menu = Menus(u, "Rights/" + u);
            var p = Edit<OperatorInfoDataRequestAddData>("A", out var c, out _, "A002ID", "0", "A004001", name, "A004005", "2024-01-01", "A004006", "2099-12-31", "A004007", "1", "A004013", "1");
            service.AddOperatorInfo(c, p, Op, Ip, "");
            int id;
            using (var db = new NHDbContext()) id = db.A004.Single(a => a.A004001 == name).ID;

            // Saves the menu and the button as this operator's rights. Read from the root, the
            // tree then shows the menu checked and its only child, the button, checked too.
            Assert.Equal("00000003", Msg(service.SaveOperatorInfoMenuPermissions(menu[1] + "," + menu[2], id, Op, Ip, "")));
            var node = Data(service.GetOperatorInfoMenuFunctionTree(id, Op, menu[0])).Single();
            Assert.Equal(new[] { menu[1], 1, menu[2], 1 }, new[] { (int)node["ID"], (int)node["IsCheck"], (int)node["children"].Single()["ID"], (int)node["children"][0]["IsCheck"] });

            // Allot rights are separate from plain rights, so the allot tree starts with both
            // nodes unchecked.
            var allot = Data(service.GetOperatorInfoAllotMenuFunctionTree(id, Op, menu[0])).Single();
            Assert.Equal(new[] { menu[1], 0, 0 }, new[] { (int)allot["ID"], (int)allot["IsCheck"], (int)allot["children"].Single()["IsCheck"] });
            var before = DateTime.Now;
            // before and after bracket the save, so the A005 UpdateTime can be range-checked
            // below.
            Assert.Equal("00000003", Msg(service.SaveOperatorInfoAllotMenuPermissions(menu[2].ToString(), id, Op, Ip, "")));
            var after = DateTime.Now;
            allot = Data(service.GetOperatorInfoAllotMenuFunctionTree(id, Op, menu[0])).Single();
            // After allotting the button only, the menu stays unchecked (0) and the button is
            // checked (1).
            Assert.Equal(new[] { 0, 1 }, new[] { (int)allot["IsCheck"], (int)allot["children"].Single()["IsCheck"] });
            using (var db = new NHDbContext())
            {
                int button = menu[2];
                var updated = db.A005.Single(r => r.A004ID == id && r.A001ID == button).UpdateTime.Value;
                // DateTime.Now is written as text, to the second.
                Assert.InRange(updated, before.AddTicks(-before.Ticks % TimeSpan.TicksPerSecond), after);
            }
            // The operator's own view: the allotted menus (A005001 1).
            Ok(service.SaveOperatorInfoAllotMenuPermissions(menu[1] + "," + menu[2], id, Op, Ip, ""));
            node = Data(service.GetOperatorInfoMenuFunctionTree(id, name, menu[0])).Single();
            // Called with the operator's own name as caller, the tree shows the menu and the
            // button just allotted.
            Assert.Equal(new[] { menu[1], menu[2] }, new[] { (int)node["ID"], (int)node["children"].Single()["ID"] });

            string root = "AD" + u;
            // Builds a top department and a sub-department under it; only the sub is then saved as
            // an audit department.
            int top = AddDepart(root, "0"), sub = AddDepart(root + "1", root);
            // Saving the sub leaves the top unchecked (0) and the sub checked (1). Saving ""
            // clears the sub back to 0.
            Assert.Equal("00000003", Msg(service.SaveOperatorInfoAuditDepart(sub.ToString(), id, Op, Ip, "")));
            var departs = Data(service.GetOperatorInfoDepartInfoTree(id));
            var mine = departs.Single(d => (int)d["ID"] == top);
            Assert.Equal(new[] { 0, sub, 1 }, new[] { (int)mine["IsCheck"], (int)mine["children"].Single()["ID"], (int)mine["children"][0]["IsCheck"] });
            Assert.Equal("00000003", Msg(service.SaveOperatorInfoAuditDepart("", id, Op, Ip, "")));
            Assert.Equal(0, (int)Data(service.GetOperatorInfoDepartInfoTree(id)).Single(d => (int)d["ID"] == top)["children"][0]["IsCheck"]);
        }

        [Fact]
        public void OperatorRightsRefuseUnknownOrUnallowedCallers()
        {
            AdminToken();
            var service = new OperatorInfoService();
            int nhsys, plain;
            string name = "np" + U();
            var p = Edit<OperatorInfoDataRequestAddData>("A", out var c, out _, "A002ID", "0", "A004001", name, "A004005", "2024-01-01", "A004006", "2099-12-31", "A004007", "1");
            service.AddOperatorInfo(c, p, Op, Ip, "");
            using (var db = new NHDbContext())
            {
                nhsys = db.A004.Single(a => a.A004001 == "NHSYS").ID;
                plain = db.A004.Single(a => a.A004001 == name).ID;
            }
            // Rejections by caller and target. Unknown caller "nobody": 01040008. Unknown target
            // 999999: 01040009. Admin reading a plain operator: 01040010. Plain caller reading
            // NHSYS: 01040011.
            Assert.Equal("01040008", Msg(service.GetOperatorInfoMenuFunctionTree(nhsys, "nobody")));
            Assert.Equal("01040009", Msg(service.GetOperatorInfoMenuFunctionTree(999999, Op)));
            Assert.Equal("01040010", Msg(service.GetOperatorInfoMenuFunctionTree(plain, Op)));
            Assert.Equal("01040011", Msg(service.GetOperatorInfoMenuFunctionTree(nhsys, name)));
            // A plain operator asking for, or saving, its own allot rights answers 01040015.
            Assert.Equal("01040015", Msg(service.GetOperatorInfoAllotMenuFunctionTree(plain, name)));
            Assert.Equal("01040015", Msg(service.SaveOperatorInfoAllotMenuPermissions("1", plain, name, Ip, "")));
            // Target ID 0 answers 01040012 from all three save methods. A non-numeric ID list
            // answers 01040013 for menu rights and 01040014 for audit departments.
            Assert.Equal("01040012", Msg(service.SaveOperatorInfoAllotMenuPermissions("1", 0, Op, Ip, "")));
            Assert.Equal("01040012", Msg(service.SaveOperatorInfoMenuPermissions("1", 0, Op, Ip, "")));
            Assert.Equal("01040013", Msg(service.SaveOperatorInfoMenuPermissions("x", plain, Op, Ip, "")));
            Assert.Equal("01040012", Msg(service.SaveOperatorInfoAuditDepart("1", 0, Op, Ip, "")));
            Assert.Equal("01040014", Msg(service.SaveOperatorInfoAuditDepart("x", plain, Op, Ip, "")));
        }

        [Fact]
        public void OperationLogIsWrittenFilteredAndExported()
        {
            var service = new OperationLogService();
            string u = U();
            int[] menu = Menus(u, "Log/" + u);
            // A successful write answers "". The path "Log/" + u is the button interface
            // registered above, so the row can pick up the root, menu and button names.
            Assert.Equal("", OperationLogService.AddOperationLog(Op, 7, "item", "old", "new", "Log/" + u, Ip));
            // The request form of AddOperationLog takes the operator, the address and the
            // interface path from the request object. Here it uses address 10.0.0.2.
            var p = Table<OperationLogRequestTableData>(out _, out _, out _, "A006007", "=,r" + u + "/m", "Operator", Op, "OperatorIP", "10.0.0.2", "interfacePath", "/api/Log/" + u);
            Assert.Equal("", OperationLogService.AddOperationLog(p, 8, "second", "", ""));
            // A path that no registered button uses answers 01080001.
            Assert.Equal("01080001", OperationLogService.AddOperationLog(Op, 0, "", "", "", "None/" + u, Ip));
            string v = U();
            // Registers a second chain under v and logs against it. Its row must not show up in
            // the u-filtered list below.
            Menus(v, "Log/" + v);
            OperationLogService.AddOperationLog(Op, 0, "unmatched", "", "", "Log/" + v, Ip);

            // Filtered by A006007 and the root-name pattern, sorted by ID ascending, exactly the
            // two u rows remain, in write order.
            var lp = Table<OperationLogRequestTableData>(out var lw, out int li, out int ls, "A006007", "=,r" + u + "/m", "A006001", "like,R-" + u, "sortField", "ID", "sortType", "ASC");
            var answer = Json(service.GetOperationLogTable(lw, lp, li, ls));
            Assert.Equal(2, (int)answer["totalRecords"]);
            var rows = (JArray)answer["data"];
            // The first row carries the root, menu and button names, the three texts, the full
            // "/api" path, the address and the operator in A004001.
            Assert.Equal(new[] { "R-" + u, "M-" + u, "B-M-" + u, "item", "old", "new", "/api/Log/" + u, Ip, Op }, new[] { "A006001", "A006002", "A006003", "A006004", "A006005", "A006006", "A006008", "A006009", "A004001" }.Select(k => (string)rows[0][k]));
            Assert.Equal(new[] { "second", "10.0.0.2" }, new[] { (string)rows[1]["A006004"], (string)rows[1]["A006009"] });

            // No filters: the sheet covers the whole log, so the test only checks that it contains
            // the second row.
            var xp = Export<OperationLogRequestExportData>(out string xw, "fieldKeys", "A006004,A006008", "fieldNames", "数据,接口");
            var sheet = Xlsx(f => service.ExportOperationLogTable(xw, xp, f, Op, Ip, "X/Export", Url));
            Assert.Equal(new[] { "数据", "接口" }, sheet[0]);
            Assert.Contains(sheet, r => r.SequenceEqual(new[] { "second", "/api/Log/" + u }));
        }

        [Fact]
        public void BuildingsAndFloorsListTreeEditExportAndDelete()
        {
            var service = new BuildingFloorService();
            string u = U();
            Func<string, string, int> add = (name, parent) =>
            {
                var p = Edit<BuildingFloorDataRequestAddData>("A", out var c, out _, "A009002", name + u, "A009003", "0", "A009004", "1", "A009007", parent);
                // Msg of a successful add is the new ID, parsed here and used as the floor's
                // parent.
                return int.Parse(Msg(service.AddBuildingFloor(c, p, Op, Ip, "Bld/" + u)));
            };
            int building = add("B", "0"), floor = add("F", building.ToString());

            // With pageSize 1, totalRecords and totalPage both equal the A009 row count. Sorted by
            // ID descending, the one row is the newest, the floor, and its A009007 is the
            // building.
            var lp = Table<BuildingFloorRequestTableData>(out var lw, out int li, out int ls, "pageSize", "1", "sortField", "ID", "sortType", "DESC");
            var answer = Json(service.GetBuildingFloor(lw, lp, li, ls));
            int all;
            using (var db = new NHDbContext()) all = db.A009.Count();
            Assert.Equal(new[] { all, all, floor, building }, new[] { (int)answer["totalRecords"], (int)answer["totalPage"], (int)answer["data"].Single()["ID"], (int)answer["data"][0]["A009007"] });

            // The building's tree node holds the building ID in A009001 and has one child, the
            // floor, labelled "F" + u.
            var node = Data(service.GetBuildingFloorTree()).Single(n => (int)n["ID"] == building);
            Assert.Equal(new object[] { building, floor, "F" + u }, new object[] { (int)node["A009001"], (int)node["children"].Single()["ID"], (string)node["children"][0]["label"] });
            Assert.Equal(building, (int)Json(service.GetBuildingFloorById(floor))["data"]["A009007"]);

            // Renames the floor and sets A009003 to "1"; the export below shows both changes.
            var mp = Edit<BuildingFloorDataRequestModifyData>("M", out var mc, out var mw, "id", floor.ToString(), "A009002", "Floor" + u, "A009003", "1");
            Assert.Equal("00000003", Msg(service.ModifyBuildingFloor(mc, mw, mp, Op, Ip, "")));
            Assert.Equal("Floor" + u, (string)Json(service.GetBuildingFloorById(floor))["data"]["A009002"]);
            mp = Edit<BuildingFloorDataRequestModifyData>("M", out mc, out mw, "id", "999999", "A009002", "x", "A009003", "1");
            // An unknown ID answers 00000010, as in the dictionary test.
            Assert.Equal("00000010", Msg(service.ModifyBuildingFloor(mc, mw, mp, Op, Ip, "")));

            // The "like," + u filter on A009002 keeps both rows: "B" + u with type "0", and the
            // renamed floor with "1".
            var xp = Export<BuildingFloorDataRequestExportData>(out string xw, "fieldKeys", "A009002,A009003", "fieldNames", "名称,类型", "A009002", "like," + u);
            var sheet = Xlsx(f => service.ExportBuildingFloorTable(xw, xp, f, Op, Ip, "X/Export", Url));
            Assert.Equal(new[] { new[] { "名称", "类型" }, new[] { "B" + u, "0" }, new[] { "Floor" + u, "1" } }, sheet);
            // The example endpoint answers "示例" as its message.
            Assert.Equal("示例", (string)Json(service.GetBuildingFloorExample())["message"]);

            // The building alone cannot go while the floor points at it (00000011). Both IDs in
            // one call succeed.
            Assert.Equal("00000011", Msg(service.DeleteBuildingFloor(building.ToString(), Op, Ip, "")));
            Assert.Equal("00000007", Msg(service.DeleteBuildingFloor("", Op, Ip, "")));
            Assert.Equal("00000003", Msg(service.DeleteBuildingFloor(building + "," + floor, Op, Ip, "")));
            Assert.Equal(JTokenType.Null, Json(service.GetBuildingFloorById(floor))["data"].Type);
        }

        [Fact]
        public void DepartGroupsEditExportRelatedDepartsAndDelete()
        {
            var service = new DepartGroupService();
            string u = U();
            // Two groups are made so that a rename onto the other group's name can be tried.
            int group = Group("DG" + u), other = Group("DX" + u);
            var p = Edit<DepartGroupDataRequestAddData>("A", out var c, out _, "A002001", "DG" + u);
            // Adding a second group with an existing A002001 answers 01050002. Modifying a group
            // to another group's name answers the same code.
            Assert.Equal("01050002", Msg(service.AddDepartGroup(c, p, Op, Ip, "")));
            var byId = Json(service.GetDepartGroupByID(group))["data"];
            // Creator and, after the modify, Updater hold the operator name passed in.
            Assert.Equal(new[] { "DG" + u, "note", Op }, new[] { (string)byId["A002001"], (string)byId["A002002"], (string)byId["Creator"] });

            var mp = Edit<DepartGroupDataRequestModifyData>("M", out var mc, out var mw, "id", group.ToString(), "A002001", "DX" + u);
            Assert.Equal("01050002", Msg(service.ModifyDepartGroup(mc, mw, mp, Op, Ip, "")));
            mp = Edit<DepartGroupDataRequestModifyData>("M", out mc, out mw, "id", group.ToString(), "A002001", "DG" + u, "A002002", "changed");
            Assert.Equal("00000003", Msg(service.ModifyDepartGroup(mc, mw, mp, Op, Ip, "")));
            Assert.Equal(Op, (string)Json(service.GetDepartGroupByID(group))["data"]["Updater"]);

            // Sorted by A002001 ascending, "DG" + u comes before "DX" + u, so the notes read
            // "changed" then "note".
            var lp = Table<DepartGroupRequestTableData>(out var lw, out int li, out int ls, "A002001", "like," + u, "sortField", "A002001", "sortType", "ASC");
            var answer = Json(service.GetDepartGroupTable(lw, lp, li, ls));
            Assert.Equal(new[] { "changed", "note" }, answer["data"].Select(r => (string)r["A002002"]));
            var xp = Export<DepartGroupDataRequestExportData>(out string xw, "fieldKeys", "A002001,A002002", "fieldNames", "名称,备注", "A002002", "=,changed", "A002001", "like," + u);
            var sheet = Xlsx(f => service.ExportDepartGroupTable(xw, xp, f, Op, Ip, "X/Export", Url));
            Assert.Equal(new[] { new[] { "名称", "备注" }, new[] { "DG" + u, "changed" } }, sheet);

            string code = "GD" + u;
            int top = AddDepart(code, "0"), sub = AddDepart(code + "1", code);
            // Relating only the sub-department leaves the top unchecked and the sub checked.
            Assert.Equal("00000003", Msg(service.SaveDepartGroupRelatedDepart(group, sub.ToString(), Op, Ip, "")));
            var node = Data(service.GetDepartGroupDepartInfoTree(group)).Single(d => (int)d["ID"] == top);
            Assert.Equal(new[] { 0, sub, 1 }, new[] { (int)node["IsCheck"], (int)node["children"].Single()["ID"], (int)node["children"][0]["IsCheck"] });
            // An unknown department ID answers 01050003 and leaves the earlier link as it was,
            // which the next line checks.
            Assert.Equal("01050003", Msg(service.SaveDepartGroupRelatedDepart(group, "999999", Op, Ip, "")));
            Assert.Equal(1, (int)Data(service.GetDepartGroupDepartInfoTree(group)).Single(d => (int)d["ID"] == top)["children"][0]["IsCheck"]);

            Assert.Equal("00000003", Msg(service.SaveDepartGroupRelatedDepart(group, sub.ToString(), Op, Ip, "")));
            // The group cannot be deleted while a department is related (00000014). Saving ""
            // clears the link, and the two-group delete then succeeds.
            Assert.Equal("00000014", Msg(service.DeleteDepartGroup(group.ToString(), Op, Ip, "")));
            Assert.Equal("00000003", Msg(service.SaveDepartGroupRelatedDepart(group, "", Op, Ip, "")));
            Assert.Equal("00000007", Msg(service.DeleteDepartGroup("", Op, Ip, "")));
            Assert.Equal("00000003", Msg(service.DeleteDepartGroup(group + "," + other, Op, Ip, "")));
            // Deleting an ID that is already gone answers 00000013.
            Assert.Equal("00000013", Msg(service.DeleteDepartGroup(group.ToString(), Op, Ip, "")));
        }

        [Fact]
        public void TasksAreAddedListedModifiedExportedAndDeleted()
        {
            var service = new TaskInfoService();
            string u = U();
            // Adds a task with the given code. A007011 "3" reads back as an integer, and A007007
            // is set to today's date.
            Func<string, string> add = code =>
            {
                var p = Edit<TaskInfoDataRequestAddData>("A", out var c, out _, "A007001", code, "A007002", "Task " + code, "A007004", "daily", "A007006", "0", "A007011", "3");
                return Msg(service.AddTaskInfo(c, p, Op, Ip, "TaskInfoService/AddTaskInfo"));
            };
            Assert.Equal("00000003", add("T" + u));
            // A duplicate A007001 answers 01070002; a modify onto the other task's code answers
            // the same.
            Assert.Equal("01070002", add("T" + u));
            add("U" + u);

            var lp = Table<TaskInfoRequestTableData>(out var lw, out int li, out int ls, "A007001", "=,T" + u);
            var row = Data(service.GetTaskInfoTable(lw, lp, li, ls)).Single();
            int id = (int)row["ID"];
            Assert.Equal(new object[] { "Task T" + u, 3, DateTime.Today }, new object[] { (string)row["A007002"], (int)row["A007011"], ((DateTime)row["A007007"]).Date });

            var mp = Edit<TaskInfoDataRequestModifyData>("M", out var mc, out var mw, "id", id.ToString(), "A007001", "U" + u, "A007002", "x", "A007004", "weekly");
            Assert.Equal("01070002", Msg(service.ModifyTaskInfo(mc, mw, mp, Op, Ip, "")));
            // A valid modify changes A007002, A007004 and A007006, all three read back.
            mp = Edit<TaskInfoDataRequestModifyData>("M", out mc, out mw, "id", id.ToString(), "A007001", "T" + u, "A007002", "Changed", "A007004", "weekly", "A007006", "1");
            Assert.Equal("00000003", Msg(service.ModifyTaskInfo(mc, mw, mp, Op, Ip, "")));
            var byId = Json(service.GetTaskInfoById(id))["data"];
            Assert.Equal(new[] { "Changed", "weekly", "1" }, new[] { (string)byId["A007002"], (string)byId["A007004"], (string)byId["A007006"] });
            mp = Edit<TaskInfoDataRequestModifyData>("M", out mc, out mw, "id", "999999", "A007001", "Z" + u, "A007002", "x", "A007004", "x");
            Assert.Equal("00000010", Msg(service.ModifyTaskInfo(mc, mw, mp, Op, Ip, "")));

            // A007006 "=,1" keeps only the modified task; "U" + u still has "0".
            var xp = Export<TaskInfoDataRequestExportData>(out string xw, "fieldKeys", "A007001,A007002", "fieldNames", "编号,名称", "A007001", "like," + u, "A007006", "=,1");
            var sheet = Xlsx(f => service.ExportTaskInfoTable(xw, xp, f, Op, Ip, "X/Export", Url));
            Assert.Equal(new[] { new[] { "编号", "名称" }, new[] { "T" + u, "Changed" } }, sheet);

            // Run by ID here only to check the code; the next test checks what a run changes.
            Assert.Equal("00000003", Msg(service.SendTaskInfoExecute(id.ToString(), Op, Ip, "")));
            // A list with a non-numeric ID answers 00000007; the valid delete then succeeds, and
            // repeating it answers 00000013.
            Assert.Equal("00000007", Msg(service.DeleteTaskInfo("1,x", Op, Ip, "")));
            Assert.Equal("00000003", Msg(service.DeleteTaskInfo(id.ToString(), Op, Ip, "")));
            Assert.Equal(JTokenType.Null, Json(service.GetTaskInfoById(id))["data"].Type);
            Assert.Equal("00000013", Msg(service.DeleteTaskInfo(id.ToString(), Op, Ip, "")));
        }

        [Fact]
        public void TaskRunExecutesItsScriptAndKeepsThePreviousRun()
        {
            var service = new TaskInfoService();
            string u = U(), script = "p_task" + u;
            using (var db = new NHDbContext())
            {
                // The procedure copies A007003 into A007005 on every A007 row, so after a run
                // A007005 shows whether the script ran.
                db.Database.ExecuteSqlCommand("CREATE PROCEDURE " + script + " AS UPDATE dbo.A007 SET A007005=A007003");
            }
            Func<string, int> add = name =>
            {
                // The task's A007003 is the name of the procedure to run; "p_none" + u names none.
                var p = Edit<TaskInfoDataRequestAddData>("A", out var c, out _, "A007001", name + u, "A007002", "Task", "A007003", name, "A007004", "daily");
                Assert.Equal("00000003", Msg(service.AddTaskInfo(c, p, Op, Ip, "")));
                var lp = Table<TaskInfoRequestTableData>(out var lw, out int li, out int ls, "A007001", "=," + name + u);
                return (int)Data(service.GetTaskInfoTable(lw, lp, li, ls)).Single()["ID"];
            };
            // Running both in one call still answers 00000003. A007008 marks each task's own
            // result: "0" for the script that ran and "1" for the missing one.
            int ran = add(script), failed = add("p_none" + u);
            Assert.Equal("00000003", Msg(service.SendTaskInfoExecute(ran + "," + failed, Op, Ip, "")));
            var first = Json(service.GetTaskInfoById(ran))["data"];
            // After the first run, A007005 holds the script name and A007010 is still null.
            Assert.Equal(new[] { script, "0", null }, new[] { (string)first["A007005"], (string)first["A007008"], (string)first["A007010"] });
            Assert.Equal("1", (string)Json(service.GetTaskInfoById(failed))["data"]["A007008"]);
            // After a second run, A007010 holds the first run's A007008 ("0") and A007009 holds
            // the first run's A007007 time.
            Assert.Equal("00000003", Msg(service.SendTaskInfoExecute(ran.ToString(), Op, Ip, "")));
            var second = Json(service.GetTaskInfoById(ran))["data"];
            Assert.Equal("0", (string)second["A007010"]);
            Assert.Equal((DateTime)first["A007007"], (DateTime)second["A007009"]);
            // A non-numeric ID answers 00000007 and an unknown ID answers 00000006.
            Assert.Equal("00000007", Msg(service.SendTaskInfoExecute("1,x", Op, Ip, "")));
            Assert.Equal("00000006", Msg(service.SendTaskInfoExecute("999999", Op, Ip, "")));
        }

        [Fact]
        public void ExportsRefuseMissingOrUnevenFieldsAndEmptyResults()
        {
            // Each export method is bound to a fresh service and checked with the same three bad
            // inputs.
            var calls = new ExportCall[]
            {
                new DictionaryDataService().ExportDictionaryDataTable, new MenuFunctionService().ExportMenuFunctionTable,
                new OperatorInfoService().ExportOperatorInfoTable, new OperationLogService().ExportOperationLogTable,
                new BuildingFloorService().ExportBuildingFloorTable, new DepartGroupService().ExportDepartGroupTable,
                new TaskInfoService().ExportTaskInfoTable,
            };
            foreach (var call in calls)
            {
                Func<string, string, string, string> run = (keys, names, where) =>
                {
                    // Builds only fieldKeys and fieldNames; run appends extra condition text to
                    // the built where string.
                    SqlParameter[] p = Export<BaseRequestDataExportFields>(out string w, "fieldKeys", keys, "fieldNames", names);
                    return Msg(call(w + where, p, "unused", Op, Ip, "", Url));
                };
                // fieldNames is empty: 00000004. Two keys and one name: 00000005. A condition that
                // matches no row (" and 1=0"): 00000006.
                Assert.Equal("00000004", run("ID", "", ""));
                Assert.Equal("00000005", run("ID,ID", "编号", ""));
                Assert.Equal("00000006", run("ID", "编号", " and 1=0"));
            }
        }
    }
}
