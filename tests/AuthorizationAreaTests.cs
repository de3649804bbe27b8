using NPOI.XSSF.UserModel;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Model.Personnel;
using SELVOLIN.MSS.Model.System;
using SELVOLIN.MSS.Service.Device;
using SELVOLIN.MSS.Service.Personnel;
using SELVOLIN.MSS.Service.System;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Xunit;
using static SELVOLIN.MSS.Tests.TestData;

namespace SELVOLIN.MSS.Tests
{
    /// <summary>
    /// Authorization jobs: by department, by device point, full-point persons, person restrictions, by person.
    /// The departments, persons, buildings, devices and points they work on are made through their own services.
    /// </summary>
    public class AuthorizationAreaTests
    {
        private const string Op = "NHSYS";

        /// <summary>A request as the start binds it: where and paging once, the parameters new for every call.</summary>
        private class Query
        {
            public string where;
            public int index, size;
            public Func<SqlParameter[]> make;
            public SqlParameter[] ps { get { return make(); } }
        }

        private static Query Q<T>(params string[] kv)
        {
            var d = D(kv);
            if (!d.ContainsKey("Operator")) d["Operator"] = Op;
            var q = new Query();
            ConvertModelHelper.GetTableRequestModelData<T>(d, out q.index, out q.size, out q.where, out _);
            q.make = () => { ConvertModelHelper.GetTableRequestModelData<T>(d, out _, out _, out _, out SqlParameter[] p); return p; };
            return q;
        }

        private static Query X<T>(params string[] kv)
        {
            var q = new Query();
            ConvertModelHelper.GetExportTableRequestModelData<T>(D(kv), out q.where, out _);
            q.make = () => { ConvertModelHelper.GetExportTableRequestModelData<T>(D(kv), out _, out SqlParameter[] p); return p; };
            return q;
        }

        private static string Ok(string answer)
        {
            var j = Json(answer);
            Assert.True((int)j["status"] == 0, answer);
            return (string)j["message"];
        }

        private static List<Newtonsoft.Json.Linq.JToken> Rows(string answer)
        {
            return Json(answer)["data"].ToList();
        }

        private static string Edit<T>(Dictionary<string, string> d, string type, out SqlParameter[] ps, out string where)
        {
            Assert.Equal("", ConvertModelHelper.GetEditRequestModelData<T>(d, type, out string column, out ps, out where, Op));
            return column;
        }

        /// <summary>A department under the root (C001004 "0"), made by DepartInfoService; answers its ID and code.</summary>
        private static int Depart(out string code)
        {
            code = "D" + U();
            string col = Edit<DepartInfoRequestAddData>(D("C001001", code, "C001002", "部门" + code, "C001003", "0", "C001004", "0",
                "C001005", "1", "C001006", "100", "C001007", "0", "C001008", "", "C001009", "1"), "A", out var ps, out var where);
            return int.Parse(Ok(new DepartInfoService().AddDepartInfo(col, where, ps, Op, "", "")));
        }

        /// <summary>An active person of the department, made by PersonnelEntryService; answers its ID.</summary>
        private static int Person(int departId, string name)
        {
            string no = "P" + U();
            string col = Edit<PersonnelInfoRequestData>(D("C001ID", departId.ToString(), "C002001", no, "C002002", name, "C002004", "",
                "C002008", "ID" + U(), "C002020", "", "C002035", ""), "A", out var ps, out var where);
            string col1 = Edit<PersonnelJobInfoRequestData>(D("C002ID", "0", "C003001", "1", "C003026", "0", "C003015", "", "C003016", "",
                "C003004", "2024-01-02", "C003006", "1", "C003010", "1", "C003011", "工程师"), "A", out var ps1, out var where1);
            return int.Parse(Ok(new PersonnelEntryService().SavePersonnelEntry(col, col1, where, where1, ps, ps1, Op, "", "")));
        }

        private static string No(int person)
        {
            using (var db = new NHDbContext())
            {
                return db.C002.Single(x => x.ID == person).C002001;
            }
        }

        /// <summary>A building node (A009) under parent code A009007, made by BuildingFloorService; answers its code.</summary>
        private static int Building(int parent)
        {
            string col = Edit<BuildingFloorDataRequestAddData>(D("A009002", "楼" + U(), "A009003", "1", "A009004", "1", "A009007", parent.ToString(),
                "A009005", "1"), "A", out var ps, out _);
            return int.Parse(Ok(new BuildingFloorService().AddBuildingFloor(col, ps, Op, "", "")));
        }

        /// <summary>A device made by DeviceInfoService; answers its ID.</summary>
        private static int Device(int model = 2)
        {
            string sn = "SN" + U();
            string col2 = Edit<DeviceInfoRequestAddData_B002>(D("B002022", model.ToString(), "B002023", "1", "B002002", "设备" + sn, "B002004", sn,
                "B002005", "", "B002006", "3", "B002008", "192.168.0.9", "IsForAttendance", "1"), "A", out var ps2, out _);
            string col3 = Edit<DeviceInfoRequestAddData_B003>(D("B002ID", "0", "B003001", "1"), "A", out var ps3, out _);
            Ok(new DeviceInfoService().AddDeviceInfo(col2, ps2, col3, ps3, Op, "", ""));
            using (var db = new NHDbContext())
            {
                return db.B002.Single(x => x.B002004 == sn).ID;
            }
        }

        /// <summary>A device point of a type, authorized (B016016 1), in an area, bound to the devices; made by DevicePointService.</summary>
        private static int Point(int type, int area, params int[] devices)
        {
            return Point(type, area, "", devices);
        }

        private static int Point(int type, int area, string admins, params int[] devices)
        {
            string name = "点" + U();
            string col = Edit<DevicePointResponseByIdData>(D("B016002", name, "B016003", type.ToString(), "B016004", "1", "B016005", area.ToString(),
                "B016011", "", "B016012", "", "B016013", "", "B016014", "", "B016016", "1", "B018001", admins), "A", out var ps, out _);
            Ok(new DevicePointService().AddDevicePoint(col, ps, Op, "", ""));
            int id;
            using (var db = new NHDbContext())
            {
                id = db.B016.Single(x => x.B016002 == name).ID;
            }
            if (devices.Length > 0)
            {
                Ok(new DevicePointService().SaveDevicePointDeviceInfo(id, string.Join(",", devices), Op, "", ""));
            }
            return id;
        }

        private static XSSFWorkbook Export(Func<string, string> export, out string url)
        {
            string dir = Path.Combine(Path.GetTempPath(), "auth" + U(), "ExcelExport");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "x.xlsx");
            url = Ok(export(file));
            using (var fs = File.OpenRead(file))
            {
                return new XSSFWorkbook(fs);
            }
        }

        private static List<string> Cells(XSSFWorkbook book, int row)
        {
            return book.GetSheetAt(0).GetRow(row).Cells.Select(c => c.StringCellValue).ToList();
        }

        // J28 AccreditDepartService
        [Fact]
        public void DepartmentIsBoundToPointsAndItsPersonsGetTheRight()
        {
            var service = new AccreditDepartService();
            int depart = Depart(out string code);
            int person = Person(depart, "甲");
            int top = Building(0);
            int floor = Building(top);
            int device = Device();
            int point = Point(7, floor, device);

            var free = Q<AccreditPersonDevicePointRequestTableData>("B016016", "=,1");
            Assert.Contains(Rows(service.GetAccreditDepartDevicePointTable(depart, free.where, free.ps, 1, 10)), r => (int)r["ID"] == point);

            Assert.Equal("00000003", Ok(service.SaveAccreditDepartDevicePoint(depart, point.ToString(), Op, "", "")));
            Assert.Equal("03050003", Msg(service.SaveAccreditDepartDevicePoint(depart, point.ToString(), Op, "", "")));
            Assert.DoesNotContain(Rows(service.GetAccreditDepartDevicePointTable(depart, free.where, free.ps, 1, 10)), r => (int)r["ID"] == point);
            using (var db = new NHDbContext())
            {
                Assert.True(db.B024.Any(x => x.B016ID == point && x.C002ID == person));
            }

            var bound = Q<AccreditDepartRelatedDevicePointRequestTableData>("B016011", "in," + top);
            var row = Rows(service.GetAccreditDepartRelatedDevicePointTable(depart, bound.where, bound.ps, 1, 10)).Single();
            Assert.Equal(point, (int)row["ID"]);
            Assert.Equal(1, (int)row["B016007"]);
            Assert.Equal(1, (int)row["DeviceCount"]);
            bound = Q<AccreditDepartRelatedDevicePointRequestTableData>("B016011", "in," + Building(0));
            Assert.Empty(Rows(service.GetAccreditDepartRelatedDevicePointTable(depart, bound.where, bound.ps, 1, 10)));

            Assert.Contains(Rows(service.GetAccreditDepartRelatedDevicePointBindTable(7)), r => (string)r["C001001"] == code);

            Assert.Equal("00000003", Ok(service.DeleteAccreditDepartDevicePoint(depart, point, Op, "", "")));
            Assert.Equal("03050002", Msg(service.DeleteAccreditDepartDevicePoint(depart, point, Op, "", "")));
            using (var db = new NHDbContext())
            {
                Assert.False(db.B020.Any(x => x.B016ID == point));
                Assert.False(db.B024.Any(x => x.B016ID == point && x.C002ID == person));
            }
        }

        // J29 AccreditDevicePointService
        [Fact]
        public void PointListFiltersByBuildingSubtreeAndExports()
        {
            var service = new AccreditDevicePointService();
            int top = Building(0);
            int floor = Building(top);
            int point = Point(7, floor, Device(), Device());
            AdminToken();
            int admin;
            using (var db = new NHDbContext())
            {
                admin = db.A004.Single(a => a.A004001 == "admin").ID;
            }
            int first = Point(7, top, admin.ToString());
            Point(7, Building(0));
            string name;
            using (var db = new NHDbContext())
            {
                name = db.B016.Single(b => b.ID == point).B016002;
                db.Database.ExecuteSqlCommand("UPDATE B016 SET B016002='0'+B016002 WHERE ID=@p0", first);
            }
            var q = Q<AccreditDevicePointRequestTableData>("B016011", "in," + top, "pageIndex", "2", "pageSize", "1", "sortField", "B016002", "sortType", "ASC");
            var list = Json(service.GetAccreditDevicePointTable(q.where, q.ps, q.index, q.size));
            Assert.Equal(2, (int)list["totalRecords"]);
            Assert.Equal(2, (int)list["totalPage"]);
            var row = list["data"].Single();
            Assert.Equal(name, (string)row["B016002"]);
            Assert.Equal(2, (int)row["DeviceCount"]);
            Assert.Equal(0, (int)row["B016007"]);

            q = Q<AccreditDevicePointRequestTableData>("B016011", "in," + top, "Operator", "admin");
            Assert.Equal(first, (int)Rows(service.GetAccreditDevicePointTable(q.where, q.ps, q.index, q.size)).Single()["ID"]);

            var x = X<AccreditDevicePointRequestExportData>("fieldKeys", "B016002,B016003", "fieldNames", "名称,类型", "B016002", "=," + name);
            var book = Export(f => service.ExportAccreditDevicePointTable(x.where, x.ps, f, Op, "", "", "http://h"), out string url);
            Assert.Equal("http://h/ExcelExport/x.xlsx", url);
            Assert.Equal(new[] { "名称", "类型" }, Cells(book, 0));
            Assert.Equal(new[] { name, "7" }, Cells(book, 1));
            x = X<AccreditDevicePointRequestExportData>("fieldKeys", "B016002", "fieldNames", "名称,类型");
            Assert.Equal("00000005", Msg(service.ExportAccreditDevicePointTable(x.where, x.ps, "x.xlsx", Op, "", "", "")));
            x = X<AccreditDevicePointRequestExportData>("fieldKeys", "B016002", "fieldNames", "");
            Assert.Equal("00000004", Msg(service.ExportAccreditDevicePointTable(x.where, x.ps, "x.xlsx", Op, "", "", "")));
            x = X<AccreditDevicePointRequestExportData>("fieldKeys", "B016002", "fieldNames", "名称", "B016002", "=,none" + U());
            Assert.Equal("00000006", Msg(service.ExportAccreditDevicePointTable(x.where, x.ps, "x.xlsx", Op, "", "", "")));
        }

        [Fact]
        public void PointDepartmentsAreReplacedAndShownCheckedInTheTrees()
        {
            var service = new AccreditDevicePointService();
            int d1 = Depart(out string c1), d2 = Depart(out string c2);
            int p1 = Person(d1, "乙"), p2 = Person(d2, "丙");
            int point = Point(7, 0, Device());

            Assert.Equal("00000003", Ok(service.SaveAccreditDevicePointDepartInfo(point, d1 + "," + d2, Op, "", "")));
            Func<string, string, int> check = (tree, code) => (int)Json(tree)["data"].Single(n => (string)n["C001001"] == code)["IsCheck"];
            Assert.Equal(1, check(service.GetAccreditDevicePointRelatedDepartInfoTree(point), c1));
            Assert.Equal(1, check(service.GetAccreditDevicePointDepartInfoTree(point), c2));

            Assert.Equal("00000003", Ok(service.SaveAccreditDevicePointDepartInfo(point, d2.ToString(), Op, "", "")));
            Assert.Equal(0, check(service.GetAccreditDevicePointDepartInfoTree(point), c1));
            using (var db = new NHDbContext())
            {
                Assert.Equal(new[] { d2 }, db.B020.Where(x => x.B016ID == point).Select(x => x.C001ID).ToArray());
                Assert.False(db.B024.Any(x => x.B016ID == point && x.C002ID == p1));
                Assert.True(db.B024.Any(x => x.B016ID == point && x.C002ID == p2));
                db.Database.ExecuteSqlCommand("UPDATE B016 SET B016016=0 WHERE ID=@p0", point);
            }
            Assert.Equal("03030008", Msg(service.SaveAccreditDevicePointDepartInfo(point, d1.ToString(), Op, "", "")));
            Assert.Equal("03030008", Msg(service.SaveAccreditDevicePointPerson(point, p1.ToString(), Op, "", "")));
            Assert.Equal("03030008", Msg(service.DeleteAccreditDevicePointRelatedPersons(point, p1, Op, "", "")));
            using (var db = new NHDbContext())
            {
                db.Database.ExecuteSqlCommand("UPDATE B016 SET B016016=1 WHERE ID=@p0", point);
            }
        }

        [Fact]
        public void PointPersonsAreBoundTimedSwitchedAndUnbound()
        {
            var service = new AccreditDevicePointService();
            int depart = Depart(out string dc);
            int person = Person(depart, "丁");
            int device = Device(3);
            int point = Point(7, 0, device);
            var q = Q<AccreditDevicePointPersonRequestTableData>("C001001", "=," + dc);
            Assert.Equal(person, (int)Rows(service.GetAccreditDevicePointPersonTable(point, q.where, q.ps, 1, 10)).Single()["ID"]);

            Assert.Equal("03030004", Msg(service.SaveAccreditDevicePointPerson(point, "", Op, "", "")));
            Assert.Equal("00000003", Ok(service.SaveAccreditDevicePointPerson(point, person.ToString(), Op, "", "")));
            Assert.Equal("03030005", Msg(service.SaveAccreditDevicePointPerson(point, person.ToString(), Op, "", "")));
            Assert.Empty(Rows(service.GetAccreditDevicePointPersonTable(point, q.where, q.ps, 1, 10)));
            var has = Q<AccreditDevicePointPersonRequestTableData>();
            Assert.Equal("丁", (string)Rows(service.GetHasAccreditDevicePointPersonTable(point, has.where, has.ps, 1, 10)).Single()["C002002"]);

            var rel = Q<AccreditDevicePointRelatedPersonRequestTableData>("B016ID", "=," + point);
            var row = Rows(service.GetAccreditDevicePointRelatedPersonTable(rel.where, rel.ps, 1, 10)).Single();
            Assert.Equal(person, (int)row["C002ID"]);
            Assert.Equal("0", (string)row["B001001"]);
            int b024 = (int)row["ID"];

            string period = "时段" + U();
            string col = Edit<TransitTimesDataRequestAddData>(D("B001002", period, "B001003", "", "B001004", "", "B001005", "3", "B001007", "00002359"), "A", out var tps, out _);
            Ok(new TransitTimesService().AddTransitTimes(col, tps, Op, "", ""));
            var times = Rows(service.GetDevicePointPersonInfoTimesByID(b024));
            string code = (string)times.Single(t => (string)t["B001002"] == period)["B001001"];
            Assert.Equal("00000016", Msg(service.GetDevicePointPersonInfoTimesByID(-1)));

            col = Edit<DevicePointPersonInfoTimesRequestModifyData>(D("id", b024.ToString(), "B024002", code), "M", out var mps, out string where);
            Assert.Equal("00000003", Ok(service.ModifyDevicePointPersonInfoTimes(col, where, mps, Op, "", "")));
            row = Rows(service.GetAccreditDevicePointRelatedPersonTable(rel.where, rel.ps, 1, 10)).Single();
            Assert.Equal(code, (string)row["B001001"]);
            Assert.Equal(period, (string)row["B001002"]);
            using (var db = new NHDbContext())
            {
                Assert.Equal(int.Parse(code), db.B006.Single(x => x.C002ID == person && x.B002ID == device).B006003);
            }

            Assert.Equal("00000003", Ok(service.DeleteAccreditDevicePointRelatedPerson(b024, 1, Op, "", "")));
            Assert.Equal(1, (int)Rows(service.GetAccreditDevicePointRelatedPersonTable(rel.where, rel.ps, 1, 10)).Single()["B024001"]);
            Assert.Equal("03030006", Msg(service.DeleteAccreditDevicePointRelatedPerson(-1, 0, Op, "", "")));

            Assert.Equal("00000003", Ok(service.DeleteAccreditDevicePointRelatedPersons(point, person, Op, "", "")));
            Assert.Equal("03030006", Msg(service.DeleteAccreditDevicePointRelatedPersons(point, person, Op, "", "")));
            Assert.Empty(Rows(service.GetHasAccreditDevicePointPersonTable(point, has.where, has.ps, 1, 10)));
        }

        [Fact]
        public void PointNotifiedPersonsComeFromItsBoundPersons()
        {
            var service = new AccreditDevicePointService();
            int person = Person(Depart(out _), "戊");
            int point = Point(7, 0, Device(), Device());
            var q = Q<AccreditDevicePointPersonRequestTableData>();
            Assert.Empty(Rows(service.GetAccreditDevicePointPersonOneTable(point, q.where, q.ps, 1, 10)));
            Ok(service.SaveAccreditDevicePointPerson(point, person.ToString(), Op, "", ""));
            Assert.Equal(person, (int)Rows(service.GetAccreditDevicePointPersonOneTable(point, q.where, q.ps, 1, 10)).Single()["ID"]);

            Assert.Equal("03030004", Msg(service.AddAccreditDevicePointPersonTwoTable(point, "", Op, "", "")));
            Assert.Equal("00000003", Ok(service.AddAccreditDevicePointPersonTwoTable(point, person.ToString(), Op, "", "")));
            using (var db = new NHDbContext())
            {
                Assert.Equal(2, db.B021.Count(x => x.B016ID == point && x.C002ID == person));
            }
            Assert.Empty(Rows(service.GetAccreditDevicePointPersonOneTable(point, q.where, q.ps, 1, 10)));
            Assert.Equal("戊", (string)Rows(service.GetAccreditDevicePointPersonTwoTable(point, q.where, q.ps, 1, 10)).Single()["C002002"]);

            Assert.Equal("00000003", Ok(service.DeleteAccreditDevicePointPersonTwoTable(point, person, Op, "", "")));
            Assert.Empty(Rows(service.GetAccreditDevicePointPersonTwoTable(point, q.where, q.ps, 1, 10)));
        }

        // J30 AccreditFullPointPersonService
        [Fact]
        public void FullPointPersonsAreAddedDatedModifiedExportedAndToggled()
        {
            var service = new AccreditFullPointPersonService();
            int person = Person(Depart(out string dc), "己");
            string no = No(person);
            var pick = Q<AccreditFullPointPersonSelectRequestTableData>("B022001", "=,9", "C002001", "=," + no);
            Assert.Equal(person, (int)Rows(service.GetAccreditFullPointPersonSelectTable(pick.where, pick.ps, 1, 10)).Single()["ID"]);

            var save = new AccreditFullPointPersonRequestSaveData { Ids = person.ToString(), B022001 = 9 };
            Assert.Equal("00000009", Msg(service.SaveAccreditFullPointPerson(new AccreditFullPointPersonRequestSaveData { Ids = "-5", B022001 = 9 }, Op, "", "")));
            Assert.Equal("00000003", Ok(service.SaveAccreditFullPointPerson(save, Op, "", "")));
            Assert.Empty(Rows(service.GetAccreditFullPointPersonSelectTable(pick.where, pick.ps, 1, 10)));
            var q = Q<AccreditFullPointPersonRequestTableData>("B022001", "=,9", "C001001", "=," + dc);
            var list = Json(service.GetAccreditFullPointPersonTable(q.where, q.ps, q.index, q.size));
            Assert.Equal(1, (int)list["totalRecords"]);
            var row = list["data"].Single();
            Assert.Equal(no, (string)row["C002001"]);
            Assert.Equal(new DateTime(2020, 1, 1), (DateTime)row["B022002"]);
            Assert.Equal(new DateTime(2040, 1, 1), (DateTime)row["B022003"]);
            Assert.Equal(0, (int)row["B022005"]);
            int id = (int)row["ID"];

            string col = Edit<AccreditFullPointPersonRequestModifyData>(D("id", id.ToString(), "B022002", "2021-02-03", "B022003", "2030-04-05"), "M", out var ps, out string where);
            Assert.Equal("00000003", Ok(service.ModifyAccreditFullPointPerson(col, where, ps, Op, "", "")));
            var byId = Json(service.GetAccreditFullPointPersonByID(id))["data"];
            Assert.Equal(new DateTime(2021, 2, 3), (DateTime)byId["B022002"]);
            Assert.Equal(new DateTime(2030, 4, 5), (DateTime)byId["B022003"]);
            Assert.Equal("己", (string)byId["C002002"]);
            col = Edit<AccreditFullPointPersonRequestModifyData>(D("id", "-1", "B022002", "2021-02-03"), "M", out ps, out where);
            Assert.Equal("00000010", Msg(service.ModifyAccreditFullPointPerson(col, where, ps, Op, "", "")));

            var x = X<AccreditFullPointPersonRequestExportData>("fieldKeys", "b.C002001,B022001", "fieldNames", "编号,类型", "C002001", "=," + no);
            var book = Export(f => service.ExportAccreditFullPointPersonTable(x.where, x.ps, f, Op, "", "", "http://h"), out string url);
            Assert.Equal("http://h/ExcelExport/x.xlsx", url);
            Assert.Equal(new[] { "编号", "类型" }, Cells(book, 0));
            Assert.Equal(new[] { no, "9" }, Cells(book, 1));
            x = X<AccreditFullPointPersonRequestExportData>("fieldKeys", "b.C002001;1", "fieldNames", "编号");
            Assert.Equal("00000004", Msg(service.ExportAccreditFullPointPersonTable(x.where, x.ps, "x.xlsx", Op, "", "", "")));

            Assert.Equal("00000007", Msg(service.DeleteAccreditFullPointPerson("", Op, "", "")));
            Assert.Equal("00000003", Ok(service.DeleteAccreditFullPointPerson(id.ToString(), Op, "", "")));
            Assert.Equal(2, (int)Rows(service.GetAccreditFullPointPersonTable(q.where, q.ps, 1, 10)).Single()["B022005"]);
            int other = Person(Depart(out _), "庚");
            Ok(service.SaveAccreditFullPointPerson(new AccreditFullPointPersonRequestSaveData { Ids = other.ToString(), B022001 = 9 }, Op, "", ""));
            int otherId;
            using (var db = new NHDbContext())
            {
                otherId = db.B022.Single(b => b.C002ID == other).ID;
            }
            Assert.Equal("03060004", Msg(service.DeleteAccreditFullPointPerson(id + "," + otherId, Op, "", "")));
            Assert.Equal("00000003", Ok(service.DeleteAccreditFullPointPerson(id.ToString(), Op, "", "")));
            Assert.Equal(0, (int)Rows(service.GetAccreditFullPointPersonTable(q.where, q.ps, 1, 10)).Single()["B022005"]);
        }

        // J31 AccreditPersonRestrictionService
        [Fact]
        public void RestrictionsPairPersonsWithPointsAndBlockFullPointGrants()
        {
            var service = new AccreditPersonRestrictionService();
            var full = new AccreditFullPointPersonService();
            int person = Person(Depart(out _), "辛");
            string no = No(person);
            int point = Point(11, 0, Device()), second = Point(11, 0);
            var pq = Q<AccreditPersonRestrictionPersonRequestTableData>("C002001", "=," + no);
            var prow = Rows(service.GetAccreditPersonRestrictionPersonTable(pq.where, pq.ps, 1, 10)).Single();
            Assert.Equal("2020-01-01 00:00:00", (string)prow["B023009"]);
            Assert.Equal("2040-01-01 00:00:00", (string)prow["B023010"]);
            var ptq = Q<AccreditPersonRestrictionPointRequestTableData>("B016003", "=,11");
            Assert.Contains(Rows(service.GetAccreditPersonRestrictionPointTable(ptq.where, ptq.ps, 1, 1000)), r => (int)r["ID"] == point && (int)r["DeviceCount"] == 0);

            Ok(full.SaveAccreditFullPointPerson(new AccreditFullPointPersonRequestSaveData { Ids = person.ToString(), B022001 = 11 }, Op, "", ""));
            var save = new AccreditPersonRestrictionRequestSaveData { ids = person.ToString(), ids1 = point + "," + second, B023001 = 11, B023005 = 1 };
            Assert.Equal("00000003", Ok(service.SaveAccreditPersonRestriction(save, Op, "", "")));
            Assert.Equal("03070003", Msg(service.SaveAccreditPersonRestriction(save, Op, "", "")));
            int fullId;
            using (var db = new NHDbContext())
            {
                var b022 = db.B022.Single(b => b.C002ID == person);
                Assert.Equal(2, b022.B022005);
                fullId = b022.ID;
            }
            Assert.Equal("03060003", Msg(full.SaveAccreditFullPointPerson(new AccreditFullPointPersonRequestSaveData { Ids = person.ToString(), B022001 = 11 }, Op, "", "")));
            Assert.Equal("03060003", Msg(full.DeleteAccreditFullPointPerson(fullId.ToString(), Op, "", "")));

            var q = Q<AccreditPersonRestrictionRequestTableData>("C002001", "=," + no, "sortField", "B016001", "sortType", "ASC");
            var rows = Rows(service.GetAccreditPersonRestrictionTable(q.where, q.ps, 1, 10));
            Assert.Equal(2, rows.Count);
            var row = rows[0];
            Assert.Equal(1, (int)row["B023005"]);
            Assert.Equal(new DateTime(2020, 1, 1), (DateTime)row["B023002"]);
            Assert.Equal(new DateTime(2040, 1, 1), (DateTime)row["B023003"]);
            int id = (int)row["ID"];

            string col = Edit<AccreditPersonRestrictionRequestModifyData>(D("id", id.ToString(), "B023005", "2", "B023003", "2035-06-07"), "M", out var ps, out string where);
            Assert.Equal("00000003", Ok(service.ModifyAccreditPersonRestriction(col, where, ps, Op, "", "")));
            var byId = Json(service.GetAccreditPersonRestrictionByID(id))["data"];
            Assert.Equal(2, (int)byId["B023005"]);
            Assert.Equal(new DateTime(2035, 6, 7), (DateTime)byId["B023003"]);
            Assert.Equal("辛", (string)byId["C002002"]);
            col = Edit<AccreditPersonRestrictionRequestModifyData>(D("id", "-1", "B023005", "2"), "M", out ps, out where);
            Assert.Equal("00000010", Msg(service.ModifyAccreditPersonRestriction(col, where, ps, Op, "", "")));

            var x = X<AccreditPersonRestrictionRequestExportData>("fieldKeys", "b.C002001,e.B016002", "fieldNames", "编号,点位", "C002001", "=," + no);
            var book = Export(f => service.ExportAccreditPersonRestrictionTable(x.where, x.ps, f, Op, "", "", "http://h"), out string url);
            Assert.Equal("http://h/ExcelExport/x.xlsx", url);
            Assert.Equal(new[] { "编号", "点位" }, Cells(book, 0));
            Assert.Equal(no, Cells(book, 1)[0]);

            Assert.Equal("00000007", Msg(service.DeleteAccreditPersonRestriction("", Op, "", "")));
            Assert.Equal("00000003", Ok(service.DeleteAccreditPersonRestriction(id.ToString(), Op, "", "")));
            Assert.Equal(2, (int)Rows(service.GetAccreditPersonRestrictionTable(q.where, q.ps, 1, 10))[0]["B023006"]);
            Assert.Equal("03060004", Msg(service.DeleteAccreditPersonRestriction(id + "," + rows[1]["ID"], Op, "", "")));
            Ok(service.DeleteAccreditPersonRestriction((string)rows[1]["ID"], Op, "", ""));
            Assert.Equal("00000003", Ok(full.DeleteAccreditFullPointPerson(fullId.ToString(), Op, "", "")));
            Assert.Equal("00000003", Ok(service.DeleteAccreditPersonRestriction(id.ToString(), Op, "", "")));
            Assert.Equal(0, (int)Rows(service.GetAccreditPersonRestrictionTable(q.where, q.ps, 1, 10))[0]["B023006"]);
            using (var db = new NHDbContext())
            {
                Assert.Equal(2, db.B022.Single(b => b.ID == fullId).B022005);
            }
        }

        // J32 AccreditPersonService
        [Fact]
        public void PersonIsBoundToPointsListedExportedAndCommanded()
        {
            var service = new AccreditPersonService();
            int person = Person(Depart(out string dc), "壬");
            string no = No(person);
            int device = Device();
            int point = Point(12, 0, device);
            string pointName;
            using (var db = new NHDbContext())
            {
                pointName = db.B016.Single(b => b.ID == point).B016002;
            }
            var q = Q<AccreditPersonRequestTableData>("C002001", "=," + no);
            var row = Rows(service.GetAccreditPersonTable(q.where, q.ps, 1, 10)).Single();
            Assert.Equal("工程师", (string)row["C003011"]);
            Assert.Equal(dc, (string)row["C001001"]);

            var x = X<AccreditPersonRequestExportData>("fieldKeys", "a.C002001,c.C001001", "fieldNames", "编号,部门", "C002001", "=," + no);
            var book = Export(f => service.ExportAccreditPersonTable(x.where, x.ps, f, Op, "", "", "http://h"), out string url);
            Assert.Equal("http://h/ExcelExport/x.xlsx", url);
            Assert.Equal(new[] { "编号", "部门" }, Cells(book, 0));
            Assert.Equal(new[] { no, dc }, Cells(book, 1));
            x = X<AccreditPersonRequestExportData>("fieldKeys", "a.C002001", "fieldNames", "编 号");
            Assert.Equal("00000005", Msg(service.ExportAccreditPersonTable(x.where, x.ps, "x.xlsx", Op, "", "", "")));

            var free = Q<AccreditPersonDevicePointRequestTableData>("B016002", "=," + pointName);
            Assert.Equal(point, (int)Rows(service.GetAccreditPersonDevicePointTable(person.ToString(), free.where, free.ps, 1, 10)).Single()["ID"]);
            Assert.Equal("00000003", Ok(service.SaveAccreditPersonDevicePoint(person.ToString(), point.ToString(), Op, "", "")));
            Assert.Equal("03040003", Msg(service.SaveAccreditPersonDevicePoint(person.ToString(), point.ToString(), Op, "", "")));
            Assert.Empty(Rows(service.GetAccreditPersonDevicePointTable(person.ToString(), free.where, free.ps, 1, 10)));

            var bound = Q<AccreditPersonRelatedDevicePointRequestTableData>("C002ID", "=," + person, "B016002", "=," + pointName);
            row = Rows(service.GetAccreditPersonRelatedDevicePointTable(bound.where, bound.ps, 1, 10)).Single();
            Assert.Equal(point, (int)row["ID"]);
            Assert.Equal(1, (int)row["DeviceCount"]);
            Assert.Equal(1, (int)row["B016007"]);

            int commands;
            using (var db = new NHDbContext())
            {
                commands = db.B008.Count(c => c.B002ID == device);
            }
            Assert.Equal("00000003", Ok(service.SetAccreditPersonDevicePoint(person.ToString(), Op, "", "")));
            using (var db = new NHDbContext())
            {
                Assert.True(db.B008.Count(c => c.B002ID == device) > commands);
            }

            Assert.Equal("00000003", Ok(service.DeleteAccreditPersonRelatedDevicePoint(person, point, Op, "", "")));
            Assert.Equal("03040002", Msg(service.DeleteAccreditPersonRelatedDevicePoint(person, point, Op, "", "")));
            Assert.Empty(Rows(service.GetAccreditPersonRelatedDevicePointTable(bound.where, bound.ps, 1, 10)));
            using (var db = new NHDbContext())
            {
                Assert.False(db.B024.Any(b => b.B016ID == point && b.C002ID == person));
                db.Database.ExecuteSqlCommand("UPDATE B016 SET B016016=0 WHERE ID=@p0", point);
            }
            Assert.Equal("03030008", Msg(service.DeleteAccreditPersonRelatedDevicePoint(person, point, Op, "", "")));
            using (var db = new NHDbContext())
            {
                db.Database.ExecuteSqlCommand("UPDATE B016 SET B016016=1 WHERE ID=@p0", point);
            }
        }
    }
}
