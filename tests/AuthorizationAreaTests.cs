/*
 * Drives the five authorization services against the shared database and checks both their JSON
 * answers and the rows they leave in B020, B021, B022, B024, B006 and B008. Each test makes its
 * own departments, persons, buildings and points, then filters on their codes so that Single and
 * Empty see only those rows. Many steps call a method once to get 00000003 and then again to get
 * the code for a duplicate or a missing row. Where a test sets B016016 to 0 with raw SQL to
 * provoke 03030008, it sets it back to 1 afterwards.
 */
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Model.System;
using SELVOLIN.MSS.Service.Device;
using SELVOLIN.MSS.Service.System;
using System;
using System.Linq;
using Xunit;
using static SELVOLIN.MSS.Tests.TestData;

namespace SELVOLIN.MSS.Tests
{
    /// <summary>
    /// Authorization jobs: by department, by device point, full-point persons, person restrictions, by person.
    /// The departments, persons, buildings, devices and points they work on are made through their own services.
    /// Requests are built through ConvertModelHelper (TestData), as the other tests build them; the start itself
    /// binds the JSON fields as they come. A request's SqlParameters serve one command, so a list sent again is
    /// built again. The point lists show an operator other than NHSYS only the points he administers, so their
    /// requests carry "Operator".
    /// </summary>
    public class AuthorizationAreaTests
    {
        /// <summary>
        /// Operator name given to every write and export call, and used as the Operator filter of
        /// the point lists.
        /// </summary>
        private const string Op = "NHSYS";

        /// <summary>
        /// Reads the person's number (C002001) so that lists and exports can filter on it. Single
        /// throws if no C002 row has that ID.
        /// </summary>
        private static string No(int person)
        {
            using (var db = new NHDbContext())
            {
                return db.C002.Single(x => x.ID == person).C002001;
            }
        }

        // J28 AccreditDepartService
        [Fact]
        public void DepartmentIsBoundToPointsAndItsPersonsGetTheRight()
        {
            var service = new AccreditDepartService();
            // Kept so that the bind table for point type 7 can be searched for this department by
            // its C001001 code.
            string code = U();
            int depart = AddDepart(code);
            int person = AddPerson(depart, null, "甲");
            // A top building with a floor under it. The point goes on the floor, so the in,top
            // filter of the related list must match the whole subtree, not only the top's own
            // points.
            int top = AddFloor("楼" + U(), 0);
            int floor = AddFloor("楼" + U(), top);
            // Point type 7 is its B016003 value, as the export in the next test shows. With one
            // device, DeviceCount below reads 1.
            int point = AddPoint(U(), 7, floor, 1, "", AddDevice(U()));

            // The offered points are limited to those with B016016 equal to 1.
            string[] free = { "B016016", "=,1", "Operator", Op };
            var ps = Table<AccreditPersonDevicePointRequestTableData>(out string fw, out _, out _, free);
            // Before binding, the point is among those the department can still be given.
            Assert.Contains(Data(service.GetAccreditDepartDevicePointTable(depart, fw, ps, 1, 10)), r => (int)r["ID"] == point);

            // The first save returns 00000003. Saving the same pair again returns 03050003 instead
            // of adding a second link.
            Assert.Equal("00000003", Ok(service.SaveAccreditDepartDevicePoint(depart, point.ToString(), Op, "", "")));
            Assert.Equal("03050003", Msg(service.SaveAccreditDepartDevicePoint(depart, point.ToString(), Op, "", "")));
            ps = Table<AccreditPersonDevicePointRequestTableData>(out fw, out _, out _, free);
            // Once bound, the point drops out of the offer list.
            Assert.DoesNotContain(Data(service.GetAccreditDepartDevicePointTable(depart, fw, ps, 1, 10)), r => (int)r["ID"] == point);
            using (var db = new NHDbContext())
            {
                // Binding the department also gives its person a B024 row for the point, and
                // exactly one, even after the rejected second save.
                Assert.Equal(1, db.B024.Count(x => x.B016ID == point && x.C002ID == person));
            }

            // The related list is filtered by the top building, and the point on its child floor
            // still matches.
            ps = Table<AccreditDepartRelatedDevicePointRequestTableData>(out string bw, out _, out _, "B016011", "in," + top);
            var related = Json(service.GetAccreditDepartRelatedDevicePointTable(depart, bw, ps, 1, 10));
            // One matching point with a page size of 10 gives one page.
            Assert.Equal(1, (int)related["totalPage"]);
            var row = related["data"].Single();
            Assert.Equal(point, (int)row["ID"]);
            // B016007 reads 1 here once the point is bound, whereas the unbound point of the next
            // test reads 0.
            Assert.Equal(1, (int)row["B016007"]);
            Assert.Equal(1, (int)row["DeviceCount"]);
            // A new building with no points yields no related points, so the filter does not widen
            // to other buildings.
            ps = Table<AccreditDepartRelatedDevicePointRequestTableData>(out bw, out _, out _, "B016011", "in," + AddFloor("楼" + U(), 0));
            Assert.Empty(Data(service.GetAccreditDepartRelatedDevicePointTable(depart, bw, ps, 1, 10)));

            // The bind table is keyed by point type 7 and lists this department by its code.
            Assert.Contains(Data(service.GetAccreditDepartRelatedDevicePointBindTable(7)), r => (string)r["C001001"] == code);

            // Deleting a second time returns 03050002 because the link is gone.
            Assert.Equal("00000003", Ok(service.DeleteAccreditDepartDevicePoint(depart, point, Op, "", "")));
            Assert.Equal("03050002", Msg(service.DeleteAccreditDepartDevicePoint(depart, point, Op, "", "")));
            using (var db = new NHDbContext())
            {
                // Unbinding clears the department-point rows in B020 and the person's inherited
                // B024 row.
                Assert.False(db.B020.Any(x => x.B016ID == point));
                Assert.False(db.B024.Any(x => x.B016ID == point && x.C002ID == person));
            }
        }

        // J29 AccreditDevicePointService
        [Fact]
        public void PointListFiltersByBuildingSubtreeAndExports()
        {
            var service = new AccreditDevicePointService();
            int top = AddFloor("楼" + U(), 0);
            int floor = AddFloor("楼" + U(), top);
            // With two devices, this point's DeviceCount reads 2.
            int point = AddPoint(U(), 7, floor, 1, "", AddDevice(U()), AddDevice(U()));
            AdminToken();
            int admin;
            using (var db = new NHDbContext())
            {
                // Single throws unless exactly one A004 row is named admin.
                admin = db.A004.Single(a => a.A004001 == "admin").ID;
            }
            // Placed directly on the top building and tied to admin's ID, so the list filtered
            // with Operator admin returns only this point.
            int first = AddPoint(U(), 7, top, 1, admin.ToString());
            // In a separate building, so the in,top filter leaves it out and totalRecords counts
            // 2.
            AddPoint(U(), 7, AddFloor("楼" + U(), 0), 1, "");
            string name;
            using (var db = new NHDbContext())
            {
                name = db.B016.Single(b => b.ID == point).B016002;
                // Prefixing 0 makes first sort ahead of point by B016002, since '0' orders before
                // the "pt" that point names start with (as the restriction export shows). So page
                // 2 of size 1 in ascending order holds point.
                db.Database.ExecuteSqlCommand("UPDATE B016 SET B016002='0'+B016002 WHERE ID=@p0", first);
            }
            var ps = Table<AccreditDevicePointRequestTableData>(out string w, out int index, out int size, "B016011", "in," + top,
                "pageIndex", "2", "pageSize", "1", "sortField", "B016002", "sortType", "ASC", "Operator", Op);
            var list = Json(service.GetAccreditDevicePointTable(w, ps, index, size));
            Assert.Equal(2, (int)list["totalRecords"]);
            // Two records at one per page give two pages.
            Assert.Equal(2, (int)list["totalPage"]);
            var row = list["data"].Single();
            Assert.Equal(name, (string)row["B016002"]);
            Assert.Equal(2, (int)row["DeviceCount"]);
            // A point with no department or person bound reads 0 in B016007.
            Assert.Equal(0, (int)row["B016007"]);

            ps = Table<AccreditDevicePointRequestTableData>(out w, out index, out size, "B016011", "in," + top, "Operator", "admin");
            Assert.Equal(first, (int)Data(service.GetAccreditDevicePointTable(w, ps, index, size)).Single()["ID"]);

            // Keys and names pair up one to one. The filter on the name leaves a header row and
            // one data row, with type 7 as text.
            ps = Export<AccreditDevicePointRequestExportData>(out string xw, "fieldKeys", "B016002,B016003", "fieldNames", "名称,类型", "B016002", "=," + name);
            var rows = Xlsx(f => service.ExportAccreditDevicePointTable(xw, ps, f, Op, "", "", "http://web"));
            Assert.Equal(new[] { new[] { "名称", "类型" }, new[] { name, "7" } }, rows);
            ps = Export<AccreditDevicePointRequestExportData>(out xw, "fieldKeys", "B016002", "fieldNames", "名称,类型");
            // One key against two names is rejected with 00000005.
            Assert.Equal("00000005", Msg(service.ExportAccreditDevicePointTable(xw, ps, "x.xlsx", Op, "", "", "")));
            ps = Export<AccreditDevicePointRequestExportData>(out xw, "fieldKeys", "B016002", "fieldNames", "");
            // Empty field names give 00000004.
            Assert.Equal("00000004", Msg(service.ExportAccreditDevicePointTable(xw, ps, "x.xlsx", Op, "", "", "")));
            ps = Export<AccreditDevicePointRequestExportData>(out xw, "fieldKeys", "B016002", "fieldNames", "名称", "B016002", "=,none" + U());
            // A filter that matches no point gives 00000006.
            Assert.Equal("00000006", Msg(service.ExportAccreditDevicePointTable(xw, ps, "x.xlsx", Op, "", "", "")));
        }

        [Fact]
        public void PointDepartmentsAreReplacedAndShownCheckedInTheTrees()
        {
            var service = new AccreditDevicePointService();
            string c1 = U(), c2 = U();
            int d1 = AddDepart(c1), d2 = AddDepart(c2);
            int p1 = AddPerson(d1, null, "乙"), p2 = AddPerson(d2, null, "丙");
            int point = AddPoint(U(), 7, 0, 1, "", AddDevice(U()));
            // Departments are passed as a comma-separated ID list.
            Assert.Equal("00000003", Ok(service.SaveAccreditDevicePointDepartInfo(point, d1 + "," + d2, Op, "", "")));
            // Returns IsCheck of the tree node with the given department code. Single throws if
            // the code is missing or appears twice.
            Func<string, string, int> check = (tree, code) => (int)Json(tree)["data"].Single(n => (string)n["C001001"] == code)["IsCheck"];
            // The related tree and the plain tree both mark the bound departments with IsCheck 1.
            Assert.Equal(1, check(service.GetAccreditDevicePointRelatedDepartInfoTree(point), c1));
            Assert.Equal(1, check(service.GetAccreditDevicePointDepartInfoTree(point), c2));

            // Saving d2 alone replaces the set, so d1 is unchecked afterwards rather than kept.
            Assert.Equal("00000003", Ok(service.SaveAccreditDevicePointDepartInfo(point, d2.ToString(), Op, "", "")));
            Assert.Equal(0, check(service.GetAccreditDevicePointDepartInfoTree(point), c1));
            using (var db = new NHDbContext())
            {
                // B020 now holds d2 only. d1's person has lost the B024 row, while d2's person
                // still has exactly one.
                Assert.Equal(new[] { d2 }, db.B020.Where(x => x.B016ID == point).Select(x => x.C001ID).ToArray());
                Assert.False(db.B024.Any(x => x.B016ID == point && x.C002ID == p1));
                Assert.Equal(1, db.B024.Count(x => x.B016ID == point && x.C002ID == p2));
                // With B016016 at 0, every change to the point's departments or persons returns
                // 03030008.
                db.Database.ExecuteSqlCommand("UPDATE B016 SET B016016=0 WHERE ID=@p0", point);
            }
            Assert.Equal("03030008", Msg(service.SaveAccreditDevicePointDepartInfo(point, d1.ToString(), Op, "", "")));
            Assert.Equal("03030008", Msg(service.SaveAccreditDevicePointPerson(point, p1.ToString(), Op, "", "")));
            // p1 is no longer bound here, yet the answer is 03030008 rather than 03030006, so the
            // B016016 check comes before the binding lookup.
            Assert.Equal("03030008", Msg(service.DeleteAccreditDevicePointRelatedPersons(point, p1, Op, "", "")));
            using (var db = new NHDbContext())
            {
                // Set back to 1 so that the last save is accepted.
                db.Database.ExecuteSqlCommand("UPDATE B016 SET B016016=1 WHERE ID=@p0", point);
            }
            // A null department list removes every link, including the B024 row of d2's person.
            Assert.Equal("00000003", Ok(service.SaveAccreditDevicePointDepartInfo(point, null, Op, "", "")));
            using (var db = new NHDbContext())
            {
                Assert.False(db.B020.Any(x => x.B016ID == point));
                Assert.False(db.B024.Any(x => x.B016ID == point && x.C002ID == p2));
            }
        }

        [Fact]
        public void PointPersonsAreBoundTimedSwitchedAndUnbound()
        {
            var service = new AccreditDevicePointService();
            string dc = U();
            int person = AddPerson(AddDepart(dc), null, "丁");
            // Device with protocol 3. The B006 row for this person and device is checked after the
            // time period is set.
            int device = AddDevice(U(), protocol: 3);
            int point = AddPoint(U(), 7, 0, 1, "", device);
            // Filters on the department code so the person table holds only this person.
            string[] q = { "C001001", "=," + dc };
            var ps = Table<AccreditDevicePointPersonRequestTableData>(out string w, out _, out _, q);
            Assert.Equal(person, (int)Data(service.GetAccreditDevicePointPersonTable(point, w, ps, 1, 10)).Single()["ID"]);

            // An empty person list gives 03030004, and a repeated binding gives 03030005.
            Assert.Equal("03030004", Msg(service.SaveAccreditDevicePointPerson(point, "", Op, "", "")));
            Assert.Equal("00000003", Ok(service.SaveAccreditDevicePointPerson(point, person.ToString(), Op, "", "")));
            Assert.Equal("03030005", Msg(service.SaveAccreditDevicePointPerson(point, person.ToString(), Op, "", "")));
            ps = Table<AccreditDevicePointPersonRequestTableData>(out w, out _, out _, q);
            // A bound person is no longer offered, but shows in the Has table instead.
            Assert.Empty(Data(service.GetAccreditDevicePointPersonTable(point, w, ps, 1, 10)));
            ps = Table<AccreditDevicePointPersonRequestTableData>(out string hw, out _, out _);
            Assert.Equal("丁", (string)Data(service.GetHasAccreditDevicePointPersonTable(point, hw, ps, 1, 10)).Single()["C002002"]);

            string[] rel = { "B016ID", "=," + point };
            ps = Table<AccreditDevicePointRelatedPersonRequestTableData>(out string rw, out _, out _, rel);
            // There is one B024 row for the point, and B001001 reads 0 before any time period is
            // assigned.
            var row = Data(service.GetAccreditDevicePointRelatedPersonTable(rw, ps, 1, 10)).Single();
            Assert.Equal(person, (int)row["C002ID"]);
            Assert.Equal("0", (string)row["B001001"]);
            // The B024 row ID, used by the times, modify and delete calls below.
            int b024 = (int)row["ID"];

            string period = "时段" + U();
            // Makes a named time period through TransitTimesService so that its B001001 code can
            // be assigned to the row.
            ps = Edit<TransitTimesDataRequestAddData>("A", out string col, out _, "B001002", period, "B001003", "", "B001004", "", "B001005", "3", "B001007", "00002359");
            Ok(new TransitTimesService().AddTransitTimes(col, ps, Op, "", ""));
            var times = Data(service.GetDevicePointPersonInfoTimesByID(b024));
            // Finds the new period by its name and takes its code.
            string code = (string)times.Single(t => (string)t["B001002"] == period)["B001001"];
            // An unknown B024 ID gives 00000016.
            Assert.Equal("00000016", Msg(service.GetDevicePointPersonInfoTimesByID(-1)));

            ps = Edit<DevicePointPersonInfoTimesRequestModifyData>("M", out col, out string where, "id", b024.ToString(), "B024002", code);
            // Assigning the period code to B024002 changes what the related list shows in B001001
            // and B001002.
            Assert.Equal("00000003", Ok(service.ModifyDevicePointPersonInfoTimes(col, where, ps, Op, "", "")));
            ps = Table<AccreditDevicePointRelatedPersonRequestTableData>(out rw, out _, out _, rel);
            row = Data(service.GetAccreditDevicePointRelatedPersonTable(rw, ps, 1, 10)).Single();
            Assert.Equal(code, (string)row["B001001"]);
            Assert.Equal(period, (string)row["B001002"]);
            using (var db = new NHDbContext())
            {
                // The code is also written, as a number, into B006003 of the person-device row for
                // the point's device.
                Assert.Equal(int.Parse(code), db.B006.Single(x => x.C002ID == person && x.B002ID == device).B006003);
            }

            // With flag 1 the row is not removed. It is still listed, now with B024001 set to 1.
            Assert.Equal("00000003", Ok(service.DeleteAccreditDevicePointRelatedPerson(b024, 1, Op, "", "")));
            ps = Table<AccreditDevicePointRelatedPersonRequestTableData>(out rw, out _, out _, rel);
            Assert.Equal(1, (int)Data(service.GetAccreditDevicePointRelatedPersonTable(rw, ps, 1, 10)).Single()["B024001"]);
            // An unknown B024 ID gives 03030006.
            Assert.Equal("03030006", Msg(service.DeleteAccreditDevicePointRelatedPerson(-1, 0, Op, "", "")));

            // Deleting the person from the point removes the binding. A second call gives
            // 03030006, and the Has table is then empty.
            Assert.Equal("00000003", Ok(service.DeleteAccreditDevicePointRelatedPersons(point, person, Op, "", "")));
            Assert.Equal("03030006", Msg(service.DeleteAccreditDevicePointRelatedPersons(point, person, Op, "", "")));
            ps = Table<AccreditDevicePointPersonRequestTableData>(out hw, out _, out _);
            Assert.Empty(Data(service.GetHasAccreditDevicePointPersonTable(point, hw, ps, 1, 10)));
        }

        [Fact]
        public void PointNotifiedPersonsComeFromItsBoundPersons()
        {
            var service = new AccreditDevicePointService();
            int person = AddPerson(AddDepart(U()), null, "戊");
            int point = AddPoint(U(), 7, 0, 1, "", AddDevice(U()), AddDevice(U()));
            var ps = Table<AccreditDevicePointPersonRequestTableData>(out string w, out _, out _);
            // The one table lists the point's bound persons, so it is empty before any binding.
            Assert.Empty(Data(service.GetAccreditDevicePointPersonOneTable(point, w, ps, 1, 10)));
            Ok(service.SaveAccreditDevicePointPerson(point, person.ToString(), Op, "", ""));
            ps = Table<AccreditDevicePointPersonRequestTableData>(out w, out _, out _);
            Assert.Equal(person, (int)Data(service.GetAccreditDevicePointPersonOneTable(point, w, ps, 1, 10)).Single()["ID"]);

            // An empty list gives 03030004, as it does when binding persons.
            Assert.Equal("03030004", Msg(service.AddAccreditDevicePointPersonTwoTable(point, "", Op, "", "")));
            Assert.Equal("00000003", Ok(service.AddAccreditDevicePointPersonTwoTable(point, person.ToString(), Op, "", "")));
            using (var db = new NHDbContext())
            {
                // There are two B021 rows for one person on this point, which has two devices.
                Assert.Equal(2, db.B021.Count(x => x.B016ID == point && x.C002ID == person));
            }
            ps = Table<AccreditDevicePointPersonRequestTableData>(out w, out _, out _);
            // Once added to the two table, the person leaves the one table.
            Assert.Empty(Data(service.GetAccreditDevicePointPersonOneTable(point, w, ps, 1, 10)));
            ps = Table<AccreditDevicePointPersonRequestTableData>(out w, out _, out _);
            Assert.Equal("戊", (string)Data(service.GetAccreditDevicePointPersonTwoTable(point, w, ps, 1, 10)).Single()["C002002"]);

            // Removing the person from the two table leaves that table empty.
            Assert.Equal("00000003", Ok(service.DeleteAccreditDevicePointPersonTwoTable(point, person, Op, "", "")));
            ps = Table<AccreditDevicePointPersonRequestTableData>(out w, out _, out _);
            Assert.Empty(Data(service.GetAccreditDevicePointPersonTwoTable(point, w, ps, 1, 10)));
        }

        // J30 AccreditFullPointPersonService
        [Fact]
        public void FullPointPersonsAreAddedDatedModifiedExportedAndToggled()
        {
            var service = new AccreditFullPointPersonService();
            string dc = U();
            int person = AddPerson(AddDepart(dc), null, "己");
            string no = No(person);
            // Picks this person out of the candidates for full-point type 9 (B022001).
            string[] pick = { "B022001", "=,9", "C002001", "=," + no };
            var ps = Table<AccreditFullPointPersonSelectRequestTableData>(out string pw, out _, out _, pick);
            Assert.Equal(person, (int)Data(service.GetAccreditFullPointPersonSelectTable(pw, ps, 1, 10)).Single()["ID"]);

            var save = new AccreditFullPointPersonRequestSaveData { Ids = person.ToString(), B022001 = 9 };
            // A person ID that does not exist gives 00000009.
            Assert.Equal("00000009", Msg(service.SaveAccreditFullPointPerson(new AccreditFullPointPersonRequestSaveData { Ids = "-5", B022001 = 9 }, Op, "", "")));
            Assert.Equal("00000003", Ok(service.SaveAccreditFullPointPerson(save, Op, "", "")));
            ps = Table<AccreditFullPointPersonSelectRequestTableData>(out pw, out _, out _, pick);
            // Once saved for type 9, the person is no longer a candidate.
            Assert.Empty(Data(service.GetAccreditFullPointPersonSelectTable(pw, ps, 1, 10)));
            string[] q = { "B022001", "=,9", "C001001", "=," + dc };
            ps = Table<AccreditFullPointPersonRequestTableData>(out string w, out int index, out int size, q);
            var list = Json(service.GetAccreditFullPointPersonTable(w, ps, index, size));
            Assert.Equal(1, (int)list["totalRecords"]);
            var row = list["data"].Single();
            Assert.Equal(no, (string)row["C002001"]);
            // A new full-point row runs from 2020-01-01 to 2040-01-01 and starts with B022005 at
            // 0.
            Assert.Equal(new DateTime(2020, 1, 1), (DateTime)row["B022002"]);
            Assert.Equal(new DateTime(2040, 1, 1), (DateTime)row["B022003"]);
            Assert.Equal(0, (int)row["B022005"]);
            int id = (int)row["ID"];

            // Modify takes the row ID and the new dates as text. The by-ID read shows them with
            // the person's name joined in.
            ps = Edit<AccreditFullPointPersonRequestModifyData>("M", out string col, out string where, "id", id.ToString(), "B022002", "2021-02-03", "B022003", "2030-04-05");
            Assert.Equal("00000003", Ok(service.ModifyAccreditFullPointPerson(col, where, ps, Op, "", "")));
            var byId = Json(service.GetAccreditFullPointPersonByID(id))["data"];
            Assert.Equal(new DateTime(2021, 2, 3), (DateTime)byId["B022002"]);
            Assert.Equal(new DateTime(2030, 4, 5), (DateTime)byId["B022003"]);
            Assert.Equal("己", (string)byId["C002002"]);
            ps = Edit<AccreditFullPointPersonRequestModifyData>("M", out col, out where, "id", "-1", "B022002", "2021-02-03");
            // An unknown row ID gives 00000010.
            Assert.Equal("00000010", Msg(service.ModifyAccreditFullPointPerson(col, where, ps, Op, "", "")));

            // Field keys may carry a table alias such as b., and the export heads the sheet with
            // the field names.
            ps = Export<AccreditFullPointPersonRequestExportData>(out string xw, "fieldKeys", "b.C002001,B022001", "fieldNames", "编号,类型", "C002001", "=," + no);
            var rows = Xlsx(f => service.ExportAccreditFullPointPersonTable(xw, ps, f, Op, "", "", "http://web"));
            Assert.Equal(new[] { new[] { "编号", "类型" }, new[] { no, "9" } }, rows);
            ps = Export<AccreditFullPointPersonRequestExportData>(out xw, "fieldKeys", "b.C002001;1", "fieldNames", "编号");
            // A key holding ';' gives 00000004, the same code the point export gives for empty
            // names.
            Assert.Equal("00000004", Msg(service.ExportAccreditFullPointPersonTable(xw, ps, "x.xlsx", Op, "", "", "")));

            // An empty ID list gives 00000007.
            Assert.Equal("00000007", Msg(service.DeleteAccreditFullPointPerson("", Op, "", "")));
            // Delete does not remove the row. It sets B022005 to 2, and a second delete sets it
            // back to 0.
            Assert.Equal("00000003", Ok(service.DeleteAccreditFullPointPerson(id.ToString(), Op, "", "")));
            ps = Table<AccreditFullPointPersonRequestTableData>(out w, out _, out _, q);
            Assert.Equal(2, (int)Data(service.GetAccreditFullPointPersonTable(w, ps, 1, 10)).Single()["B022005"]);
            int other = AddPerson(AddDepart(U()), null, "庚");
            Ok(service.SaveAccreditFullPointPerson(new AccreditFullPointPersonRequestSaveData { Ids = other.ToString(), B022001 = 9 }, Op, "", ""));
            int otherId;
            using (var db = new NHDbContext())
            {
                otherId = db.B022.Single(b => b.C002ID == other).ID;
            }
            // id is at 2 and otherId at 0, and asking for both gives 03060004. Neither changes,
            // since the next delete still takes id from 2 back to 0.
            Assert.Equal("03060004", Msg(service.DeleteAccreditFullPointPerson(id + "," + otherId, Op, "", "")));
            Assert.Equal("00000003", Ok(service.DeleteAccreditFullPointPerson(id.ToString(), Op, "", "")));
            ps = Table<AccreditFullPointPersonRequestTableData>(out w, out _, out _, q);
            Assert.Equal(0, (int)Data(service.GetAccreditFullPointPersonTable(w, ps, 1, 10)).Single()["B022005"]);
        }

        // J31 AccreditPersonRestrictionService
        [Fact]
        public void RestrictionsPairPersonsWithPointsAndBlockFullPointGrants()
        {
            var service = new AccreditPersonRestrictionService();
            var full = new AccreditFullPointPersonService();
            int person = AddPerson(AddDepart(U()), null, "辛");
            string no = No(person), c1 = U(), c2 = U();
            // Two type-11 points, the second without devices.
            int point = AddPoint(c1, 11, 0, 1, "", AddDevice(U())), second = AddPoint(c2, 11, 0, 1, "");
            var ps = Table<AccreditPersonRestrictionPersonRequestTableData>(out string pw, out _, out _, "C002001", "=," + no);
            var prow = Data(service.GetAccreditPersonRestrictionPersonTable(pw, ps, 1, 10)).Single();
            // The restriction dates show the same defaults as full-point rows, but as formatted
            // text.
            Assert.Equal("2020-01-01 00:00:00", (string)prow["B023009"]);
            Assert.Equal("2040-01-01 00:00:00", (string)prow["B023010"]);
            ps = Table<AccreditPersonRestrictionPointRequestTableData>(out string tw, out _, out _, "B016003", "=,11");
            // A page size of 1000 keeps this point on the page among the type-11 points that other
            // tests leave in the shared database.
            Assert.Contains(Data(service.GetAccreditPersonRestrictionPointTable(tw, ps, 1, 1000)), r => (int)r["ID"] == point && (int)r["DeviceCount"] == 0);

            // A full-point grant of the same type is made first, so the restriction's effect on it
            // can be seen.
            Ok(full.SaveAccreditFullPointPerson(new AccreditFullPointPersonRequestSaveData { Ids = person.ToString(), B022001 = 11 }, Op, "", ""));
            var save = new AccreditPersonRestrictionRequestSaveData { ids = person.ToString(), ids1 = point + "," + second, B023001 = 11, B023005 = 1 };
            // One save makes a row for each person-point pair, and saving the same pairs again
            // gives 03070003.
            Assert.Equal("00000003", Ok(service.SaveAccreditPersonRestriction(save, Op, "", "")));
            Assert.Equal("03070003", Msg(service.SaveAccreditPersonRestriction(save, Op, "", "")));
            int fullId;
            using (var db = new NHDbContext())
            {
                var b022 = db.B022.Single(b => b.C002ID == person);
                // Saving the restriction puts the person's full-point row at 2.
                Assert.Equal(2, b022.B022005);
                fullId = b022.ID;
            }
            // While the restriction holds, the person's full-point grant can be neither saved
            // again nor deleted: both give 03060003.
            Assert.Equal("03060003", Msg(full.SaveAccreditFullPointPerson(new AccreditFullPointPersonRequestSaveData { Ids = person.ToString(), B022001 = 11 }, Op, "", "")));
            Assert.Equal("03060003", Msg(full.DeleteAccreditFullPointPerson(fullId.ToString(), Op, "", "")));

            // Sorting by B016001 keeps rows[0] and rows[1] in the same order in every later read
            // of this list.
            string[] q = { "C002001", "=," + no, "sortField", "B016001", "sortType", "ASC" };
            ps = Table<AccreditPersonRestrictionRequestTableData>(out string w, out _, out _, q);
            var rows = Data(service.GetAccreditPersonRestrictionTable(w, ps, 1, 10));
            // One row for each of the two points.
            Assert.Equal(2, rows.Count);
            var row = rows[0];
            Assert.Equal(1, (int)row["B023005"]);
            Assert.Equal(new DateTime(2020, 1, 1), (DateTime)row["B023002"]);
            Assert.Equal(new DateTime(2040, 1, 1), (DateTime)row["B023003"]);
            int id = (int)row["ID"];

            // Changes B023005 and the end date. The by-ID read joins in the person's name.
            ps = Edit<AccreditPersonRestrictionRequestModifyData>("M", out string col, out string where, "id", id.ToString(), "B023005", "2", "B023003", "2035-06-07");
            Assert.Equal("00000003", Ok(service.ModifyAccreditPersonRestriction(col, where, ps, Op, "", "")));
            var byId = Json(service.GetAccreditPersonRestrictionByID(id))["data"];
            Assert.Equal(2, (int)byId["B023005"]);
            Assert.Equal(new DateTime(2035, 6, 7), (DateTime)byId["B023003"]);
            Assert.Equal("辛", (string)byId["C002002"]);
            ps = Edit<AccreditPersonRestrictionRequestModifyData>("M", out col, out where, "id", "-1", "B023005", "2");
            // An unknown row ID gives 00000010.
            Assert.Equal("00000010", Msg(service.ModifyAccreditPersonRestriction(col, where, ps, Op, "", "")));

            ps = Export<AccreditPersonRestrictionRequestExportData>(out string xw, "fieldKeys", "b.C002001,e.B016002", "fieldNames", "编号,点位", "C002001", "=," + no);
            var sheet = Xlsx(f => service.ExportAccreditPersonRestrictionTable(xw, ps, f, Op, "", "", "http://web"));
            Assert.Equal(new[] { "编号", "点位" }, sheet[0]);
            // Export rows come in no fixed order, so both sides are sorted by point name, which is
            // pt followed by the point's code.
            Assert.Equal(new[] { c1, c2 }.OrderBy(c => c).Select(c => new[] { no, "pt" + c }), sheet.Skip(1).OrderBy(r => r[1]));

            Assert.Equal("00000007", Msg(service.DeleteAccreditPersonRestriction("", Op, "", "")));
            Assert.Equal("00000003", Ok(service.DeleteAccreditPersonRestriction(id.ToString(), Op, "", "")));
            ps = Table<AccreditPersonRestrictionRequestTableData>(out w, out _, out _, q);
            // As with the full-point delete, this sets B023006 to 2 rather than removing the row.
            Assert.Equal(2, (int)Data(service.GetAccreditPersonRestrictionTable(w, ps, 1, 10))[0]["B023006"]);
            // rows[0] at 2 and rows[1] at 0, asked for together, give 03060004.
            Assert.Equal("03060004", Msg(service.DeleteAccreditPersonRestriction(id + "," + rows[1]["ID"], Op, "", "")));
            Ok(service.DeleteAccreditPersonRestriction((string)rows[1]["ID"], Op, "", ""));
            // With both restrictions now at 2, the full-point delete that was refused with
            // 03060003 goes through.
            Assert.Equal("00000003", Ok(full.DeleteAccreditFullPointPerson(fullId.ToString(), Op, "", "")));
            // A second delete brings rows[0] back to 0.
            Assert.Equal("00000003", Ok(service.DeleteAccreditPersonRestriction(id.ToString(), Op, "", "")));
            ps = Table<AccreditPersonRestrictionRequestTableData>(out w, out _, out _, q);
            Assert.Equal(0, (int)Data(service.GetAccreditPersonRestrictionTable(w, ps, 1, 10))[0]["B023006"]);
            using (var db = new NHDbContext())
            {
                // The full-point row still exists after its delete and reads 2.
                Assert.Equal(2, db.B022.Single(b => b.ID == fullId).B022005);
            }
        }

        // J32 AccreditPersonService
        [Fact]
        public void PersonIsBoundToPointsListedExportedAndCommanded()
        {
            var service = new AccreditPersonService();
            string dc = U();
            // The extra pair sets C003011, which the person table returns.
            int person = AddPerson(AddDepart(dc), null, "壬", "C003011", "工程师");
            string no = No(person);
            int device = AddDevice(U());
            int point = AddPoint(U(), 12, 0, 1, "", device);
            string pointName;
            using (var db = new NHDbContext())
            {
                pointName = db.B016.Single(b => b.ID == point).B016002;
            }
            var ps = Table<AccreditPersonRequestTableData>(out string w, out _, out _, "C002001", "=," + no);
            var row = Data(service.GetAccreditPersonTable(w, ps, 1, 10)).Single();
            Assert.Equal("工程师", (string)row["C003011"]);
            // The row also carries the department code.
            Assert.Equal(dc, (string)row["C001001"]);

            // Keys use the aliases a. and c., and the filter on the number leaves one data row.
            ps = Export<AccreditPersonRequestExportData>(out string xw, "fieldKeys", "a.C002001,c.C001001", "fieldNames", "编号,部门", "C002001", "=," + no);
            var rows = Xlsx(f => service.ExportAccreditPersonTable(xw, ps, f, Op, "", "", "http://web"));
            Assert.Equal(new[] { new[] { "编号", "部门" }, new[] { no, dc } }, rows);
            ps = Export<AccreditPersonRequestExportData>(out xw, "fieldKeys", "a.C002001", "fieldNames", "编 号");
            // One key with one name still gives 00000005 when the name contains a space.
            Assert.Equal("00000005", Msg(service.ExportAccreditPersonTable(xw, ps, "x.xlsx", Op, "", "", "")));

            // The offer list is filtered by point name, as seen by Op.
            string[] free = { "B016002", "=," + pointName, "Operator", Op };
            ps = Table<AccreditPersonDevicePointRequestTableData>(out string fw, out _, out _, free);
            Assert.Equal(point, (int)Data(service.GetAccreditPersonDevicePointTable(person.ToString(), fw, ps, 1, 10)).Single()["ID"]);
            Assert.Equal("00000003", Ok(service.SaveAccreditPersonDevicePoint(person.ToString(), point.ToString(), Op, "", "")));
            // Repeating the binding gives 03040003, and the point then leaves the offer list.
            Assert.Equal("03040003", Msg(service.SaveAccreditPersonDevicePoint(person.ToString(), point.ToString(), Op, "", "")));
            ps = Table<AccreditPersonDevicePointRequestTableData>(out fw, out _, out _, free);
            Assert.Empty(Data(service.GetAccreditPersonDevicePointTable(person.ToString(), fw, ps, 1, 10)));

            // The bound list is filtered by person and by point name.
            string[] bound = { "C002ID", "=," + person, "B016002", "=," + pointName };
            ps = Table<AccreditPersonRelatedDevicePointRequestTableData>(out string bw, out _, out _, bound);
            row = Data(service.GetAccreditPersonRelatedDevicePointTable(bw, ps, 1, 10)).Single();
            Assert.Equal(point, (int)row["ID"]);
            Assert.Equal(1, (int)row["DeviceCount"]);
            // DeviceCount is 1 for the one device, and B016007 reads 1 as in the department test.
            Assert.Equal(1, (int)row["B016007"]);

            // Binding wrote the person's ADDUSER command; sending the commands writes it again.
            string addUser = "DATA UPDATE USERINFO PIN=" + person + "\tName=壬\tPri=14\tCard=[0000000000]";
            Func<string[]> commands = () =>
            {
                using (var db = new NHDbContext())
                {
                    // Text (B008008) of every ADDUSER command queued in B008 for this device and
                    // person.
                    return db.B008.Where(c => c.B002ID == device && c.C002ID == person && c.B008003 == "ADDUSER").Select(c => c.B008008).ToArray();
                }
            };
            Assert.Equal(new[] { addUser }, commands());
            // Sending again adds a second identical command rather than replacing the first.
            Assert.Equal("00000003", Ok(service.SetAccreditPersonDevicePoint(person.ToString(), Op, "", "")));
            Assert.Equal(new[] { addUser, addUser }, commands());

            Assert.Equal("00000003", Ok(service.DeleteAccreditPersonRelatedDevicePoint(person, point, Op, "", "")));
            // A second unbind gives 03040002.
            Assert.Equal("03040002", Msg(service.DeleteAccreditPersonRelatedDevicePoint(person, point, Op, "", "")));
            ps = Table<AccreditPersonRelatedDevicePointRequestTableData>(out bw, out _, out _, bound);
            Assert.Empty(Data(service.GetAccreditPersonRelatedDevicePointTable(bw, ps, 1, 10)));
            using (var db = new NHDbContext())
            {
                // Unbinding removes the person's B024 row.
                Assert.False(db.B024.Any(b => b.B016ID == point && b.C002ID == person));
                db.Database.ExecuteSqlCommand("UPDATE B016 SET B016016=0 WHERE ID=@p0", point);
            }
            // Nothing is bound any more, yet with B016016 at 0 the answer is 03030008 rather than
            // 03040002, so that check comes first.
            Assert.Equal("03030008", Msg(service.DeleteAccreditPersonRelatedDevicePoint(person, point, Op, "", "")));
            using (var db = new NHDbContext())
            {
                // Set back to 1 for the other tests that use the shared database.
                db.Database.ExecuteSqlCommand("UPDATE B016 SET B016016=1 WHERE ID=@p0", point);
            }
        }
    }
}
