/*
 * Integration tests that drive the personnel-area services against the database through
 * NHDbContext and check the codes, JSON and spreadsheets they answer. They cover departments and
 * their statistics, personnel entry and numbering, personnel records, departure and reinstatement,
 * cards and fingerprints, work-permit colours, makers and permits, the photo app, and the trigger
 * that queues device commands in B008. Each test builds requests with the statically imported
 * TestData helpers, calls a service, and reads the result back through another service or straight
 * from the tables. Tests filter to the codes and marks they create rather than assuming an empty
 * database. Two helpers change shared state and restore it in finally: WithSysParameters for the
 * A011 row, and the upload-folder test for the web and configuration context.
 */
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.Entity.System;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Service.Device;
using SELVOLIN.MSS.Model.Employee;
using SELVOLIN.MSS.Model.Personnel;
using SELVOLIN.MSS.Model.System;
using SELVOLIN.MSS.Service.Personnel;
using SELVOLIN.MSS.Service.System;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Xunit;
using static SELVOLIN.MSS.Tests.TestData;

namespace SELVOLIN.MSS.Tests
{
    public class PersonnelAreaTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own service
        /// objects.
        /// </summary>
        private readonly DepartInfoService departs = new DepartInfoService();
        private readonly PersonnelEntryService entry = new PersonnelEntryService();
        private readonly PersonnelInfoService persons = new PersonnelInfoService();

        /// <summary>An entry with the number or name parameter sent empty; ConvertModelHelper refuses an empty
        /// required field, so it is blanked after the request is built.</summary>
        private string EnterBlank(int departId, string blank)
        {
            // The person request carries the department, a number and the name 空, and the position
            // request carries only C003006, so the one blanked parameter is what the service has
            // to refuse.
            SqlParameter[] ps = Edit<PersonnelInfoRequestData>("A", out string column, out string where, "C001ID", departId.ToString(), "C002001", "E" + U(), "C002002", "空");
            SqlParameter[] ps1 = Edit<PersonnelJobInfoRequestData>("A", out string column1, out string where1, "C003006", "1");
            // Parameter names carry the "@" prefix, as in "@C002001"; Single throws if the request
            // lacks the named field.
            ps.Single(p => p.ParameterName == blank).Value = "";
            return Msg(entry.SavePersonnelEntry(column, column1, where, where1, ps, ps1, "admin", "", ""));
        }

        // ---- J14 departments ----

        [Fact]
        public void DepartmentsAddReadTreeModifyDelete()
        {
            string root = "R" + U(), parent = "P" + U(), child = "C" + U();
            // The parent hangs under root through C001004 and is sent a C001007 of 5, which the
            // listing below reads back as 0, so the add does not take that value from the request.
            SqlParameter[] add = Edit<DepartInfoRequestAddData>("A", out string addColumn, out string addWhere, "C001001", parent, "C001002", "上级",
                "C001003", "1", "C001004", root, "C001005", "1", "C001006", "10", "C001007", "5", "C001009", "0");
            // On success the add answers the new department's ID as its message.
            int parentId = int.Parse(Msg(departs.AddDepartInfo(addColumn, addWhere, add, "admin", "", "")));
            int childId = AddDepart(child, parent);

            // Only the parent comes back for root, not the child below it, so GetDepartInfo lists
            // the direct children of the code.
            var list = Json(departs.GetDepartInfo(root))["data"];
            Assert.Equal(parent, (string)list.Single()["C001001"]);
            Assert.Equal(0, (int)list.Single()["C001007"]);
            // The tree for root has the parent as its one node, with the child under "children".
            var tree = Json(departs.GetDepartInfoTree(root))["data"].Single();
            Assert.Equal(parentId, (int)tree["ID"]);
            Assert.Equal(child, (string)tree["children"].Single()["C001001"]);
            var byId = Json(departs.GetDepartByID(childId))["data"];
            Assert.Equal(parent, (string)byId["C001004"]);
            Assert.Equal(100, (int)byId["C001006"]);

            // C001004 is sent as "elsewhere", yet the read below still shows the parent while the
            // name and C001006 do change, so a modify does not move a department to another
            // parent.
            SqlParameter[] ps = Edit<DepartInfoResponseGetData>("M", out string column, out string where,
                "ID", childId.ToString(), "C001001", child, "C001002", "改名", "C001004", "elsewhere", "C001006", "20");
            Assert.Equal("00000003", Msg(departs.ModifyDepartInfo(column, where, ps, "admin", "127.0.0.1", "DepartInfo/ModifyDepartInfo")));
            byId = Json(departs.GetDepartByID(childId))["data"];
            Assert.Equal("改名", (string)byId["C001002"]);
            Assert.Equal(parent, (string)byId["C001004"]);
            Assert.Equal(20, (int)byId["C001006"]);

            // The parent alone is refused with 00000011 while its child exists; sent together in
            // one comma list, both are deleted.
            Assert.Equal("00000011", Msg(departs.DeleteDepartInfo(parentId.ToString(), "admin", "127.0.0.1", "DepartInfo/DeleteDepartInfo")));
            Assert.Equal("00000003", Msg(departs.DeleteDepartInfo(parentId + "," + childId, "admin", "127.0.0.1", "DepartInfo/DeleteDepartInfo")));
            // The deleted child now answers the same code as an unknown ID in the next test.
            Assert.Equal("02010002", Msg(departs.GetDepartByID(childId)));
            Assert.Empty(Json(departs.GetDepartInfo(root))["data"]);
        }

        [Fact]
        public void DepartmentCodesStayUniqueAndUnknownIdsAnswerTheirCodes()
        {
            string root = "R" + U(), a = "A" + U(), b = "B" + U();
            AddDepart(a, root);
            int bId = AddDepart(b, root);
            // Adding a second department with code a is refused with 02010001, and so is changing
            // b's code to a.
            SqlParameter[] ps = Edit<DepartInfoRequestAddData>("A", out string column, out string where, "C001001", a, "C001002", "x", "C001004", root, "C001007", "0");
            Assert.Equal("02010001", Msg(departs.AddDepartInfo(column, where, ps, "admin", "", "")));
            ps = Edit<DepartInfoResponseGetData>("M", out column, out where, "ID", bId.ToString(), "C001001", a, "C001002", "x");
            Assert.Equal("02010001", Msg(departs.ModifyDepartInfo(column, where, ps, "admin", "", "")));
            // For ID 999999 the modify answers 02010002, and the read answers the same for ID 0.
            ps = Edit<DepartInfoResponseGetData>("M", out column, out where, "ID", "999999", "C001001", "z" + U(), "C001002", "x");
            Assert.Equal("02010002", Msg(departs.ModifyDepartInfo(column, where, ps, "admin", "", "")));
            Assert.Equal("02010002", Msg(departs.GetDepartByID(0)));
            // An empty ID list answers 00000007.
            Assert.Equal("00000007", Msg(departs.DeleteDepartInfo("", "admin", "", "")));
        }

        [Fact]
        public void DepartmentWithStaffIsNotDeletedAndItsRenameReachesThePositions()
        {
            string code = "D" + U();
            int id = AddDepart(code, "R" + U());
            int person = AddPerson(id);
            // A department that still has a person is refused with 00000014.
            Assert.Equal("00000014", Msg(departs.DeleteDepartInfo(id.ToString(), "admin", "", "")));
            SqlParameter[] ps = Edit<DepartInfoResponseGetData>("M", out string column, out string where, "ID", id.ToString(), "C001001", code, "C001002", "新名");
            Assert.Equal("00000003", Msg(departs.ModifyDepartInfo(column, where, ps, "admin", "", "")));
            var data = Json(persons.GetPersonnelInfoByID(person))["data"];
            // The rename is copied into the person's position row: C003015 keeps the code and
            // C003016 takes the new name.
            Assert.Equal(code, (string)data["C003015"]);
            Assert.Equal("新名", (string)data["C003016"]);
            // C001007 reads 1 after one person entered this department.
            Assert.Equal(1, (int)Json(departs.GetDepartByID(id))["data"]["C001007"]);
        }

        [Fact]
        public void DepartmentExportWritesTheFilteredRows()
        {
            string root = "R" + U(), mark = U();
            AddDepart("X1" + mark, root, "甲" + mark);
            AddDepart("X2" + mark, root, "乙" + mark);
            // fieldKeys and fieldNames are comma lists paired by position; the names form the
            // header row, and the "like," filter on C001002 keeps only the two departments named
            // with mark.
            SqlParameter[] ps = Export<DepartInfoRequestExportData>(out string where, "fieldKeys", "C001001,C001002", "fieldNames", "编号,名称", "C001002", "like," + mark);
            Assert.Equal(new[] { new[] { "编号", "名称" }, new[] { "X1" + mark, "甲" + mark }, new[] { "X2" + mark, "乙" + mark } },
                Xlsx(file => departs.ExportDepartInfoTable(where, ps, file, "admin", "", "", "http://web")));

            // No keys answers 00000004, two keys with one name answer 00000005, and a filter that
            // matches nothing answers 00000006.
            ps = Export<DepartInfoRequestExportData>(out where, "fieldKeys", "", "fieldNames", "");
            Assert.Equal("00000004", Msg(departs.ExportDepartInfoTable(where, ps, "unused", "admin", "", "", "http://web")));
            ps = Export<DepartInfoRequestExportData>(out where, "fieldKeys", "C001001,C001002", "fieldNames", "编号");
            Assert.Equal("00000005", Msg(departs.ExportDepartInfoTable(where, ps, "unused", "admin", "", "", "http://web")));
            ps = Export<DepartInfoRequestExportData>(out where, "fieldKeys", "C001001", "fieldNames", "编号", "C001002", "like,none" + mark);
            Assert.Equal("00000006", Msg(departs.ExportDepartInfoTable(where, ps, "unused", "admin", "", "", "http://web")));
        }

        /// <summary>
        /// Adds a dictionary row (A008) with the given code, name, order and parent A008010; a
        /// status 0 answer carries the new ID as its message.
        /// </summary>
        private static int AddDictionary(string code, string name, int parent, int order = 1)
        {
            SqlParameter[] ps = Edit<DictionaryDataRequestAddData>("A", out string column, out string where,
                "A008001", "1", "A008002", code, "A008003", name, "A008004", order.ToString(), "A008007", "1", "A008010", parent.ToString());
            var answer = Json(new DictionaryDataService().AddDictionaryData(column, where, ps, "admin", "", ""));
            Assert.Equal(0, (int)answer["status"]);
            return int.Parse((string)answer["message"]);
        }

        [Fact]
        public void DepartmentStatisticsCountTheSubtree()
        {
            string top = "T" + U(), sub = "S" + U();
            int topId = AddDepart(top, "R" + U());
            int subId = AddDepart(sub, top);
            // Random.Next excludes its upper bound, so edu is a seven-digit code from 1000000 to
            // 9999998; it is added under dictionary parent 67, the province under 328, and the
            // city under the province.
            string edu = new Random().Next(1000000, 9999999).ToString(), eduName = "学历" + U();
            AddDictionary(edu, eduName, 67, 1);
            string provinceName = "省" + U();
            int province = AddDictionary("P" + U(), provinceName, 328);
            string city = "C" + U();
            AddDictionary(city, "市", province);
            // Two persons carry the education and the city; the third carries neither, so it must
            // land in the 其他 education bucket.
            AddPerson(topId, null, "男一", "C002003", "0", "C002005", "20", "C002011", "2020-01-01", "C002017", edu, "C002014", city);
            AddPerson(subId, null, "女一", "C002003", "1", "C002005", "30", "C002011", "2020-01-01", "C002017", edu, "C002014", city);
            AddPerson(subId, null, "女二", "C002003", "1", "C002005", "40", "C002011", "2020-01-01");

            var education = Json(departs.GetDepartInfoEducationNumber(top))["data"];
            // Both persons count for top although one of them sits in sub, so the statistics cover
            // the whole subtree.
            Assert.Equal(2, (int)education.Single(e => (string)e["Education"] == eduName)["Count"]);
            Assert.Contains(education, e => (string)e["Education"] == "其他");
            var sex = Json(departs.GetDepartInfoSexNumber(top))["data"].Single();
            // C002003 0 counts as Male and 1 as Female: one man, two women, nobody else.
            Assert.Equal(new[] { 1, 2, 0 }, new[] { (int)sex["Male"], (int)sex["Female"], (int)sex["Other"] });
            var place = Json(departs.GetDepartInfoPlaceNumber(top))["data"];
            // Persons registered with the city are counted under the city's parent, the province.
            Assert.Equal(2, (int)place.Single(p => (string)p["A008003"] == provinceName)["Count"]);
            var age = Json(departs.GetDepartInfoAgeNumber(sub))["data"];
            // The five age bands come back in this fixed order whether or not they hold anyone,
            // each split by sex.
            Assert.Equal(new[] { "18-25", "26-35", "36-45", "46-55", "56-65" }, age.Select(a => (string)a["AgePeriod"]).ToArray());
            // The ages 30 and 40 sent for sub fall into 26-35 and 36-45, and 18-25 stays at 0.
            Assert.Equal(1, (int)age.Single(a => (string)a["AgePeriod"] == "26-35")["Female"]);
            Assert.Equal(1, (int)age.Single(a => (string)a["AgePeriod"] == "36-45")["Female"]);
            Assert.Equal(0, (int)age.Single(a => (string)a["AgePeriod"] == "18-25")["Male"]);
            // An empty department code is refused with 02010004.
            Assert.Equal("02010004", Msg(departs.GetDepartInfoSexNumber("")));
        }

        // ---- J16 entry ----

        [Fact]
        public void EntryStoresPersonAndPositionAndCountsTheStaff()
        {
            string code = "D" + U(), number = "E" + U();
            int departId = AddDepart(code, "R" + U(), "入职部", 2);
            // C003001 is sent as 0 but reads back as 1 below, so the entry sets it itself.
            int id = AddPerson(departId, number, "李四", "C002004", "1990-05-01", "C003001", "0", "C003004", "2020-03-01");
            var data = Json(persons.GetPersonnelInfoByID(id))["data"];
            Assert.Equal(number, (string)data["C002001"]);
            Assert.Equal(departId, (int)data["C001ID"]);
            Assert.Equal(new DateTime(1990, 5, 1), (DateTime)data["C002004"]);
            Assert.Equal(1, (int)data["C003001"]);
            Assert.Equal(code, (string)data["C003015"]);
            Assert.Equal("入职部", (string)data["C003016"]);
            Assert.Equal(new DateTime(2020, 3, 1), (DateTime)data["C003004"]);
            // C002020 was never sent and reads null.
            Assert.Null((DateTime?)data["C002020"]);
            // The entry raises the department's C001007 to 1.
            Assert.Equal(1, (int)Json(departs.GetDepartByID(departId))["data"]["C001007"]);
        }

        [Fact]
        public void EntryRefusesMissingDuplicateOrOverfullInput()
        {
            // With one person in this department, the plain entry at the end is refused with
            // 02020006.
            int departId = AddDepart("D" + U(), "R" + U(), null, 1);
            string number = "E" + U(), idNumber = "ID" + U();
            Assert.Equal("02020001", EnterBlank(departId, "@C002001"));
            Assert.Equal("02020002", EnterBlank(departId, "@C002002"));
            // Department 999999 is refused with 02020005.
            Assert.Equal("02020005", Msg(Enter(999999, "E" + U(), "无部门")));
            AddPerson(departId, number, "甲", "C002008", idNumber);
            // The duplicate number and duplicate ID number answer 02020003 and 02020004, not the
            // 02020006 that a plain entry into this department gets, so these checks come first.
            Assert.Equal("02020003", Msg(Enter(departId, number, "重号")));
            Assert.Equal("02020004", Msg(Enter(departId, "E" + U(), "重证", "C002008", idNumber)));
            Assert.Equal("02020006", Msg(Enter(departId, "E" + U(), "满员")));
        }

        /// <summary>Saves the system parameters (A011) given as key, value through SystemParameterService, runs the
        /// body and puts the row back.</summary>
        private static void WithSysParameters(Action body, params string[] kv)
        {
            var system = new SystemParameterService();
            system.GetSysParameter("");
            A011 kept;
            // AsNoTracking reads a detached copy of the single A011 row; Single throws if there is
            // not exactly one row.
            using (var db = new NHDbContext()) kept = db.A011.AsNoTracking().Single();
            try
            {
                // The row's ID goes first so the save targets that row; the caller's key and value
                // pairs follow.
                SqlParameter[] ps = Edit<SystemParameterRequestSaveData>("S", out string column, out string where, new[] { "ID", kept.ID.ToString() }.Concat(kv).ToArray());
                Assert.Equal("00000003", Msg(system.SaveSysParameter(column, where, ps, "admin", "", "")));
                body();
            }
            finally
            {
                using (var db = new NHDbContext())
                {
                    // Attaching the copy as Modified writes every column back, restoring the
                    // values from before the body even when it threw.
                    db.Entry(kept).State = EntityState.Modified;
                    db.SaveChanges();
                }
            }
        }

        [Fact]
        public void PersonnelNumberFollowsTheLastNumericNumber()
        {
            WithSysParameters(() =>
            {
                // Random.Next(100000, 999999) gives six digits, so the number plus one stays six
                // digits: 123456 yields "00123457".
                string number = new Random().Next(100000, 999999).ToString();
                AddPerson(AddDepart("D" + U(), "R" + U()), number);
                Assert.Equal("00" + (int.Parse(number) + 1), (string)Json(entry.GetPersonnelNumber())["data"]["C002001"]);
                AddPerson(AddDepart("D" + U(), "R" + U()), "X" + U());
                // Once the latest number is not numeric, the service suggests an empty number.
                Assert.Equal("", (string)Json(entry.GetPersonnelNumber())["data"]["C002001"]);
            }, "A011002", "8", "A011003", "1");
        }

        // ---- J15 personnel records ----

        [Fact]
        public void PersonnelListFiltersPagesAndSorts()
        {
            string code = "D" + U(), mark = U();
            int departId = AddDepart(code, "R" + U());
            // Added out of order (3, 1, 2), so the result proves the sort and not the insertion
            // order.
            foreach (string n in new[] { "3", "1", "2" }) AddPerson(departId, mark + n, "名" + mark + n, "C003012", "工程师");
            // Filters by a name containing mark and a department code equal to code, sorted
            // ascending by number, and asks for page 2 at two rows a page.
            SqlParameter[] ps = Table<PersonnelInfoRequestTableData>(out string where, out int pageIndex, out int pageSize,
                "C002002", "like," + mark, "C001001", "=," + code, "sortField", "C002001", "sortType", "ASC", "pageIndex", "2", "pageSize", "2");
            var answer = Json(persons.GetPersonnelInfoTable(where, ps, pageIndex, pageSize));
            // Three rows at two a page make two pages, and page 2 holds only the third number,
            // mark + "3".
            Assert.Equal(3, (int)answer["totalRecords"]);
            Assert.Equal(2, (int)answer["totalPage"]);
            Assert.Equal(mark + "3", (string)answer["data"].Single()["C002001"]);
            Assert.Equal(code, (string)answer["data"].Single()["C001001"]);
            Assert.Equal("工程师", (string)answer["data"].Single()["C003012"]);
        }

        [Fact]
        public void PersonnelExportWritesTheFilteredRows()
        {
            string mark = U();
            int departId = AddDepart("D" + U(), "R" + U(), "导出部");
            AddPerson(departId, mark + "1", "甲");
            AddPerson(departId, mark + "2", "乙");
            // Keys keep their table prefixes, a. for C002 fields and b. for C003 fields; the
            // department name 导出部 is read through b.C003016.
            SqlParameter[] ps = Export<PersonnelInfoRequestExportData>(out string where, "fieldKeys", "a.C002001,a.C002002,b.C003016", "fieldNames", "编号,姓名,部门", "C002001", "like," + mark);
            Assert.Equal(new[] { new[] { "编号", "姓名", "部门" }, new[] { mark + "1", "甲", "导出部" }, new[] { mark + "2", "乙", "导出部" } },
                Xlsx(file => persons.ExportPersonnelInfoTable(where, ps, file, "admin", "", "", "http://web")));
            // A filter that matches nobody answers 00000006.
            ps = Export<PersonnelInfoRequestExportData>(out where, "fieldKeys", "a.C002001", "fieldNames", "编号", "C002001", "like,none" + mark);
            Assert.Equal("00000006", Msg(persons.ExportPersonnelInfoTable(where, ps, "unused", "admin", "", "", "http://web")));
        }

        /// <summary>
        /// Builds an "M" request of type T from the pairs and sends it to one of the section modify
        /// methods with a fixed operator, address and route, answering the message code.
        /// </summary>
        private string Section<T>(Func<string, string, SqlParameter[], string, string, string, string> modify, params string[] kv)
        {
            SqlParameter[] ps = Edit<T>("M", out string column, out string where, kv);
            return Msg(modify(column, where, ps, "admin", "127.0.0.1", "PersonnelInfo/Modify"));
        }

        [Fact]
        public void PersonnelSectionsAreModifiedAndReadBack()
        {
            int spare, departId = AddDepart("D" + U(), "R" + U());
            using (var db = new NHDbContext())
            {
                // A position row of no person, so that the person's C003 ID differs from its C002 ID.
                spare = db.Database.SqlQuery<int>("INSERT INTO C003(C002ID) VALUES (0); SELECT CAST(scope_identity() AS INT)").Single();
            }
            // Each section below is sent id as the person's C002 ID, so position fields such as
            // C003004 and C003012 read back only if the service finds the C003 row through C002ID.
            int id = AddPerson(departId);
            using (var db = new NHDbContext())
            {
                db.Database.ExecuteSqlCommand("DELETE FROM C003 WHERE ID=" + spare);
            }
            string i = id.ToString();
            Assert.Equal("00000003", Section<PersonnelInfoTenureRequestModifyData>(persons.ModifyPersonnelInfoTenure, "C003004", "2021-02-03", "C003006", "临时", "C003007", "社招", "C003008", "网络", "id", i));
            Assert.Equal("00000003", Section<PersonnelInfoCertRequestModifyData>(persons.ModifyPersonnelInfoCert, "C002002", "王五五", "C002003", "1", "C002004", "1985-01-02", "C002005", "40", "C002008", "ID" + i, "id", i));
            Assert.Equal("00000003", Section<PersonnelInfoRoleRequestModifyData>(persons.ModifyPersonnelInfoRole, "C003010", "直接", "C003011", "组长", "C003012", "技师", "id", i));
            Assert.Equal("00000003", Section<PersonnelInfoContactRequestModifyData>(persons.ModifyPersonnelInfoContact, "C002021", "13800000000", "C002015", "家", "id", i));
            Assert.Equal("00000003", Section<PersonnelInfoEducationRequestModifyData>(persons.ModifyPersonnelInfoEducation, "C002017", "本科", "C002019", "大学", "C002020", "2008-07-01", "id", i));
            Assert.Equal("00000003", Section<PersonnelInfoOtherRequestModifyData>(persons.ModifyPersonnelInfoOther, "C002013", "群众", "C002016", "已婚", "C003025", "1", "id", i));
            Assert.Equal("00000003", Section<PersonnelInfoPhotoRequestModifyData>(persons.ModifyPersonnelInfoPhoto, "C002027", "/img/new.jpg", "id", i));
            var data = Json(persons.GetPersonnelInfoByID(id))["data"];
            Assert.Equal(new DateTime(2021, 2, 3), (DateTime)data["C003004"]);
            Assert.Equal("社招", (string)data["C003007"]);
            Assert.Equal("王五五", (string)data["C002002"]);
            Assert.Equal(1, (int)data["C002003"]);
            Assert.Equal(new DateTime(1985, 1, 2), (DateTime)data["C002004"]);
            Assert.Equal("技师", (string)data["C003012"]);
            Assert.Equal("13800000000", (string)data["C002021"]);
            Assert.Equal(new DateTime(2008, 7, 1), (DateTime)data["C002020"]);
            Assert.Equal("已婚", (string)data["C002016"]);
            Assert.Equal("/img/new.jpg", (string)data["C002027"]);
            using (var db = new NHDbContext())
            {
                // The "other" section stores C003025 in the position row.
                Assert.Equal("1", db.C003.Single(c => c.C002ID == id).C003025);
                // The photo section writes one C010 change row of kind 5.
                Assert.Equal(1, db.C010.Count(c => c.C002ID == id && c.C010001 == 5));
            }
            // ID 999999 answers 02030002 from the role and contact sections and from the read.
            Assert.Equal("02030002", Section<PersonnelInfoRoleRequestModifyData>(persons.ModifyPersonnelInfoRole, "C003010", "x", "id", "999999"));
            Assert.Equal("02030002", Section<PersonnelInfoContactRequestModifyData>(persons.ModifyPersonnelInfoContact, "C002021", "x", "id", "999999"));
            Assert.Equal("02030002", Msg(persons.GetPersonnelInfoByID(999999)));
        }

        [Fact]
        public void PersonnelModifyRecordsDepartmentAndPhotoChanges()
        {
            int from = AddDepart("D" + U(), "R" + U()), to = AddDepart("D" + U(), "R" + U());
            int id = AddPerson(from, null, "赵六", "C002027", "/img/y.jpg");
            // The model moves the person to another department and changes the photo from
            // /img/y.jpg to /img/z.jpg.
            var model = new PersonnelInfoRequestModifyData { id = id, C001ID = to, C002002 = "赵六六", C002003 = "1", C003006 = "外包", C002027 = "/img/z.jpg" };
            Assert.Equal("00000003", Msg(persons.ModifyPersonnelInfo(model, "admin", "", "")));
            var data = Json(persons.GetPersonnelInfoByID(id))["data"];
            Assert.Equal(to, (int)data["C001ID"]);
            Assert.Equal(1, (int)data["C002003"]);
            Assert.Equal("外包", (string)data["C003006"]);
            // C003004 is not in the model and reads null.
            Assert.Null((DateTime?)data["C003004"]);
            using (var db = new NHDbContext())
            {
                var changes = db.C010.Where(c => c.C002ID == id).OrderBy(c => c.ID).ToList();
                // The photo change (kind 5) is logged before the department change (kind 0), whose
                // C010002 and C010003 hold the old and new department IDs as text.
                Assert.Equal(new[] { 5, 0 }, changes.Select(c => c.C010001).ToArray());
                Assert.Equal(new[] { from.ToString(), to.ToString() }, new[] { changes[1].C010002, changes[1].C010003 });
            }
            model.C001ID = 999999;
            // With a valid person, department 999999 answers 02030004.
            Assert.Equal("02030004", Msg(persons.ModifyPersonnelInfo(model, "admin", "", "")));
            model.id = 999999;
            // With both the person and the department unknown the answer is 02030002, so the
            // person is checked before the department.
            Assert.Equal("02030002", Msg(persons.ModifyPersonnelInfo(model, "admin", "", "")));
        }

        [Fact]
        public void DisabledFieldsAreTheEnabledGroupsFields()
        {
            string mark = U();
            using (var db = new NHDbContext())
            {
                // One field group with A020001 1 and one with 0, each given a field named mark;
                // only the first group's field should be listed.
                int on = db.Database.SqlQuery<int>("INSERT INTO A020(A020001) VALUES (1); SELECT CAST(scope_identity() AS INT)").Single();
                int off = db.Database.SqlQuery<int>("INSERT INTO A020(A020001) VALUES (0); SELECT CAST(scope_identity() AS INT)").Single();
                db.Database.ExecuteSqlCommand("INSERT INTO A021(A020ID,A021001,A021002) VALUES (@on,@n,'C002002'),(@off,@n,'C002003')",
                    new SqlParameter("@on", on), new SqlParameter("@off", off), new SqlParameter("@n", mark));
            }
            // Filtered to mark because the table may hold fields of other groups.
            var fields = Json(persons.GetDisabledFieldTable())["data"].Where(f => (string)f["A021001"] == mark).ToList();
            Assert.Equal("C002002", (string)fields.Single()["A021002"]);
            using (var db = new NHDbContext())
            {
                // The listed ID is the A021 row's own ID, not its group's.
                Assert.Equal(db.Database.SqlQuery<int>("SELECT ID FROM A021 WHERE A021001=@n AND A021002='C002002'", new SqlParameter("@n", mark)).Single(), (int)fields.Single()["ID"]);
            }
        }

        // ---- J17 departures and reinstatement ----

        [Fact]
        public void DepartureAndReinstatementMovePersonBetweenLists()
        {
            string mark = U();
            int departId = AddDepart("D" + U(), "R" + U());
            int id = AddPerson(departId, mark + "1");
            var departure = new PersonnelDepartureService();
            var model = new EmployeeDepartureRequestModifyData { Ids = id.ToString(), C003002 = "辞职", C003003 = "原因" };
            Assert.Equal("00000003", Msg(persons.SetEmployeeDeparture(model, "admin", "", "")));

            SqlParameter[] ps = Table<PersonnelInfoRequestTableData>(out string where, out int pageIndex, out int pageSize, "C002001", "like," + mark);
            // After departure the person drops out of the personnel list.
            Assert.Empty(Json(persons.GetPersonnelInfoTable(where, ps, pageIndex, pageSize))["data"]);
            ps = Table<PersonnelInfoRequestTableData>(out where, out pageIndex, out pageSize, "C002001", "like," + mark);
            var left = Json(departure.GetPersonnelDepartureTable(where, ps, pageIndex, pageSize))["data"].Single();
            // In the departure list the person shows C003001 0 and the departure type sent above.
            Assert.Equal(0, (int)left["C003001"]);
            Assert.Equal("辞职", (string)left["C003002"]);

            ps = Export<PersonnelInfoRequestExportData>(out where, "fieldKeys", "a.C002001,b.C003002", "fieldNames", "编号,类型", "C002001", "like," + mark);
            Assert.Equal(new[] { new[] { "编号", "类型" }, new[] { mark + "1", "辞职" } },
                Xlsx(file => departure.ExportPersonnelDepartureTable(where, ps, file, "admin", "", "", "http://web")));

            new SELVOLIN.MSS.Service.CommonService().GetPlatformPara();
            ps = Edit<EmployeeReinstatementRequestData>("A", out string column, out where, "C002ID", id.ToString(), "A004003", "bad");
            // An operator other than admin is refused with 02040004 for a wrong password.
            Assert.Equal("02040004", Msg(departure.SetEmployeeReinstatement(column, where, ps, Clerk(), "", "")));
            // Each call gets freshly built parameters, since a SqlParameter still held by an
            // earlier command's collection cannot be added to another.
            ps = Edit<EmployeeReinstatementRequestData>("A", out column, out where, "C002ID", id.ToString(), "A004003", "bad");
            Assert.Equal("00000003", Msg(departure.SetEmployeeReinstatement(column, where, ps, "admin", "", ""))); // admin gives no password
            var data = Json(persons.GetPersonnelInfoByID(id))["data"];
            // Reinstatement sets C003001 back to 1 and clears C003005.
            Assert.Equal(1, (int)data["C003001"]);
            Assert.Null((DateTime?)data["C003005"]);
            ps = Edit<EmployeeReinstatementRequestData>("A", out column, out where, "C002ID", id.ToString(), "A004003", "123456");
            // A second reinstatement of an active person answers 02040003, even with the right
            // password.
            Assert.Equal("02040003", Msg(departure.SetEmployeeReinstatement(column, where, ps, "admin", "", "")));
            ps = Edit<EmployeeReinstatementRequestData>("A", out column, out where, "C002ID", "999999", "A004003", "123456");
            Assert.Equal("02040002", Msg(departure.SetEmployeeReinstatement(column, where, ps, "admin", "", "")));
            using (var db = new NHDbContext())
            {
                // Kind-1 change rows record C003001 as old>new: 1>0 at the departure and 0>1 at
                // the reinstatement.
                Assert.Equal(new[] { "1>0", "0>1" }, db.C010.Where(c => c.C002ID == id && c.C010001 == 1).OrderBy(c => c.ID).ToList().Select(c => c.C010002 + ">" + c.C010003).ToArray());
            }
        }

        [Fact]
        public void ReinstatementRecountsTheDepartmentsActiveStaff()
        {
            new SELVOLIN.MSS.Service.CommonService().GetPlatformPara();
            // A person in another department, so the recount must stay limited to departId.
            AddPerson(AddDepart("D" + U(), "R" + U()));
            int departId = AddDepart("D" + U(), "R" + U(), null, 2);
            AddPerson(departId);
            int id = AddPerson(departId);
            // The departure's answer is not checked; only the recount matters here.
            persons.SetEmployeeDeparture(new EmployeeDepartureRequestModifyData { Ids = id.ToString() }, "admin", "", "");
            SqlParameter[] ps = Edit<EmployeeReinstatementRequestData>("A", out string column, out string where, "C002ID", id.ToString(), "A004003", "123456");
            Assert.Equal("00000003", Msg(new PersonnelDepartureService().SetEmployeeReinstatement(column, where, ps, "admin", "", "")));
            // Two persons after reinstatement: C001007 counts this department's active staff, not
            // the person added elsewhere.
            Assert.Equal(2, (int)Json(departs.GetDepartByID(departId))["data"]["C001007"]);
        }

        // ---- J19 media, J18 cards list ----

        private readonly MediumInfoService media = new MediumInfoService();

        private string SendCard(int person, string uid, string number)
        {
            // Issues a card with the given UID (C005002) and number (C005003) between fixed start
            // and end dates; C005004 is sent empty and filled by the service, as the card tests
            // check.
            SqlParameter[] ps = Edit<PersonnelCardRequestSetData>("A", out string column, out string where, "C002ID", person.ToString(), "C005002", uid, "C005003", number,
                "C005004", "", "C005012", "F1", "C005013", "2024-01-01", "C005014", "2030-12-31");
            return Msg(media.SendMediumInfoByCard(column, where, ps, "admin", "", "", "1"));
        }

        private string CardLoss(int card, int action, string password, string op = "admin")
        {
            // C002ID is sent as 0, so the card is found by its ID; actions 0 and 1 write the 挂失卡
            // and 解挂卡 change rows checked below.
            SqlParameter[] ps = Edit<PersonnelCardRequestSetLossData>("A", out string column, out string where, "ID", card.ToString(), "C002ID", "0", "A004003", password, "C007001", action.ToString(), "C007004", "丢失");
            return Msg(media.SetMediumInfoByCardLoss(column, where, ps, op, "", ""));
        }

        /// <summary>An operator other than NHSYS and admin (password 123456), made by OperatorInfoService; answers its account.</summary>
        private static string Clerk()
        {
            string name = "op" + U();
            SqlParameter[] ps = Edit<OperatorInfoDataRequestAddData>("A", out string column, out _, "A002ID", "0", "A004001", name, "A004002", name, "A004005", "2024-01-01", "A004006", "2099-12-31");
            Assert.Equal("00000003", Msg(new OperatorInfoService().AddOperatorInfo(column, ps, "admin", "", "")));
            return name;
        }

        [Fact]
        public void CardsAreIssuedReplacedLostAndListed()
        {
            new SELVOLIN.MSS.Service.CommonService().GetPlatformPara();
            string mark = U(), code = "D" + U();
            int departId = AddDepart(code, "R" + U(), "卡部");
            int person = AddPerson(departId, mark, "持卡人"), other = AddPerson(departId, mark + "b", "他人");
            string first = new Random().Next(100000000, 999999999).ToString(), second = "N" + U();
            // first is nine digits, so it cannot equal the numbers that start with "N".
            Assert.Equal("00000003", SendCard(person, "123456789", first));
            // Reusing the UID for another person answers 02050003, reusing the card number
            // 02050004, and an unknown person 02050002.
            Assert.Equal("02050003", SendCard(other, "123456789", "N" + U()));
            Assert.Equal("02050004", SendCard(other, "1", first));
            Assert.Equal("02050002", SendCard(999999, "2", "N" + U()));
            var card = Json(media.GetMediumInfoByCard(person))["data"];
            Assert.Equal(first, (string)card["C005003"]);
            Assert.Equal(1, (int)card["C005001"]);
            Assert.Equal(new DateTime(2030, 12, 31), (DateTime)card["C005014"]);
            // The card number leads back to its holder.
            Assert.Equal("持卡人", (string)Json(media.CheckPersonnelEntryCard(first))["data"]["C002002"]);
            using (var db = new NHDbContext())
            {
                // C005004 was sent empty and is filled by the service from the UID.
                Assert.Equal("0188352501", db.C005.Single(c => c.C002ID == person).C005004);
            }

            // A second card for the same person replaces the first; the history keeps the old UID
            // and start date.
            Assert.Equal("00000003", SendCard(person, "987654321", second));
            var history = Json(media.GetMediumInfoHistoryTable(person))["data"].Single();
            Assert.Equal("123456789", (string)history["C006002"]);
            Assert.Equal(new DateTime(2024, 1, 1), (DateTime)history["C006005"]);
            // The current card's ID, used below for loss, unloss and logout.
            int cardId = (int)Json(media.GetMediumInfoByCard(person))["data"]["C005ID"];

            // A non-admin operator with a wrong password is refused with 02050006.
            Assert.Equal("02050006", CardLoss(cardId, 0, "bad", Clerk()));
            Assert.Equal("00000003", CardLoss(cardId, 0, "bad")); // admin gives no password
            // Both persons with mark are listed, sorted by number, the holder first.
            SqlParameter[] ps = Table<MediumInfoRequestTableData>(out string where, out int pageIndex, out int pageSize, "C002001", "like," + mark, "sortField", "C002001", "sortType", "ASC");
            var rows = Json(media.GetMediumInfoTable(where, ps, pageIndex, pageSize));
            Assert.Equal(2, (int)rows["totalRecords"]);
            // The holder's card shows C005006 1 after the loss; the person without a card shows
            // null.
            Assert.Equal(1, (int)rows["data"][0]["C005006"]);
            Assert.Null((int?)rows["data"][1]["C005006"]);
            Assert.Equal("00000003", CardLoss(cardId, 1, "123456"));
            // Card 999999 answers 02050005 to both loss and logout.
            Assert.Equal("02050005", CardLoss(999999, 0, "123456"));
            Assert.Equal("00000003", Msg(media.SetMediumInfoByCardLogout(cardId, "admin", "", "")));
            Assert.Equal("02050005", Msg(media.SetMediumInfoByCardLogout(999999, "admin", "", "")));
            using (var db = new NHDbContext())
            {
                // After logout the card's C005006 is 2.
                Assert.Equal(2, db.C005.Single(c => c.ID == cardId).C005006);
                // One C007 row per loss action, in the order 0 then 1.
                Assert.Equal(new[] { 0, 1 }, db.C007.Where(c => c.C002ID == person).OrderBy(c => c.ID).Select(c => c.C007001).ToArray());
                // The issue, replacement, loss, unloss and logout above write these six kind-2
                // rows, checked by their C010005 text in ID order.
                Assert.Equal(new[] { "变更卡号", "注销卡", "变更卡号", "挂失卡", "解挂卡", "注销卡" }, db.C010.Where(c => c.C002ID == person && c.C010001 == 2).OrderBy(c => c.ID).Select(c => c.C010005).ToArray());
            }

            var cards = new CardInfoService();
            ps = Table<CardInfoRequestTableData>(out where, out pageIndex, out pageSize, "C002001", "like," + mark);
            // Only the holder is listed for mark, still with the second number after logout, and
            // with C003015 from the position row.
            var listed = Json(cards.GetCardInfoTable(where, ps, pageIndex, pageSize))["data"].Single();
            Assert.Equal(second, (string)listed["C005003"]);
            Assert.Equal(code, (string)listed["C003015"]);
            ps = Export<CardInfoRequestExportData>(out where, "fieldKeys", "b.C002001,a.C005003,d.C001002", "fieldNames", "编号,卡号,部门", "C002001", "like," + mark);
            Assert.Equal(new[] { new[] { "编号", "卡号", "部门" }, new[] { mark, second, "卡部" } }, Xlsx(file => cards.ExportCardInfoTable(where, ps, file, "admin", "", "", "http://web")));
            // A key containing ";drop" is refused with 00000004, the same answer as an empty key
            // list.
            ps = Export<CardInfoRequestExportData>(out where, "fieldKeys", "b.C002001;drop", "fieldNames", "编号");
            Assert.Equal("00000004", Msg(cards.ExportCardInfoTable(where, ps, "unused", "admin", "", "", "http://web")));

            ps = Export<MediumInfoRequestExportData>(out where, "fieldKeys", "a.C002002,d.C005003", "fieldNames", "姓名,卡号", "C002001", "like," + mark);
            // The medium export also lists the person without a card, with an empty number.
            Assert.Equal(new[] { new[] { "姓名", "卡号" }, new[] { "持卡人", second }, new[] { "他人", "" } }, Xlsx(file => media.ExportMediumInfoTable(where, ps, file, "admin", "", "", "http://web")));
        }

        [Fact]
        public void HexCardTypeIssuesCardsWithHexUids()
        {
            int person = AddPerson(AddDepart("D" + U(), "R" + U()));
            // The device pushes read a card's UID as a decimal number: this person is kept off the terminals
            // (B006), and the card is logged out afterwards.
            using (var db = new NHDbContext()) db.Database.ExecuteSqlCommand("DELETE FROM B006 WHERE C002ID=" + person);
            // A011004 is set to 2 only while this card is issued, and the UID 1A2B3C4D is then
            // accepted.
            WithSysParameters(() => Assert.Equal("00000003", SendCard(person, "1A2B3C4D", "N" + U())), "A011004", "2");
            using (var db = new NHDbContext())
            {
                var card = db.C005.Single(c => c.C002ID == person);
                // C005004 is filled from the hex UID.
                Assert.Equal("0669915437", card.C005004);
                Assert.Equal("00000003", Msg(media.SetMediumInfoByCardLogout(card.ID, "admin", "", "")));
            }
        }

        [Fact]
        public void FingerprintsAreBoundReplacedAndDeleted()
        {
            int person = AddPerson(AddDepart("D" + U(), "R" + U()), null, "指纹人");
            // The card comes first, so GetMediumInfoByCard below finds one.
            Assert.Equal("00000003", SendCard(person, "42", "N" + U()));
            // C008001 and C008002 are comma lists paired by position: finger 1 gets fpA and finger
            // 2 gets fpB.
            SqlParameter[] ps = Edit<PersonnelFingerRequestSetData>("A", out string column, out string where, "C002ID", person.ToString(), "C008001", "1,2", "C008002", "fpA,fpB");
            Assert.Equal("00000003", Msg(media.SetPersonnelEntryFingerprint(column, where, ps, "admin", "", "")));
            // Sending finger 2 again replaces its template with fpC and leaves finger 1 as it was.
            ps = Edit<PersonnelFingerRequestSetData>("A", out column, out where, "C002ID", person.ToString(), "C008001", "2", "C008002", "fpC");
            Assert.Equal("00000003", Msg(media.SetPersonnelEntryFingerprint(column, where, ps, "admin", "", "")));
            ps = Edit<PersonnelFingerRequestSetData>("A", out column, out where, "C002ID", "999999", "C008001", "1", "C008002", "x");
            Assert.Equal("02050002", Msg(media.SetPersonnelEntryFingerprint(column, where, ps, "admin", "", "")));
            var prints = Json(media.GetFingerprintInfo(person))["data"];
            // Sorted so the check does not depend on row order.
            Assert.Equal(new[] { "1:fpA", "2:fpC" }, prints.Select(f => f["C008001"] + ":" + f["C008002"]).OrderBy(x => x).ToArray());
            int cardId = (int)Json(media.GetMediumInfoByCard(person))["data"]["C005ID"];
            // Called with the card ID; answers the holder in data and the fingerprints in
            // C008List.
            var byFinger = Json(media.GetMediumInfoByFinger(cardId));
            Assert.Equal("指纹人", (string)byFinger["data"]["C002002"]);
            int fingerId = (int)byFinger["C008List"].Single(f => (int)f["C008001"] == 1)["ID"];
            Assert.Equal("00000003", Msg(media.DeleteMediumInfoFinger(fingerId, "admin", "", "")));
            // Deleting the same fingerprint twice answers 00000016 the second time.
            Assert.Equal("00000016", Msg(media.DeleteMediumInfoFinger(fingerId, "admin", "", "")));
            Assert.Equal("fpC", (string)Json(media.GetFingerprintInfo(person))["data"].Single()["C008002"]);
        }

        // ---- J20 work permit colours, J21 makers, J22 work permits ----

        [Fact]
        public void WorkPermitColoursAddModifyDelete()
        {
            var colours = new WorkPermitColorColorService();
            string code = "K" + U();
            SqlParameter[] ps = Edit<WorkPermitColorRequestAddData>("A", out string column, out string where, "C026001", code, "C026002", "红", "C026003", "255", "C026004", "0", "C026005", "0");
            Assert.Equal("00000003", Msg(colours.AddWorkPermitColor(column, where, ps, "admin", "", "")));
            ps = Edit<WorkPermitColorRequestAddData>("A", out column, out where, "C026001", code, "C026002", "重复");
            // A duplicate code is refused with 02100001.
            Assert.Equal("02100001", Msg(colours.AddWorkPermitColor(column, where, ps, "admin", "", "")));
            int id = (int)Json(colours.GetWorkPermitColorTable())["data"].Single(c => (string)c["C026001"] == code)["ID"];
            ps = Edit<WorkPermitColorResponseGetData>("M", out column, out where, "ID", id.ToString(), "C026001", code, "C026002", "深红", "C026006", "备注");
            Assert.Equal("00000003", Msg(colours.ModifyWorkPermitColor(column, where, ps, "admin", "", "")));
            var data = Json(colours.GetWorkPermitColorByID(id))["data"];
            Assert.Equal("深红", (string)data["C026002"]);
            // Fields the modify does not send, such as C026003, keep their values.
            Assert.Equal("255", (string)data["C026003"]);
            string other = "K" + U();
            ps = Edit<WorkPermitColorRequestAddData>("A", out column, out where, "C026001", other, "C026002", "蓝");
            // Answer not checked; the second colour only supplies a code already taken.
            colours.AddWorkPermitColor(column, where, ps, "admin", "", "");
            ps = Edit<WorkPermitColorResponseGetData>("M", out column, out where, "ID", id.ToString(), "C026001", other, "C026002", "x");
            Assert.Equal("02100001", Msg(colours.ModifyWorkPermitColor(column, where, ps, "admin", "", "")));
            ps = Edit<WorkPermitColorResponseGetData>("M", out column, out where, "ID", "999999", "C026001", "x", "C026002", "x");
            Assert.Equal("02100002", Msg(colours.ModifyWorkPermitColor(column, where, ps, "admin", "", "")));
            int otherId = (int)Json(colours.GetWorkPermitColorTable())["data"].Single(c => (string)c["C026001"] == other)["ID"];
            // The empty entry between the commas is passed over and both colours are deleted.
            Assert.Equal("00000003", Msg(colours.DeleteWorkPermitColor(id + ",," + otherId, "admin", "", "")));
            Assert.Equal("02100002", Msg(colours.GetWorkPermitColorByID(id)));
            // Deleting an ID already gone answers 00000013.
            Assert.Equal("00000013", Msg(colours.DeleteWorkPermitColor(id.ToString(), "admin", "", "")));
            // A non-numeric entry, or a list of nothing but commas, answers 00000007.
            Assert.Equal("00000007", Msg(colours.DeleteWorkPermitColor("1,x", "admin", "", "")));
            Assert.Equal("00000007", Msg(colours.DeleteWorkPermitColor(",", "admin", "", "")));
        }

        [Fact]
        public void WorkPermitMakersListPersonsWithTheirDepartment()
        {
            string mark = U();
            int departId = AddDepart("D" + U(), "R" + U(), "制证部");
            AddPerson(departId, mark + "1");
            AddPerson(departId, mark + "2", "乙", "C002027", "/img/" + mark + "2.jpg");
            // One row a page, numbers descending, so the first page holds mark + "2" and there are
            // two pages.
            SqlParameter[] ps = Table<WorkPermitMakeRequestTableData>(out string where, out int pageIndex, out int pageSize, "C002001", "like," + mark, "sortField", "C002001", "sortType", "DESC", "pageSize", "1");
            var answer = Json(new WorkPermitMakeService().GetWorkPermitMakeTable(where, ps, pageIndex, pageSize));
            Assert.Equal(2, (int)answer["totalPage"]);
            var row = answer["data"].Single();
            Assert.Equal(mark + "2", (string)row["C002001"]);
            Assert.Equal("制证部", (string)row["C001002"]);
            Assert.Equal("/img/" + mark + "2.jpg", (string)row["C002027"]);
        }

        [Fact]
        public void WorkPermitsAreNumberedModifiedExportedAndDeleted()
        {
            var permits = new WorkPermitService();
            string mark = U();
            var ids = new List<int>();
            foreach (string n in new[] { "1", "2" })
            {
                // C025001 is sent empty, so the service assigns the code.
                SqlParameter[] add = Edit<WorkPermitRequestAddData>("A", out string addColumn, out string addWhere, "C025001", "", "C025002", mark + n, "C025004", "/UploadFiles/" + n + ".txt");
                Assert.Equal("00000003", Msg(permits.AddWorkPermit(addColumn, addWhere, add, "admin", "", "")));
                ids.Add((int)Json(permits.GetWorkPermitTable())["data"].Single(p => (string)p["C025002"] == mark + n)["ID"]);
            }
            string firstCode = (string)Json(permits.GetWorkPermitByID(ids[0]))["data"]["C025001"];
            // The second permit's code is the first's plus one.
            Assert.Equal(int.Parse(firstCode) + 1, int.Parse((string)Json(permits.GetWorkPermitByID(ids[1]))["data"]["C025001"]));

            SqlParameter[] ps = Edit<WorkPermitResponseGetData>("M", out string column, out string where, "ID", ids[1].ToString(), "C025001", firstCode, "C025002", "x");
            // Taking the other permit's code is refused with 02090002.
            Assert.Equal("02090002", Msg(permits.ModifyWorkPermit(column, where, ps, "admin", "", "")));
            ps = Edit<WorkPermitResponseGetData>("M", out column, out where, "ID", ids[1].ToString(), "C025001", "Z" + mark, "C025002", mark + "2", "C025003", "说明");
            Assert.Equal("00000003", Msg(permits.ModifyWorkPermit(column, where, ps, "admin", "", "")));
            Assert.Equal("说明", (string)Json(permits.GetWorkPermitByID(ids[1]))["data"]["C025003"]);
            ps = Edit<WorkPermitResponseGetData>("M", out column, out where, "ID", "999999", "C025001", "y", "C025002", "y");
            // ID 999999 answers 02090003.
            Assert.Equal("02090003", Msg(permits.ModifyWorkPermit(column, where, ps, "admin", "", "")));

            // where and ps are extended together so @mark has its value; the trailing "%" makes
            // the like a prefix match on mark.
            ps = Export<WorkPermitRequestExportData>(out where, "fieldKeys", "C025001,C025002", "fieldNames", "编号,名称");
            where += " and C025002 like @mark";
            ps = ps.Concat(new[] { new SqlParameter("@mark", mark + "%") }).ToArray();
            Assert.Equal(new[] { new[] { "编号", "名称" }, new[] { firstCode, mark + "1" }, new[] { "Z" + mark, mark + "2" } },
                Xlsx(file => permits.ExportWorkPermitTable(where, ps, file, "admin", "", "", "http://web")));

            // The upload answers the new path as its message.
            Assert.Equal("/UploadFiles/new.txt", Msg(permits.UploadWorkPermit(ids[0], "/UploadFiles/new.txt", "admin", "", "")));
            Assert.Equal("/UploadFiles/new.txt", (string)Json(permits.GetWorkPermitByID(ids[0]))["data"]["C025004"]);
            Assert.Equal("02090003", Msg(permits.UploadWorkPermit(999999, "x", "admin", "", "")));

            Assert.Equal("00000003", Msg(permits.DeleteWorkPermit(string.Join(",", ids), "admin", "", "")));
            Assert.Equal("02090003", Msg(permits.GetWorkPermitByID(ids[0])));
            // Deleting an ID already gone answers 00000013, and an empty list 00000007.
            Assert.Equal("00000013", Msg(permits.DeleteWorkPermit(ids[0].ToString(), "admin", "", "")));
            Assert.Equal("00000007", Msg(permits.DeleteWorkPermit("", "admin", "", "")));
        }

        [Fact]
        public void WorkPermitCodesFollowTheHighestNumber()
        {
            var permits = new WorkPermitService();
            string mark = U();
            var ids = new List<int>();
            // Codes are compared as numbers: 100000 outranks 99999 although "99999" sorts after
            // "100000" as text, so the permit added with an empty code gets 100001.
            foreach (string code in new[] { "99999", "100000", "" })
            {
                SqlParameter[] add = Edit<WorkPermitRequestAddData>("A", out string addColumn, out string addWhere, "C025001", "", "C025002", mark + code, "C025004", "");
                Assert.Equal("00000003", Msg(permits.AddWorkPermit(addColumn, addWhere, add, "admin", "", "")));
                ids.Add((int)Json(permits.GetWorkPermitTable())["data"].Single(p => (string)p["C025002"] == mark + code)["ID"]);
                // The last permit keeps its assigned code and is not modified.
                if (code == "") break;
                SqlParameter[] ps = Edit<WorkPermitResponseGetData>("M", out string column, out string where, "ID", ids.Last().ToString(), "C025001", code, "C025002", mark + code);
                Assert.Equal("00000003", Msg(permits.ModifyWorkPermit(column, where, ps, "admin", "", "")));
            }
            Assert.Equal("100001", (string)Json(permits.GetWorkPermitByID(ids.Last()))["data"]["C025001"]);
            // Removes the three permits; the answer is not checked.
            permits.DeleteWorkPermit(string.Join(",", ids), "admin", "", "");
        }

        // ---- J23 photo app ----

        [Fact]
        public void PhotoAppLogsInUploadsAndPagesPersons()
        {
            new SELVOLIN.MSS.Service.CommonService().GetPlatformPara();
            var app = new RsPictureService();
            // A wrong password and an empty user both answer 1.
            Assert.Equal(1, app.userLogin("admin", "bad").Item1);
            Assert.Equal(1, app.userLogin("", "x").Item1);
            var before = DateTime.Now;
            var login = app.userLogin("admin", "123456");
            // The login's time is bracketed by the text for before and after, so the check holds
            // if the minute turns during the call.
            var times = new[] { before, DateTime.Now }.Select(SqlText);
            Assert.Equal(0, login.Item1);
            // The token from the login resolves to (0, "admin"); an unknown token answers 2.
            Assert.Equal(Tuple.Create(0, "admin"), app.CheckUserToken(login.Item2));
            Assert.Equal(2, app.CheckUserToken("none").Item1);
            using (var db = new NHDbContext())
            {
                // The login writes its time as text into the account's Updater.
                Assert.Contains(db.A004.Single(u => u.A004001 == "admin").Updater, times);
            }

            int departId = AddDepart("D" + U(), "R" + U());
            string number = "E" + U();
            int first = AddPerson(departId, number, "照片人", "C002027", "/img/" + number + ".jpg");
            AddPerson(departId, null, "后来人");
            before = DateTime.Now;
            // The upload finds the person by number and answers (0, path); an unknown or empty
            // number answers 1.
            Assert.Equal(Tuple.Create(0, "/photo/new.jpg"), app.uploadUserImg(number, "/photo/new.jpg"));
            times = new[] { before, DateTime.Now }.Select(SqlText);
            Assert.Equal(1, app.uploadUserImg("none" + U(), "x").Item1);
            Assert.Equal(1, app.uploadUserImg("", "x").Item1);
            Assert.Equal("/photo/new.jpg", (string)Json(persons.GetPersonnelInfoByID(first))["data"]["C002027"]);
            using (var db = new NHDbContext())
            {
                var change = db.C010.Single(c => c.C002ID == first && c.C010001 == 5);
                // The photo change is logged as old>new.
                Assert.Equal("/img/" + number + ".jpg>/photo/new.jpg", change.C010002 + ">" + change.C010003);
                Assert.Contains(db.C002.Single(c => c.ID == first).Updater, times);
            }
            // Paged from an ID: starting after first - 1 with one row answers first, and starting
            // after first answers the person added next.
            var page = app.getUserInfo(first - 1, 1, "admin");
            Assert.Equal(number, page.Single().jobNum);
            Assert.Equal("/photo/new.jpg", page.Single().imgPath);
            Assert.Equal("后来人", app.getUserInfo(first, 5, "admin").First().userName);
            // Zero for both answers null.
            Assert.Null(app.getUserInfo(0, 0, "admin"));
        }

        /// <summary>A time as GETDATE() written into a text column reads (SQL Server's default style, e.g. "Jan  2 2024  3:07PM").</summary>
        private static string SqlText(DateTime d)
        {
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            // {1,2} pads a one-digit day to two places and {2,7} pads the time to seven, so 3:07
            // pm on day 2 gives " 2" and " 3:07PM", hence the double spaces; 10:30 am fills all
            // seven as "10:30AM".
            return string.Format(inv, "{0:MMM} {1,2} {0:yyyy} {2,7}", d, d.Day, d.ToString("h:mmtt", inv));
        }

        [Fact]
        public void WorkPermitModelIsReadFromTheUploadFolder()
        {
            string name = U() + ".txt", upload = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UploadFiles");
            Directory.CreateDirectory(upload);
            // The file holds a newline between the tags, which the answer drops.
            File.WriteAllText(Path.Combine(upload, name), "<model>\n</model>");
            using (var db = new NHDbContext())
            {
                db.C025.Any(); // reads the EF configuration before a web context is set
            }
            // MapPath installs the web configuration system; the test's own is put back afterwards.
            var configSystem = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            // Saved before the context is created, because the web context replaces it.
            object appConfig = configSystem.GetValue(null);
            // A minimal HttpContext with no file path and an empty query string, enough for path
            // mapping.
            System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.HttpRequest("", "http://localhost/", ""), new System.Web.HttpResponse(TextWriter.Null));
            try
            {
                Assert.Equal("<model></model>", Msg(new WorkPermitService().GetWorkPermitModel("http://web/UploadFiles/" + name)));
            }
            finally
            {
                System.Web.HttpContext.Current = null;
                // Clears the context first, then puts the saved configuration system back.
                configSystem.SetValue(null, appConfig);
            }
        }

        // ---- J24 personnel authorization trigger ----

        /// <summary>A controller (B002022=0) with one door bound to it and to the department, built through the device services.</summary>
        private static int DoorOfDepartment(int departId, out int deviceId)
        {
            deviceId = AddDevice("SN" + U(), 0, 0);
            int doorId = AddPoint(U(), 3, 0, 1, "", deviceId);
            // Binds the door to the department, so persons in it receive rights on that door.
            Assert.Equal("00000003", Msg(new AccreditDepartService().SaveAccreditDepartDevicePoint(departId, doorId.ToString(), "admin", "", "")));
            return doorId;
        }

        private static string[] Commands(int deviceId, int person)
        {
            using (var db = new NHDbContext())
            {
                // ToList comes before Select, so the type code B008003 and the text B008008 are
                // joined in memory into one string per command.
                return db.B008.Where(c => c.B002ID == deviceId && c.C002ID == person).OrderBy(c => c.ID).ToList().Select(c => c.B008003 + c.B008008).ToArray();
            }
        }

        [Fact]
        public void CardLogoutRecordsTheChangeAndPushesThePersonsDoors()
        {
            int departId = AddDepart("D" + U(), "R" + U());
            DoorOfDepartment(departId, out int device);
            string number = "E" + U();
            int person = AddPerson(departId, number);
            Assert.Equal("00000003", SendCard(person, new Random().Next(100000000, 999999999).ToString(), "N" + U()));
            int cardId = (int)Json(media.GetMediumInfoByCard(person))["data"]["C005ID"];
            // Taken before the logout, so only what the logout adds is compared.
            var before = Commands(device, person);
            Assert.Equal("00000003", Msg(media.SetMediumInfoByCardLogout(cardId, "admin", "", "")));
            // The logout appends exactly one INSERT for the person on the door's device.
            Assert.Equal(before.Concat(new[] { "0[\"remark\":\"INSERT\",\"personno\":\"" + number + "\"]" }), Commands(device, person));
            using (var db = new NHDbContext())
            {
                // The newest change row is 注销卡.
                Assert.Equal("注销卡", db.C010.Where(c => c.C002ID == person).OrderByDescending(c => c.ID).First().C010005);
            }
        }

        [Fact]
        public void PersonChangesPushRightsToTheDepartmentsDoors()
        {
            int from = AddDepart("D" + U(), "R" + U()), to = AddDepart("D" + U(), "R" + U());
            int door = DoorOfDepartment(from, out int device);
            string number = "E" + U();
            int person = AddPerson(from, number);
            string insert = "0[\"remark\":\"INSERT\",\"personno\":\"" + number + "\"]", delete = "1[\"remark\":\"DELETE\",\"personno\":\"" + number + "\"]";
            // Entering the department queues one INSERT on the door's controller, and adds the
            // B024 right and the B006 row checked below.
            Assert.Equal(new[] { insert }, Commands(device, person));
            using (var db = new NHDbContext())
            {
                Assert.Equal(1, db.B024.Count(r => r.B016ID == door && r.C002ID == person));
                Assert.Equal(1, db.B006.Count(r => r.B002ID == device && r.C002ID == person));
            }
            persons.SetEmployeeDeparture(new EmployeeDepartureRequestModifyData { Ids = person.ToString() }, "admin", "", "");
            // The departure appends one DELETE.
            Assert.Equal(new[] { insert, delete }, Commands(device, person));

            // A department change keeps the doors the person holds in B019; the new photo pushes the person again.
            string otherNumber = "E" + U();
            int other = AddPerson(from, otherNumber, "调动人");
            var model = new PersonnelInfoRequestModifyData { id = other, C001ID = to, C002002 = "调动人", C003006 = "正式", C002027 = "/img/new.jpg" };
            Assert.Equal("00000003", Msg(persons.ModifyPersonnelInfo(model, "admin", "", "")));
            string insertOther = "0[\"remark\":\"INSERT\",\"personno\":\"" + otherNumber + "\"]";
            // Two INSERTs for the moved person: one at entry and one for the new photo.
            Assert.Equal(new[] { insertOther, insertOther }, Commands(device, other));
            using (var db = new NHDbContext())
            {
                Assert.Equal(1, db.B024.Count(r => r.B016ID == door && r.C002ID == other));
            }
            // Change record 999999999 reads as null, and the trigger wraps the failure in an
            // Exception; the expected message comes from a real NullReferenceException, so it
            // matches the runtime's text in any language.
            var error = Assert.Throws<Exception>(() => PersonnelTriggerService.PersonelTrigger(new NHDbContext(), "M", 999999999, person, "A", 0, "admin"));
            // The unknown change record reads as null (c010.C010001).
            Assert.Equal("人员信息触发异常:" + Assert.Throws<NullReferenceException>(() => ((C010)null).C010001).Message, error.Message);
        }
    }
}
