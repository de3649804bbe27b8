/*
 * Drives the device-side services against the database: device and device-point cycles, transit
 * times, gating rows, home-page counts, card records and photos, and the commands
 * DeviceTriggerService writes. Most tests build fixtures with the TestData helpers and fresh U()
 * values, call a service, then open short-lived NHDbContext instances to check the rows and B008
 * texts the call wrote. The local Ok and Err read status and message from each JSON answer. Many
 * steps depend on earlier ones in the same test, for example a device-point binding that must be
 * removed before the point can be deleted.
 */
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Model.System;
using SELVOLIN.MSS.Service.Device;
using SELVOLIN.MSS.Service.System;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Xunit;
using static SELVOLIN.MSS.Tests.TestData;

namespace SELVOLIN.MSS.Tests
{
    /// <summary>
    /// Devices, device points, card records and photos, home page, gating, transit times and the
    /// device commands they generate (J25, J27, J33-J38).
    /// </summary>
    public class DeviceAreaTests
    {
        /// <summary>
        /// Operator name, IP and interface path passed to the service calls that take them; Op must
        /// match the admin account that AdminId looks up.
        /// </summary>
        private const string Op = "admin", Ip = "127.0.0.1", InterfacePath = "/api/test";
        private readonly DeviceInfoService devices = new DeviceInfoService();
        private readonly DevicePointService points = new DevicePointService();

        /// <summary>
        /// Passes when status is 0 and, unless message is null, the message equals the given code,
        /// 00000003 by default; the whole answer is the assertion text, so a failure shows it.
        /// </summary>
        private static void Ok(string answer, string message = "00000003")
        {
            var j = Json(answer);
            Assert.True((int)j["status"] == 0 && (message == null || (string)j["message"] == message), answer);
        }

        /// <summary>
        /// Requires status 1 and a message that begins with code; StartsWith lets the message carry
        /// more text after the code.
        /// </summary>
        private static void Err(string answer, string code)
        {
            var j = Json(answer);
            Assert.Equal(1, (int)j["status"]);
            Assert.StartsWith(code, (string)j["message"]);
        }

        /// <summary>Adds a transit time (time zone) through TransitTimesService; answers its ID.</summary>
        private static int AddTimes(string name, int protocol, string content = "")
        {
            // Only name, protocol and content vary. B001003 and B001004 are sent empty, and the
            // by-ID check in the transit-times test shows the service fills them with fixed
            // default dates.
            var p = Edit<TransitTimesDataRequestAddData>("A", out string c, out _, "B001002", name, "B001003", "", "B001004", "", "B001005", protocol.ToString(), "B001006", "0", "B001007", content, "B001008", "0", "B001009", "r");
            Ok(new TransitTimesService().AddTransitTimes(c, p, Op, Ip, InterfacePath));
            // The ID is looked up by B001002, so names must be unique; Single throws otherwise.
            using (var db = new NHDbContext()) return db.B001.Single(x => x.B001002 == name).ID;
        }

        private static int AdminId()
        {
            using (var db = new NHDbContext()) return db.A004.Single(x => x.A004001 == Op).ID;
        }

        [Fact]
        public void DeviceAddListByIdModifyExportDelete()
        {
            AdminToken();
            string sn = U();
            int id = AddDevice(sn, attendance: 0);
            // A second add with the same B002004 value answers 03010003.
            Err(devices.AddDeviceInfo("", Edit<DeviceInfoRequestAddData_B002>("A", out _, out _, "B002004", sn, "B002006", "0", "IsForAttendance", "1"), "", new SqlParameter[0], Op, Ip, InterfacePath), "03010003");

            var p = Table<DeviceInfoRequestTableData>(out string where, out _, out _, "B002004", "=," + sn, "pageIndex", "1", "pageSize", "10", "sortField", "ID", "sortType", "ASC");
            var list = Json(devices.GetDeviceInfoTable(where, p, 1, 10));
            Assert.Equal(1, (int)list["totalRecords"]);
            var row = list["data"][0];
            Assert.Equal(2, (int)row["B002006"]);
            Assert.Equal(1, (int)row["IsAuthorize"]);
            Assert.Equal(1, (int)row["B002021"]);
            // B002001 is "1" plus the ID's last four digits, zero-padded: ID 123 gives "10123" and
            // ID 45678 gives "15678".
            Assert.Equal("1" + (id % 10000).ToString("D4"), (string)row["B002001"]);

            var byId = Json(devices.GetDeviceInfoByID(id))["data"];
            Assert.Equal(0, (int)byId["IsForAttendance"]);
            Assert.Equal(1, (int)byId["B003001"]);
            // Adding the device also wrote two B004 rows; the gating test finds such rows numbered
            // 1 and 2 on a new device.
            using (var db = new NHDbContext()) Assert.Equal(2, db.B004.Count(x => x.B002ID == id));

            // The modify call takes two update sets: one for B002 with its own where text and one
            // for B003. The B003 set carries B002ID "0" and no where text, yet B003011 reads back
            // as 4 for this device.
            var m2 = Edit<DeviceInfoRequestModifyData_B002>("M", out string u2, out string w2, "id", id.ToString(), "B002002", "renamed", "B002006", "1", "IsForAttendance", "1");
            var m3 = Edit<DeviceInfoRequestModifyData_B003>("M", out string u3, out _, "B002ID", "0", "B003011", "4");
            Ok(devices.ModifyDeviceInfo(u2, m2, w2, u3, m3, Op, Ip, InterfacePath));
            byId = Json(devices.GetDeviceInfoByID(id))["data"];
            Assert.Equal("renamed", (string)byId["B002002"]);
            Assert.Equal(1, (int)byId["IsForAttendance"]);
            Assert.Equal(4, (int)byId["B003011"]);

            // fieldKeys and fieldNames are parallel comma lists: a.B002004 pairs with the first
            // name, B002002 with the second. The header row takes the names and each data row the
            // values.
            var ep = Export<DeviceInfoRequestExportData>(out string ew, "fieldKeys", "a.B002004,B002002", "fieldNames", "序列号,名称", "B002004", "=," + sn);
            var rows = Xlsx(f => devices.ExportDeviceInfoTable(ew, ep, f, Op, Ip, InterfacePath, "http://web"));
            Assert.Equal(new[] { "序列号", "名称" }, rows[0]);
            Assert.Equal(new[] { sn, "renamed" }, rows[1]);
            // One key against two names answers 00000005; no keys or names at all answers
            // 00000004.
            Err(devices.ExportDeviceInfoTable(ew, Export<DeviceInfoRequestExportData>(out _, "fieldKeys", "B002004", "fieldNames", "a,b"), "x", Op, Ip, InterfacePath, ""), "00000005");
            Err(devices.ExportDeviceInfoTable(ew, Export<DeviceInfoRequestExportData>(out _), "x", Op, Ip, InterfacePath, ""), "00000004");

            // A non-numeric ID list answers 00000007, and deleting an ID that is already gone
            // answers 00000013.
            Err(devices.DeleteDeviceInfo("x", Op, Ip, InterfacePath), "00000007");
            Ok(devices.DeleteDeviceInfo(id.ToString(), Op, Ip, InterfacePath));
            // After the delete the by-ID lookup gives JSON null data, and both the B002 row and
            // its B003 rows are gone.
            Assert.Equal(JTokenType.Null, Json(devices.GetDeviceInfoByID(id))["data"].Type);
            using (var db = new NHDbContext()) Assert.False(db.B003.Any(x => x.B002ID == id) || db.B002.Any(x => x.ID == id));
            Err(devices.DeleteDeviceInfo(id.ToString(), Op, Ip, InterfacePath), "00000013");
        }

        [Fact]
        public void DeviceAdminsCommandsAuthInfoAdvancedAndVideoSources()
        {
            AdminToken();
            string sn = U();
            int id = AddDevice(sn);
            int person = AddPerson(AddDepart(U()));

            // An empty person list answers 03010005, device -1 answers 03010006, and adding the
            // same admin twice answers 03010007.
            Err(devices.AddDeviceInfoAuthPersonAdmin(id, "", Op, Ip, InterfacePath), "03010005");
            Err(devices.AddDeviceInfoAuthPersonAdmin(-1, person.ToString(), Op, Ip, InterfacePath), "03010006");
            Ok(devices.AddDeviceInfoAuthPersonAdmin(id, person.ToString(), Op, Ip, InterfacePath));
            Err(devices.AddDeviceInfoAuthPersonAdmin(id, person.ToString(), Op, Ip, InterfacePath), "03010007");
            // The stored B005 row carries the device's sn value in B005001.
            using (var db = new NHDbContext()) Assert.Equal(sn, db.B005.Single(x => x.B002ID == id).B005001);
            Ok(devices.DeleteDeviceInfoAuthPersonAdmin(id, person.ToString(), Op, Ip, InterfacePath));
            Err(devices.DeleteDeviceInfoAuthPersonAdmin(id, person.ToString(), Op, Ip, InterfacePath), "03010009");

            Err(devices.SetDeviceInfoReboot(-1, Op, Ip, InterfacePath), "03010006");
            // Two reboots queue two B008 rows for the device; the first is then marked success, so
            // the lists below see one row with that state and one without.
            Ok(devices.SetDeviceInfoReboot(id, Op, Ip, InterfacePath));
            Ok(devices.SetDeviceInfoReboot(id, Op, Ip, InterfacePath));
            using (var db = new NHDbContext())
            {
                var first = db.B008.Where(x => x.B002ID == id).OrderBy(x => x.ID).First();
                first.B008013 = "success";
                db.SaveChanges();
            }
            // Lists this device's commands one row per page, so two rows give totalPage 2; state
            // is the B008013 filter, and "" adds none.
            Func<string, JObject> commands = state =>
            {
                var p = Table<DeviceInfoCommandRequestTableData>(out string w, out _, out _, "B002ID", "=," + id, "B008013", state, "pageIndex", "1", "pageSize", "1");
                return Json(devices.GetDeviceInfoCommandTable(w, p, 1, 1));
            };
            var all = commands("");
            Assert.Equal(2, (int)all["totalRecords"]);
            Assert.Equal(2, (int)all["totalPage"]);
            // The first page carries the command text reboot in B008008 and the device's sn value
            // in B008001.
            Assert.Equal("reboot", (string)all["data"][0]["B008008"]);
            Assert.Equal(sn, (string)all["data"][0]["B008001"]);
            // 0 asks for all commands, the successful one and the pending one.
            Assert.Equal(2, (int)commands("=,0")["totalRecords"]);

            // A search delete with only the base where text and no parameters answers 03010012.
            Err(devices.DeleteDeviceInfoCommandSearch(" where 1=1 ", new SqlParameter[0], Op, Ip, InterfacePath), "03010012");
            var sp = Table<DeviceInfoCommandSearchRequestTableData>(out string sw, out _, out _, "B002ID", "=," + id, "B008003", "=,2");
            // A list holding only a comma answers 03010010, and a command ID that was already
            // deleted answers 03010011.
            Err(devices.DeleteDeviceInfoCommand(",", Op, Ip, InterfacePath), "03010010");
            int cmd;
            using (var db = new NHDbContext()) cmd = db.B008.Where(x => x.B002ID == id).Min(x => x.ID);
            Ok(devices.DeleteDeviceInfoCommand(cmd.ToString(), Op, Ip, InterfacePath));
            Err(devices.DeleteDeviceInfoCommand(cmd.ToString(), Op, Ip, InterfacePath), "03010011");
            // The search delete by device and B008003 "=,2" removes the remaining command, after
            // which the device has no B008 rows.
            Ok(devices.DeleteDeviceInfoCommandSearch(sw, sp, Op, Ip, InterfacePath));
            using (var db = new NHDbContext()) Assert.False(db.B008.Any(x => x.B002ID == id));

            Err(devices.SetDeviceInfoAuthInfo(-1, "k", Op, Ip, InterfacePath), "03010006");
            Ok(devices.SetDeviceInfoAuthInfo(id, "key" + sn, Op, Ip, InterfacePath));
            Assert.Equal("key" + sn, (string)Json(devices.GetDeviceInfoAuthInfoByID(id))["data"]["B002005"]);

            var adv = new RDeviceInfoAdvancedRequestData { B002ID = id, B026001 = 3, B026002 = "a", B026003 = "b", B026004 = 4, B026005 = "c" };
            // An empty advanced request answers 00000010. Saving twice for the same device updates
            // the first save, as the changed B026002 reads back while B026004 keeps 4.
            Err(devices.SetRDeviceInfoAdvanced(new RDeviceInfoAdvancedRequestData(), Op, Ip, InterfacePath), "00000010");
            Ok(devices.SetRDeviceInfoAdvanced(adv, Op, Ip, InterfacePath));
            adv.B026002 = "changed";
            Ok(devices.SetRDeviceInfoAdvanced(adv, Op, Ip, InterfacePath));
            var advanced = Json(devices.GetDeviceInfoAdvancedByID(id))["data"];
            Assert.Equal("changed", (string)advanced["B026002"]);
            Assert.Equal(4, (int)advanced["B026004"]);

            var video = new DeviceInfoVideoSourceInfo { B002ID = id, B027001 = 1, B027002 = 1, B027003 = "rtsp://x", B027013 = 7 };
            // A source with device -1 answers 03010006. Saving with ID 0 adds one row; copying
            // that row's ID into the model makes the next save update it, as Single and [0] still
            // find one row.
            Err(devices.SaveDeviceInfoVideoSourceInfo(new List<DeviceInfoVideoSourceInfo> { new DeviceInfoVideoSourceInfo { B002ID = -1 } }, Op, Ip, InterfacePath), "03010006");
            Ok(devices.SaveDeviceInfoVideoSourceInfo(new List<DeviceInfoVideoSourceInfo> { video }, Op, Ip, InterfacePath));
            var sources = Json(devices.GetDeviceInfoVideoSourceInfo(id.ToString()))["data"];
            Assert.Equal("rtsp://x", (string)sources.Single()["B027003"]);
            video.ID = (int)sources[0]["ID"];
            video.B027003 = "rtsp://y";
            Ok(devices.SaveDeviceInfoVideoSourceInfo(new List<DeviceInfoVideoSourceInfo> { video }, Op, Ip, InterfacePath));
            Assert.Equal("rtsp://y", (string)Json(devices.GetDeviceInfoVideoSourceInfo(id.ToString()))["data"][0]["B027003"]);
            // A B027002 of 0 is stored and reads back as 0.
            video.B027002 = 0;
            Ok(devices.SaveDeviceInfoVideoSourceInfo(new List<DeviceInfoVideoSourceInfo> { video }, Op, Ip, InterfacePath));
            Assert.Equal(0, (int)Json(devices.GetDeviceInfoVideoSourceInfo(id.ToString()))["data"][0]["B027002"]);
        }

        [Fact]
        public void DevicePointCycleWithFloorsAdminsBindingAndTriggers()
        {
            AdminToken();
            string u = U();
            // The building has parent 0 and the floor sits under it; the point's by-ID answer
            // names both, in B016011 and B016012.
            int building = AddFloor("bld" + u, 0);
            int floor = AddFloor("fl" + u, building);
            int admin = AdminId();
            // The name cy+u given to person shows up in the ADDUSER text checked after the
            // binding.
            int person = AddPerson(AddDepart(U()), null, "cy" + u), second = AddPerson(AddDepart(U()));
            int point = AddPoint(u, 1, floor, 1, admin.ToString());
            // An add with an empty B016005 answers 00000009.
            Err(points.AddDevicePoint("", Edit<DevicePointRequestAddData>("A", out _, out _, "B016005", ""), Op, Ip, InterfacePath), "00000009");

            var byId = Json(points.GetDevicePointByID(point))["data"];
            Assert.Equal("bld" + u, (string)byId["B016011"]);
            Assert.Equal("fl" + u, (string)byId["B016012"]);
            Assert.Equal(admin.ToString(), (string)byId["B018001"]);
            // Point codes follow the same pattern as device codes: "1" plus the ID's last four
            // digits, so ID 20007 gives "10007".
            using (var db = new NHDbContext()) Assert.Equal("1" + (point % 10000).ToString("D4"), db.B016.Find(point).B016001);

            // The list filters B016011 by the building's ID and finds only this point.
            var lp = Table<DevicePointRequestTableData>(out string lw, out _, out _, "B016011", "in," + building, "Operator", Op, "sortField", "B016002");
            var list = Json(points.GetDevicePointTable(lw, lp, 1, 10));
            Assert.Equal(1, (int)list["totalRecords"]);
            Assert.Equal("pt" + u, (string)list["data"][0]["B016002"]);
            Assert.Equal(0, (int)list["data"][0]["B016007"]);

            string code;
            using (var db = new NHDbContext()) code = db.B016.Find(point).B016001;
            // The modify moves the point to the building and sends B016011 to B016014 and B018001
            // empty; afterwards B018001 reads back empty. B016001 keeps the current code.
            var mp = Edit<DevicePointRequestModifyData>("M", out string mc, out string mw, "id", point.ToString(), "B016001", code, "B016002", "moved" + u, "B016005", building.ToString(), "B016011", "", "B016012", "", "B016013", "", "B016014", "", "B016016", "0", "B018001", "");
            Ok(points.ModifyDevicePoint(mc, mw, mp, Op, Ip, InterfacePath));
            byId = Json(points.GetDevicePointByID(point))["data"];
            Assert.Equal("moved" + u, (string)byId["B016002"]);
            Assert.Equal("", (string)byId["B018001"]);
            // After the modify, person has one B024 row and one B019 row with B019002 1 at this
            // point.
            using (var db = new NHDbContext())
            {
                Assert.Equal(1, db.B024.Count(x => x.B016ID == point && x.C002ID == person));
                Assert.Equal(1, db.B019.Count(x => x.B016ID == point && x.C002ID == person && x.B019002 == 1));
            }
            int other = AddPoint(U(), 1, floor, 1, "");
            // Giving another point the code this point already holds answers 03020003.
            var dup = Edit<DevicePointRequestModifyData>("M", out string dc, out string dw, "id", other.ToString(), "B016001", code, "B016005", "", "B016016", "1", "B018001", "");
            Err(points.ModifyDevicePoint(dc, dw, dup, Op, Ip, InterfacePath), "03020003");

            // The binding below copies a protocol-2 B001 row into B017003, so such a row must
            // exist before the binding.
            int times = AddTimes("tz" + u, 2);
            string sn = U(), free = U();
            int device = AddDevice(sn, protocol: 2);
            int unbound = AddDevice(free, protocol: 3);
            // An empty device list answers 03020008, point -1 answers 03020009, and a list mixing
            // a protocol-2 and a protocol-3 device answers 03020014.
            Err(points.SaveDevicePointDeviceInfo(point, "", Op, Ip, InterfacePath), "03020008");
            Err(points.SaveDevicePointDeviceInfo(-1, device.ToString(), Op, Ip, InterfacePath), "03020009");
            Err(points.SaveDevicePointDeviceInfo(point, device + "," + unbound, Op, Ip, InterfacePath), "03020014");
            Ok(points.SaveDevicePointDeviceInfo(point, device.ToString(), Op, Ip, InterfacePath));
            string firmware, key;
            int staff;
            using (var db = new NHDbContext())
            {
                // firmware comes from the lowest-ID protocol-2 B001 row, which can belong to
                // another test or run rather than the times row added here.
                firmware = db.B001.Where(x => x.B001005 == 2).OrderBy(x => x.ID).First().B001001;
                var bind = db.B017.Single(x => x.B016ID == point);
                Assert.Equal(device, bind.B002ID);
                Assert.Equal(firmware, bind.B017003.ToString());
                key = bind.B017005;
                Assert.Equal(1, db.B006.Count(x => x.B002ID == device && x.C002ID == person));
                // Binding queues one ADDUSER command per B024 row at the point, so staff is also
                // the PendingTask count the bind table shows below.
                staff = db.B024.Count(x => x.B016ID == point);
                Assert.Equal(staff, db.B008.Count(x => x.B002ID == device && x.B008003 == "ADDUSER"));
                var cmd = db.B008.Single(x => x.B002ID == device && x.C002ID == person && x.B008003 == "ADDUSER");
                // The text is tab-separated, with PIN as the person ID, Name from the person,
                // Pri=14, and a card of ten zeros for this person, who has no C005 row.
                Assert.Equal("DATA UPDATE USERINFO PIN=" + person + "\tName=cy" + u + "\tPri=14\tCard=[0000000000]", cmd.B008008);
            }
            // The device's key is already in B017, so binding the same device to a second point is refused.
            Err(points.SaveDevicePointDeviceInfo(other, device.ToString(), Op, Ip, InterfacePath), "03020017");
            // The refused second binding leaves the device with its single B017 row and unchanged
            // key.
            using (var db = new NHDbContext()) Assert.Equal(new[] { key }, db.B017.Where(x => x.B002ID == device).Select(x => x.B017005).ToArray());

            // Finds the person by code among the device's authorised persons; the assertion inside
            // requires exactly one match.
            Func<JToken> authPerson = () =>
            {
                string personCode;
                using (var db = new NHDbContext()) personCode = db.C002.Find(person).C002001;
                var ap = Table<DeviceInfoAuthPersonRequestTableData>(out string aw, out _, out _, "B002ID", "=," + device, "C002001", "=," + personCode);
                var answer = Json(devices.GetDeviceInfoAuthPersonTable(aw, ap, 1, 10));
                Assert.Equal(1, (int)answer["totalRecords"]);
                return answer["data"][0];
            };
            Assert.Equal(person, (int)authPerson()["ID"]);
            Assert.Equal(sn, (string)authPerson()["B002004"]);
            // IsAdmin reads 1 before AddDeviceInfoAuthPersonAdmin and 0 after it.
            Assert.Equal(1, (int)authPerson()["IsAdmin"]);
            Ok(devices.AddDeviceInfoAuthPersonAdmin(device, person.ToString(), Op, Ip, InterfacePath));
            Assert.Equal(0, (int)authPerson()["IsAdmin"]);

            // The unbound-device table lists the protocol-3 device under IsAuthorize "=,1" and
            // does not list the device now bound to the point.
            var fp = Table<DevicePointDeviceInfoRequestTableData>(out string fw, out _, out _, "B002004", "=," + free, "IsAuthorize", "=,1");
            var unboundList = Json(points.GetDevicePointDeviceInfoTable(fw, fp, 1, 10));
            Assert.Equal(1, (int)unboundList["totalRecords"]);
            Assert.Equal(unbound, (int)unboundList["data"][0]["ID"]);
            fp = Table<DevicePointDeviceInfoRequestTableData>(out fw, out _, out _, "B002004", "=," + sn);
            Assert.Equal(0, (int)Json(points.GetDevicePointDeviceInfoTable(fw, fp, 1, 10))["totalRecords"]);

            var bound = Json(points.GetDevicePointDeviceInfoBindTable(point, new SqlParameter[0], 1, 10))["data"].Single();
            Assert.Equal(sn, (string)bound["B002004"]);
            Assert.Equal(firmware, (string)bound["B001001"]);
            Assert.Equal(staff, (int)bound["PendingTask"]);

            // Sending the authorisations again queues a second ADDUSER for person.
            Ok(points.SetDevicePointAuthPerson(device, Op, Ip, InterfacePath));
            using (var db = new NHDbContext()) Assert.Equal(2, db.B008.Count(x => x.B002ID == device && x.C002ID == person && x.B008003 == "ADDUSER"));
            Assert.Contains(Json(points.GetDevicePointDeviceInfoTimesByID(device))["data"], t => (int)t["ID"] == times);
            // Device -1 gives JSON null data.
            Assert.Equal(JTokenType.Null, Json(points.GetDevicePointDeviceInfoTimesByID(-1))["data"].Type);
            // Setting B002024 to 77 on the device writes 77 into B006003 of its B006 rows; device
            // -1 answers 03020012.
            var tp = Edit<DevicePointDeviceInfoTimesRequestModifyData>("M", out string tc, out _, "id", device.ToString(), "B002024", "77");
            Ok(points.ModifyDevicePointDeviceInfoTimes(tc, "", tp, Op, Ip, InterfacePath));
            using (var db = new NHDbContext()) Assert.Equal(77, db.B006.First(x => x.B002ID == device).B006003);
            tp = Edit<DevicePointDeviceInfoTimesRequestModifyData>("M", out tc, out _, "id", "-1", "B002024", "77");
            Err(points.ModifyDevicePointDeviceInfoTimes(tc, "", tp, Op, Ip, InterfacePath), "03020012");

            var ep = Export<DevicePointRequestExportData>(out string ew, "fieldKeys", "B016001,B016002", "fieldNames", "编号,名称", "B016002", "=,moved" + u);
            var rows = Xlsx(f => points.ExportDevicePointTable(ew, ep, f, Op, Ip, InterfacePath, "http://web"));
            Assert.Equal(new[] { "编号", "名称" }, rows[0]);
            Assert.Equal(new[] { code, "moved" + u }, rows[1]);

            // While bound, deleting the device answers 03010004 and deleting the point 03020004.
            Err(devices.DeleteDeviceInfo(device.ToString(), Op, Ip, InterfacePath), "03010004");
            Err(points.DeleteDevicePoint(point.ToString(), Op, Ip, InterfacePath), "03020004");
            Ok(points.DeleteDevicePointDeviceInfoBind(point, device, Op, Ip, InterfacePath));
            using (var db = new NHDbContext())
            {
                Assert.False(db.B017.Any(x => x.B016ID == point));
                // Unbinding removes the point's B017 row and resets the device's B002024 to 0.
                Assert.Equal(0, db.B002.Find(device).B002024);
            }
            // The point still refuses deletion with 03020005 until a modify sends B016005 empty
            // and B016016 1; then it deletes.
            Err(points.DeleteDevicePoint(point.ToString(), Op, Ip, InterfacePath), "03020005");
            mp = Edit<DevicePointRequestModifyData>("M", out mc, out mw, "id", point.ToString(), "B016001", code, "B016005", "", "B016016", "1", "B018001", "");
            Ok(points.ModifyDevicePoint(mc, mw, mp, Op, Ip, InterfacePath));
            Err(points.DeleteDevicePoint("", Op, Ip, InterfacePath), "00000007");
            Ok(points.DeleteDevicePoint(point.ToString(), Op, Ip, InterfacePath));
            Err(points.DeleteDevicePoint(point.ToString(), Op, Ip, InterfacePath), "00000013");
        }

        [Fact]
        public void TransitTimesCycleSendsTimeZonesToAccessDevices()
        {
            AdminToken();
            var times = new TransitTimesService();
            string u = U();
            // One protocol-3 and one protocol-5 device receive the new time zone, each in its own
            // command format.
            int zk = AddDevice(U(), protocol: 3), face = AddDevice(U(), protocol: 5);
            // The content is 60 four-digit groups: 0800 and 1800 first, then 58 groups of 0000.
            string content = "0800" + "1800" + string.Concat(Enumerable.Repeat("0000", 58));
            int id = AddTimes("tz" + u, 5, content);
            var dup = Edit<TransitTimesDataRequestAddData>("A", out string dc, out _, "B001002", "tz" + u, "B001003", "", "B001004", "");
            // A second add with the same B001002 answers 03110002.
            Err(times.AddTransitTimes(dc, dup, Op, Ip, InterfacePath), "03110002");

            var byId = Json(times.GetTransitTimesById(id))["data"];
            // B001001 reads back as the row's own ID in text, and the empty dates read back as the
            // defaults checked next.
            Assert.Equal(id.ToString(), (string)byId["B001001"]);
            Assert.Equal(new DateTime(2010, 1, 1), (DateTime)byId["B001003"]);
            Assert.Equal(new DateTime(2099, 12, 31), (DateTime)byId["B001004"]);
            using (var db = new NHDbContext())
            {
                string zone = db.B008.Single(x => x.B002ID == zk && x.B008003 == "ADDTIME").B008008;
                // Thirty slots, three per day name for ten day names, each written as name +
                // "Time" + n + "=" value + tab; only Sun1 is nonzero, and TimezoneId ends the
                // text.
                var slots = new[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Hol1", "Hol2", "Hol3" }.SelectMany(d => new[] { 1, 2, 3 }.Select(n => d + "Time" + n + "=" + (d + n == "Sun1" ? "52430600" : "0") + "\t"));
                Assert.Equal("DATA UPDATE timezone " + string.Concat(slots) + "TimezoneId=" + id, zone);
                // The protocol-5 device gets a B008 row of kind "8" whose text is a JSON array;
                // this zone is found by tName and carries tId and the content unchanged.
                var sent = JArray.Parse(db.B008.Single(x => x.B002ID == face && x.B008003 == "8").B008008);
                var mine = sent.Single(t => (string)t["tName"] == "tz" + u);
                Assert.Equal(id, (int)mine["tId"]);
                Assert.Equal(content, (string)mine["tContent"]);
            }

            var lp = Table<TransitTimesRequestTableData>(out string lw, out _, out _, "B001002", "like," + u, "sortField", "B001002");
            var list = Json(times.GetTransitTimesTable(lw, lp, 1, 10));
            Assert.Equal(1, (int)list["totalRecords"]);
            Assert.Equal(5, (int)list["data"][0]["B001005"]);

            int other = AddTimes("tz2" + u, 5);
            var mp = Edit<TransitTimesDataRequestModifyData>("M", out string mc, out string mw, "id", other.ToString(), "B001002", "tz" + u);
            // Renaming another zone to a name already taken answers 03110002.
            Err(times.ModifyTransitTimes(mc, mw, mp, Op, Ip, InterfacePath), "03110002");
            mp = Edit<TransitTimesDataRequestModifyData>("M", out mc, out mw, "id", id.ToString(), "B001002", "tz" + u, "B001009", "changed");
            Ok(times.ModifyTransitTimes(mc, mw, mp, Op, Ip, InterfacePath));
            Assert.Equal("changed", (string)Json(times.GetTransitTimesById(id))["data"]["B001009"]);
            // Three ADDTIME rows for the protocol-3 device: one from each of the two adds and one
            // from the modify.
            using (var db = new NHDbContext()) Assert.Equal(3, db.B008.Count(x => x.B002ID == zk && x.B008003 == "ADDTIME"));

            var ep = Export<TransitTimesDataRequestExportData>(out string ew, "fieldKeys", "B001001,B001002", "fieldNames", "编码,名称", "B001002", "like," + u);
            var rows = Xlsx(f => times.ExportTransitTimesTable(ew, ep, f, Op, Ip, InterfacePath, "http://web"));
            Assert.Equal(new[] { new[] { "编码", "名称" }, new[] { id.ToString(), "tz" + u }, new[] { other.ToString(), "tz2" + u } }, rows);

            // An ID list with a non-numeric entry answers 00000007.
            Err(times.DeleteTransitTimes("1,x", Op, Ip, InterfacePath), "00000007");
            // Putting the zone's ID into the device's B002024 puts it in use, so deleting it
            // answers 03110003 while the unused zone deletes.
            var tp = Edit<DevicePointDeviceInfoTimesRequestModifyData>("M", out string tc, out _, "id", zk.ToString(), "B002024", id.ToString());
            Ok(new DevicePointService().ModifyDevicePointDeviceInfoTimes(tc, "", tp, Op, Ip, InterfacePath));
            Err(times.DeleteTransitTimes(id.ToString(), Op, Ip, InterfacePath), "03110003");
            Ok(times.DeleteTransitTimes(other.ToString(), Op, Ip, InterfacePath));
            Err(times.DeleteTransitTimes(other.ToString(), Op, Ip, InterfacePath), "00000013");
        }

        [Fact]
        public void GatingInfoIsReplacedAndNumbered()
        {
            AdminToken();
            var gating = new GatingInfoService();
            int device = AddDevice(U());
            // A new device already has gating rows numbered 1 and 2.
            Assert.Equal(new[] { 1, 2 }, Data(gating.GetGatingInfo(device, 1, 10)).Select(r => (int)r["B004001"]).OrderBy(n => n));
            var details = new List<GatingInfoRequestAddDataDetails>
            {
                new GatingInfoRequestAddDataDetails { B004004 = "1", B004005 = 5, B004006 = "a", B004008 = "x" },
                new GatingInfoRequestAddDataDetails { B004004 = "0", B004005 = 6, B004006 = "b", B004008 = "y" },
                new GatingInfoRequestAddDataDetails { B004004 = "1", B004005 = 7, B004006 = "c", B004008 = "z" },
            };
            // Saving replaces the rows: three details come back numbered 1 to 3 in list order, and
            // a later save of one detail leaves only that one.
            Ok(gating.SaveGatingInfo(device, details, Op, Ip, InterfacePath));
            var rows = Json(gating.GetGatingInfo(device, 1, 10))["data"].OrderBy(r => (int)r["B004001"]).ToList();
            Assert.Equal(new[] { 1, 2, 3 }, rows.Select(r => (int)r["B004001"]));
            Assert.Equal(new[] { 5, 6, 7 }, rows.Select(r => (int)r["B004005"]));
            Assert.Equal("z", (string)rows[2]["B004008"]);
            // Page 2 of size 2 over three rows gives totalPage 2 and one row on the page.
            var page = Json(gating.GetGatingInfo(device, 2, 2));
            Assert.Equal(new[] { 3, 2 }, new[] { (int)page["totalRecords"], (int)page["totalPage"] });
            Assert.Single(page["data"]);
            Ok(gating.SaveGatingInfo(device, details.Take(1).ToList(), Op, Ip, InterfacePath));
            Assert.Equal(new[] { 5 }, Data(gating.GetGatingInfo(device, 1, 10)).Select(r => (int)r["B004005"]));
        }

        [Fact]
        public void AuthorizedPersonIsAdministratorOnlyOfTheDevicesHeAdministers()
        {
            AdminToken();
            int depart = AddDepart(U()), person = AddPerson(depart), point = AddPoint(U(), 1, AddFloor("b" + U(), 0), 1, "");
            int a = AddDevice(U()), b = AddDevice(U());
            // As in the point test, a protocol-2 transit time is added before the binding.
            AddTimes("tz" + U(), 2);
            Ok(points.SaveDevicePointDeviceInfo(point, a + "," + b, Op, Ip, InterfacePath));
            // Accrediting the department to the point makes person an authorised person on both
            // bound devices.
            Ok(new AccreditDepartService().SaveAccreditDepartDevicePoint(depart, point.ToString(), Op, Ip, InterfacePath));
            Ok(devices.AddDeviceInfoAuthPersonAdmin(a, person.ToString(), Op, Ip, InterfacePath));
            string personCode;
            using (var db = new NHDbContext()) personCode = db.C002.Find(person).C002001;
            Func<int, int> isAdmin = device =>
            {
                var ap = Table<DeviceInfoAuthPersonRequestTableData>(out string aw, out _, out _, "B002ID", "=," + device, "C002001", "=," + personCode);
                return (int)Json(devices.GetDeviceInfoAuthPersonTable(aw, ap, 1, 10))["data"].Single()["IsAdmin"];
            };
            // Only device a, where person was added as admin, shows IsAdmin 0; device b still
            // shows 1.
            Assert.Equal(0, isAdmin(a));
            Assert.Equal(1, isAdmin(b));
        }

        [Fact]
        public void TriggerSendsTenDigitAndLetteredCardNumbers()
        {
            AdminToken();
            string u = U(), v = U();
            int zk = AddDevice(U(), protocol: 2), board = AddDevice(U(), protocol: 3), board2 = AddDevice(U(), protocol: 3);
            int point = AddPoint(u, 3, AddFloor("b" + u, 0), 1, "", zk, board), point2 = AddPoint(v, 3, AddFloor("b" + v, 0), 1, "", board2);
            int depart = AddDepart(U()), ten = AddPerson(depart), lettered = AddPerson(depart);
            using (var db = new NHDbContext())
            {
                // One card number is ten digits, the other holds letters.
                db.C005.Add(new C005 { C002ID = ten, C005002 = "3000000000", C005003 = "", C005005 = DateTime.Now, C005013 = DateTime.Now, C005014 = DateTime.Now, Creator = "t", CreateTime = DateTime.Now });
                db.C005.Add(new C005 { C002ID = lettered, C005002 = "12AB34", C005003 = "", C005005 = DateTime.Now, C005013 = DateTime.Now, C005014 = DateTime.Now, Creator = "t", CreateTime = DateTime.Now });
                db.SaveChanges();
            }
            // An add ("A") for each person at its point queues ADDUSER rows on that point's
            // devices.
            using (var db = new NHDbContext()) DeviceTriggerService.RelatedDeviceTrigger(db, point, 0, ten, 0, 0, "A", "", Op);
            using (var db = new NHDbContext()) DeviceTriggerService.RelatedDeviceTrigger(db, point2, 0, lettered, 0, 0, "A", "", Op);
            using (var db = new NHDbContext())
            {
                // The protocol-2 device gets the ten-digit card in a bracketed ten-character form,
                // while the protocol-3 boards get the card number as written, letters included.
                Assert.EndsWith("\tCard=[005ed0b200]", db.B008.Single(x => x.B002ID == zk && x.B008003 == "ADDUSER").B008008);
                Assert.StartsWith("DATA UPDATE user CardNo=3000000000\t", db.B008.Single(x => x.B002ID == board && x.B008003 == "ADDUSER").B008008);
                Assert.StartsWith("DATA UPDATE user CardNo=12AB34\t", db.B008.Single(x => x.B002ID == board2 && x.B008003 == "ADDUSER").B008008);
            }
        }

        /// <summary>One record in B010 and one in B011 for the person at the point; answers the record mark.</summary>
        private static string AddRecords(int device, int person, string pointCode, string departCode, int type, DateTime time)
        {
            string mark = U();
            using (var db = new NHDbContext())
            {
                db.B010.Add(new B010 { B002ID = device, C002ID = person, B010001 = mark, B010002 = pointCode, B010004 = departCode, B010005 = time, B010006 = "in", B010009 = 1, B010010 = "photo1", B010011 = type, Creator = "t", CreateTime = time });
                // The B011 copy is one minute earlier, with direction out and photo2, so an
                // ascending time sort puts it first.
                db.B011.Add(new B011 { B002ID = device, C002ID = person, B011001 = mark, B011002 = pointCode, B011004 = departCode, B011005 = time.AddMinutes(-1), B011006 = "out", B011009 = 2, B011010 = "photo2", B011011 = type, Creator = "t", CreateTime = time });
                db.SaveChanges();
            }
            return mark;
        }

        [Fact]
        public void CardRecordsAndPhotosListAndExportBothTables()
        {
            AdminToken();
            string u = U();
            int device = AddDevice(U());
            int depart = AddDepart(U()), person = AddPerson(depart);
            int point = AddPoint(u, 1, AddFloor("b" + u, 0), 1, "");
            string pointCode, personCode, departCode;
            using (var db = new NHDbContext())
            {
                pointCode = db.B016.Find(point).B016001;
                personCode = db.C002.Find(person).C002001;
                departCode = db.C001.Find(depart).C001001;
            }
            string mark = AddRecords(device, person, pointCode, departCode, 1, new DateTime(2023, 5, 6, 7, 8, 9));

            // The card record table reads both B010 and B011: filtering by person code and the day
            // finds both rows, and the ascending sort puts out before in.
            var p = Table<CardRecordDataRequestTableData>(out string w, out _, out _, "C002001", "=," + personCode, "B010005", "time_range,2023-05-06 00:00:00,2023-05-06 23:59:59", "sortField", "B010005", "sortType", "ASC");
            var data = Json(new CardRecordDataService().GetCardRecordDataTable(w, p, 1, 10));
            Assert.Equal(2, (int)data["totalRecords"]);
            Assert.Equal("out", (string)data["data"][0]["B010006"]);
            Assert.Equal("in", (string)data["data"][1]["B010006"]);
            Assert.Equal(pointCode, (string)data["data"][1]["B016001"]);
            Assert.Equal(departCode, (string)data["data"][1]["C001001"]);
            Assert.Equal(new DateTime(2024, 1, 2), (DateTime)data["data"][1]["C003004"]);

            // B010009 "=,2" selects the B011 row, whose photo is photo2.
            var pp = Table<CardRecordPhotoRequestTableData>(out string pw, out _, out _, "B010001", "=," + mark, "B010009", "=,2");
            var photos = Json(new CardRecordPhotoService().GetCardRecordPhotoTable(pw, pp, 1, 10));
            Assert.Equal(1, (int)photos["totalRecords"]);
            Assert.Equal("photo2", (string)photos["data"][0]["B010010"]);
            Assert.Equal("pt" + u, (string)photos["data"][0]["B016002"]);

            var ep = Export<CardRecordDataRequestExportData>(out string ew, "fieldKeys", "b.C002001,B010006,d.B016002,c.C001001", "fieldNames", "工号,方向,点位,部门", "B010001", "=," + mark);
            var rows = Xlsx(f => new CardRecordDataService().ExportCardRecordDataTable(ew, ep, f, Op, Ip, InterfacePath, "http://web"));
            Assert.Equal(new[] { "工号", "方向", "点位", "部门" }, rows[0]);
            Assert.Equal(new[] { "in", "out" }, rows.Skip(1).Select(r => r[1]).OrderBy(x => x));
            Assert.Equal(new[] { personCode, "in", "pt" + u, departCode }, rows.Single(r => r[1] == "in"));
            // A key containing a semicolon is refused with 00000005.
            Err(new CardRecordDataService().ExportCardRecordDataTable(ew, Export<CardRecordDataRequestExportData>(out _, "fieldKeys", "B010006;drop", "fieldNames", "x"), "x", Op, Ip, InterfacePath, ""), "00000005");
            // The headers are written exactly as given, even one that reads CreateTime; the date
            // column matches DateTime.ToString() in the current culture, and B010006 "=,in" leaves
            // only the B010 row.
            ep = Export<CardRecordDataRequestExportData>(out ew, "fieldKeys", "CreateTime,B010006", "fieldNames", "时间,CreateTime", "B010001", "=," + mark, "B010006", "=,in");
            rows = Xlsx(f => new CardRecordDataService().ExportCardRecordDataTable(ew, ep, f, Op, Ip, InterfacePath, "http://web"));
            Assert.Equal(new[] { new[] { "时间", "CreateTime" }, new[] { new DateTime(2023, 5, 6, 7, 8, 9).ToString(), "in" } }, rows);

            ep = Export<CardRecordPhotoRequestExportData>(out ew, "fieldKeys", "B010010,d.B016001", "fieldNames", "照片,点位", "B010001", "=," + mark, "B010009", "=,1");
            rows = Xlsx(f => new CardRecordPhotoService().ExportCardRecordPhotoTable(ew, ep, f, Op, Ip, InterfacePath, "http://web"));
            Assert.Equal(new[] { new[] { "照片", "点位" }, new[] { "photo1", pointCode } }, rows);
            ep = Export<CardRecordPhotoRequestExportData>(out ew, "fieldKeys", "CreateTime,B010010", "fieldNames", "时间,CreateTime", "B010001", "=," + mark, "B010009", "=,2");
            rows = Xlsx(f => new CardRecordPhotoService().ExportCardRecordPhotoTable(ew, ep, f, Op, Ip, InterfacePath, "http://web"));
            Assert.Equal(new[] { new[] { "时间", "CreateTime" }, new[] { new DateTime(2023, 5, 6, 7, 8, 9).ToString(), "photo2" } }, rows);
            ep = Export<CardRecordPhotoRequestExportData>(out ew, "fieldKeys", "B010010", "fieldNames", "照片", "B010001", "=,none");
            // A filter that matches no record answers 00000006 instead of a workbook.
            Err(new CardRecordPhotoService().ExportCardRecordPhotoTable(ew, ep, "x", Op, Ip, InterfacePath, ""), "00000006");
        }

        [Fact]
        public void HomePageCountsTasksFailuresAndDifferences()
        {
            AdminToken();
            var home = new DeviceHomePageService();
            // A random six-digit device kind keeps these counts apart from devices made by other
            // tests.
            int type = new Random().Next(100000, 999999);
            string t = type.ToString(), u = U();
            // An unknown operator answers 01040009, and kind "x" matches nothing, so every count
            // is 0.
            Err(home.GetDeviceHomePageDetails(t, "nobody" + u), "01040009");
            Assert.All(((JObject)Json(home.GetDeviceHomePageDetails("x", Op))["data"]).Properties(), c => Assert.Equal(0, (int)c.Value));
            int device = AddDevice(U(), kind: type);
            int person = AddPerson(AddDepart(U()), null, "home" + u);
            AddPoint(u, type, AddFloor("b" + u, 0), 0, AdminId().ToString());
            // Three reboots queue three B008 rows for the device.
            Ok(devices.SetDeviceInfoReboot(device, Op, Ip, InterfacePath));
            Ok(devices.SetDeviceInfoReboot(device, Op, Ip, InterfacePath));
            Ok(devices.SetDeviceInfoReboot(device, Op, Ip, InterfacePath));
            AddRecords(device, person, "", "", type, DateTime.Now);
            using (var db = new NHDbContext())
            {
                // Ordered by ID, cmds[0] gets B008012 2 two minutes back and cmds[1] B008012 3
                // seven minutes back with B008013 timeout; cmds[2] is left as queued. The B006 and
                // B007 rows name different persons.
                var cmds = db.B008.Where(x => x.B002ID == device).OrderBy(x => x.ID).ToList();
                cmds[0].B008002 = 1; cmds[0].B008012 = 2; cmds[0].B008010 = DateTime.Now.AddMinutes(-2);
                cmds[1].B008002 = 1; cmds[1].B008012 = 3; cmds[1].B008010 = DateTime.Now.AddMinutes(-7); cmds[1].B008013 = "timeout";
                db.B006.Add(new B006 { B002ID = device, C002ID = person, B006001 = "x", Creator = "t", CreateTime = DateTime.Now });
                db.B007.Add(new B007 { B002ID = device, C002ID = person + 100000, Creator = "t", CreateTime = DateTime.Now });
                db.SaveChanges();
            }

            // Kinds come as a comma list, and the "x" beside the real kind adds nothing.
            var d = Json(home.GetDeviceHomePageDetails(t + ",x", Op))["data"];
            Assert.Equal(1, (int)d["EquipmentCount"]);
            Assert.Equal(1, (int)d["OnlineCount"]);
            Assert.Equal(0, (int)d["OfflineCount"]);
            Assert.Equal(1, (int)d["PointCount"]);
            Assert.Equal(1, (int)d["AllStaffCount"]);
            // Traced from the setup: the untouched command gives TobeExecutedCount 1, the timeout
            // gives ExecutionFailedCount 1, AddRecords wrote two rows for SwipeCount 2, and the
            // B006 and B007 rows give DifferenceCount 2.
            Assert.Equal(0, (int)d["AuthorizedCount"]);
            Assert.Equal(1, (int)d["TobeExecutedCount"]);
            Assert.Equal(1, (int)d["ExecutionFailedCount"]);
            Assert.Equal(1, (int)d["Number"]);
            Assert.Equal(2, (int)d["SwipeCount"]);
            Assert.Equal(2, (int)d["DifferenceCount"]);

            // Tasks come in twelve five-minute buckets, 5 to 60: the command two minutes back
            // falls in 5 as a success, the timeout seven minutes back in 10, and bucket 15 is
            // empty.
            var tasks = Json(home.GetDeviceHomePageTaskInfo(t))["data"].ToDictionary(x => (int)x["Tminute"]);
            Assert.Equal(Enumerable.Range(1, 12).Select(i => i * 5), tasks.Keys.OrderBy(k => k));
            Assert.Equal(1, (int)tasks[5]["SuccessCount"]);
            Assert.Equal(0, (int)tasks[5]["ErrorCount"]);
            Assert.Equal(1, (int)tasks[10]["ErrorCount"]);
            Assert.Equal(0, (int)tasks[15]["SuccessCount"] + (int)tasks[15]["ErrorCount"]);

            // B008013 "=,1" lists the timeout command; "=,0" also gives one row.
            var fp = Table<DeviceInfoCommandRequestTableData>(out string fw, out _, out _, "B008013", "=,1");
            var failed = Json(home.GetExecuteFailedInstructions(fw, t, fp, 1, 10));
            Assert.Equal(1, (int)failed["totalRecords"]);
            Assert.Equal("timeout", (string)failed["data"][0]["B008013"]);
            fp = Table<DeviceInfoCommandRequestTableData>(out fw, out _, out _, "B008013", "=,0");
            Assert.Equal(1, (int)Json(home.GetExecuteFailedInstructions(fw, t, fp, 1, 10))["totalRecords"]);

            var dp = Table<DeviceHomePageRequestTableData>(out string dw, out _, out _, "pageSize", "1000");
            var diff = Json(home.GetDifferenceInstructions(dw, "0", dp, 1, 1000));
            Assert.DoesNotContain(diff["data"], r => (int)r["ID"] == device);
            int others = (int)diff["totalRecords"];
            // With B002006 set to 0 the device enters the difference list with two rows: one named
            // home+u and one with a null name, so the total rises by 2.
            using (var db = new NHDbContext()) { db.B002.Find(device).B002006 = 0; db.SaveChanges(); }
            diff = Json(home.GetDifferenceInstructions(dw, "0", Table<DeviceHomePageRequestTableData>(out dw, out _, out _, "pageSize", "1000"), 1, 1000));
            var mine = diff["data"].Where(r => (int)r["ID"] == device).Select(r => (string)r["C002002"]).OrderBy(x => x);
            Assert.Equal(new[] { null, "home" + u }, mine);
            Assert.Equal(others + 2, (int)diff["totalRecords"]);
        }

        [Fact]
        public void TriggerWritesEachProtocolsCommandsForAddAndRemove()
        {
            AdminToken();
            string u = U();
            int point = AddPoint(u, 3, AddFloor("b" + u, 0), 1, "");
            string[] sn = { U(), U(), U(), U(), U(), U() };
            // Six devices: protocols 0, 5, 3 and 2 without push, plus protocols 3 and 2 with push
            // 1; each writes its own command kinds and texts.
            int p0 = AddDevice(sn[0], protocol: 0), p5 = AddDevice(sn[1], protocol: 5), p3 = AddDevice(sn[2], protocol: 3),
                p3n = AddDevice(sn[3], protocol: 3, push: 1), p2n = AddDevice(sn[4], protocol: 2, push: 1), p2 = AddDevice(sn[5], protocol: 2);
            Ok(points.SaveDevicePointDeviceInfo(point, string.Join(",", p0, p5, p3, p3n, p2n, p2), Op, Ip, InterfacePath));
            int depart = AddDepart(U()), person = AddPerson(depart, null, "tr" + u), second = AddPerson(AddDepart(U()));
            string code;
            using (var db = new NHDbContext())
            {
                code = db.C002.Find(person).C002001;
                db.C005.Add(new C005 { C002ID = person, C005002 = "123456", C005003 = "", C005005 = DateTime.Now, C005013 = DateTime.Now, C005014 = DateTime.Now, Creator = "t", CreateTime = DateTime.Now });
                db.SaveChanges();
            }
            Func<int, string, string[]> texts = (device, kind) =>
            {
                using (var db = new NHDbContext())
                    return db.B008.Where(x => x.B002ID == device && x.B008003 == kind).OrderBy(x => x.ID).Select(x => x.B008008).ToArray();
            };

            // An add for one person at the point writes one B024 row, one B006 row per bound
            // device (six), and no B019 row.
            using (var db = new NHDbContext()) DeviceTriggerService.RelatedDeviceTrigger(db, point, 0, person, 0, 0, "A", "", Op);
            using (var db = new NHDbContext())
            {
                Assert.Equal(1, db.B024.Count(x => x.B016ID == point && x.C002ID == person));
                Assert.Equal(6, db.B006.Count(x => x.C002ID == person));
                Assert.False(db.B019.Any(x => x.B016ID == point));
            }
            // Protocol 0 writes kind "0" and protocol 5 kind "5", both with bracketed key:value
            // text. Protocol 3 writes ADDUSER with the card and one ADDMK for each of doors 1 and
            // 2. The push devices get empty text, protocol 3 under kind ADD and protocol 2 under a
            // kind equal to its sn value.
            Assert.Equal(new[] { "[\"remark\":\"INSERT\",\"personno\":\"" + code + "\"]" }, texts(p0, "0"));
            Assert.Equal(new[] { "[\"type\":\"Add\",\"uCode\":\"" + code + "\"]" }, texts(p5, "5"));
            Assert.Equal(new[] { "DATA UPDATE user CardNo=123456\tPin=" + person + "\tPassword=\tGroup=0\tStartTime=0\tEndTime=0" }, texts(p3, "ADDUSER"));
            Assert.Equal(new[] { "DATA UPDATE userauthorize AuthorizeDoorid=1\tAuthorizeTimezoneId=0\tPin=" + person, "DATA UPDATE userauthorize AuthorizeDoorid=2\tAuthorizeTimezoneId=0\tPin=" + person }, texts(p3, "ADDMK"));
            Assert.Equal(new[] { "" }, texts(p3n, "ADD"));
            Assert.Equal(new[] { "" }, texts(p2n, sn[4]));
            Assert.Equal(new[] { "DATA UPDATE USERINFO PIN=" + person + "\tName=tr" + u + "\tPri=14\tCard=[40e2010000]" }, texts(p2, "ADDUSER"));

            // Removing ("D") the person deletes the B024 and B006 rows and queues kinds 1, 12,
            // DELMK, DELUSER and DELUSE; the protocol-2 push device gets a second empty row under
            // its sn value.
            using (var db = new NHDbContext()) DeviceTriggerService.RelatedDeviceTrigger(db, point, 0, person, 0, 0, "D", "", Op);
            using (var db = new NHDbContext())
            {
                Assert.False(db.B024.Any(x => x.B016ID == point && x.C002ID == person));
                Assert.False(db.B006.Any(x => x.C002ID == person));
            }
            Assert.Equal(new[] { "[\"remark\":\"DELETE\",\"personno\":\"" + code + "\"]" }, texts(p0, "1"));
            Assert.Equal(new[] { "[\"type\":\"Del\",\"uCode\":\"" + code + "\"]" }, texts(p5, "12"));
            Assert.Equal(new[] { "DATA DELETE userauthorize Pin=" + person }, texts(p3, "DELMK"));
            Assert.Equal(new[] { "DATA DELETE user Pin=" + person }, texts(p3, "DELUSER"));
            Assert.Equal(new[] { "" }, texts(p3n, "DELUSER"));
            Assert.Equal(new[] { "", "" }, texts(p2n, sn[4]));
            Assert.Equal(new[] { "DATA DELETE USERINFO PIN=" + person }, texts(p2, "DELUSE"));

            // An add by department writes a B019 row with B019002 1 for person and the six B006
            // rows again.
            using (var db = new NHDbContext()) DeviceTriggerService.RelatedDeviceTrigger(db, point, 0, 0, depart, 0, "A", "", Op);
            using (var db = new NHDbContext())
            {
                Assert.Equal(1, db.B019.Count(x => x.B016ID == point && x.C002ID == person && x.B019002 == 1));
                Assert.Equal(6, db.B006.Count(x => x.C002ID == person));
            }

            int active, before;
            using (var db = new NHDbContext())
            {
                active = db.C003.Count(x => x.C003001 == 1);
                before = db.B008.Count(x => x.B002ID == p3n && (x.B008003 == "DELUSER" || x.B008003 == "DELMK"));
                // A "D" with "T" and no person or department clears every B024 and B019 row at the
                // point, and the protocol-3 push device gets as many new DELUSER or DELMK rows as
                // C003 has rows with C003001 1.
                DeviceTriggerService.RelatedDeviceTrigger(db, point, 0, 0, 0, 0, "D", "T", Op);
            }
            using (var db = new NHDbContext())
            {
                Assert.False(db.B024.Any(x => x.B016ID == point) || db.B019.Any(x => x.B016ID == point));
                Assert.Equal(before + active, db.B008.Count(x => x.B002ID == p3n && (x.B008003 == "DELUSER" || x.B008003 == "DELMK")));
            }
        }
    }
}
