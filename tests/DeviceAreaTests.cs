using NPOI.XSSF.UserModel;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Model.Personnel;
using SELVOLIN.MSS.Model.System;
using SELVOLIN.MSS.Service.Device;
using SELVOLIN.MSS.Service.Personnel;
using SELVOLIN.MSS.Service.System;
using Newtonsoft.Json.Linq;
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
    /// Devices, device points, card records and photos, home page, gating, transit times and the
    /// device commands they generate (J25, J27, J33-J38).
    /// </summary>
    public class DeviceAreaTests
    {
        private const string Op = "admin", Ip = "127.0.0.1", Path_ = "/api/test";
        private readonly DeviceInfoService devices = new DeviceInfoService();
        private readonly DevicePointService points = new DevicePointService();

        private static string U() => Guid.NewGuid().ToString("N").Substring(0, 10);

        private static Dictionary<string, string> D(params string[] kv)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        private static void Ok(string answer, string message = "00000003")
        {
            var j = Json(answer);
            Assert.True((int)j["status"] == 0 && (message == null || (string)j["message"] == message), answer);
        }

        private static void Err(string answer, string code)
        {
            var j = Json(answer);
            Assert.Equal(1, (int)j["status"]);
            Assert.StartsWith(code, (string)j["message"]);
        }

        private static SqlParameter[] Table<T>(Dictionary<string, string> d, out string where)
        {
            ConvertModelHelper.GetTableRequestModelData<T>(d, out int pi, out int ps, out where, out SqlParameter[] p);
            return p;
        }

        private static SqlParameter[] Edit<T>(Dictionary<string, string> d, string type, out string column, out string where)
        {
            Assert.Equal("", ConvertModelHelper.GetEditRequestModelData<T>(d, type, out column, out SqlParameter[] p, out where, Op));
            return p;
        }

        /// <summary>Exports into a temp ExcelExport folder; answers the rows of the first sheet.</summary>
        private static List<string[]> Export(Func<string, string> export, string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "dev" + U(), "ExcelExport");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, name + ".xlsx");
            var j = Json(export(file));
            Assert.True((int)j["status"] == 0, j.ToString());
            Assert.Equal("http://web/ExcelExport/" + name + ".xlsx", (string)j["message"]);
            using (var fs = File.OpenRead(file))
            {
                var sheet = new XSSFWorkbook(fs).GetSheetAt(0);
                var rows = new List<string[]>();
                for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                {
                    var row = sheet.GetRow(r);
                    if (row != null) rows.Add(row.Cells.Select(c => c.ToString()).ToArray());
                }
                return rows;
            }
        }

        private static SqlParameter[] ExportParams<T>(Dictionary<string, string> d, out string where)
        {
            ConvertModelHelper.GetExportTableRequestModelData<T>(d, out where, out SqlParameter[] p);
            return p;
        }

        /// <summary>Adds a device through AddDeviceInfo; answers its ID.</summary>
        private int AddDevice(string sn, int type = 1, int protocol = 2, int attendance = 1, int push = 0)
        {
            var p2 = Edit<DeviceInfoRequestAddData_B002>(D("B002002", "dev" + sn, "B002004", sn, "B002005", "", "B002006", type.ToString(),
                "B002019", "0", "B002021", "0", "B002022", protocol.ToString(), "B002023", "0", "B002025", "0", "IsForAttendance", attendance.ToString()), "A", out string c2, out _);
            var p3 = Edit<DeviceInfoRequestAddData_B003>(D("B002ID", "0", "B003001", "1", "B003011", "0", "B003012", "0", "B003013", push.ToString()), "A", out string c3, out _);
            Ok(devices.AddDeviceInfo(c2, p2, c3, p3, Op, Ip, Path_));
            using (var db = new NHDbContext()) return db.B002.Single(x => x.B002004 == sn).ID;
        }

        /// <summary>A department (DepartInfoService) with one person (PersonnelEntryService); answers the person's ID.</summary>
        private static int AddPerson(out int departId)
        {
            string code = U();
            var pd = Edit<DepartInfoRequestAddData>(D("C001001", code, "C001002", "dep" + code, "C001003", "1", "C001004", "0", "C001005", "1", "C001006", "100", "C001007", "0"), "A", out string cd, out _);
            var dep = Json(new DepartInfoService().AddDepartInfo(cd, "", pd, Op, Ip, Path_));
            Assert.True((int)dep["status"] == 0, dep.ToString());
            departId = (int)dep["message"];
            var pp = Edit<PersonnelInfoRequestData>(D("C001ID", departId.ToString(), "C002001", "P" + code, "C002002", "name" + code,
                "C002004", "", "C002008", "", "C002020", "", "C002035", ""), "A", out string cp, out _);
            var pj = Edit<PersonnelJobInfoRequestData>(D("C002ID", "0", "C003001", "1", "C003026", "0", "C003015", "", "C003016", "", "C003004", "2024-01-01", "C003006", "1", "C003010", "1"), "A", out string cj, out _);
            var entry = Json(new PersonnelEntryService().SavePersonnelEntry(cp, cj, "", "", pp, pj, Op, Ip, Path_));
            Assert.True((int)entry["status"] == 0, entry.ToString());
            return (int)entry["message"];
        }

        [Fact]
        public void DeviceAddListByIdModifyExportDelete()
        {
            AdminToken();
            string sn = U();
            int id = AddDevice(sn, attendance: 0);
            Err(devices.AddDeviceInfo("", Edit<DeviceInfoRequestAddData_B002>(D("B002004", sn, "B002006", "0", "IsForAttendance", "1"), "A", out _, out _), "", new SqlParameter[0], Op, Ip, Path_), "03010003");

            var p = Table<DeviceInfoRequestTableData>(D("B002004", "=," + sn, "pageIndex", "1", "pageSize", "10", "sortField", "ID", "sortType", "ASC"), out string where);
            var list = Json(devices.GetDeviceInfoTable(where, p, 1, 10));
            Assert.Equal(1, (int)list["totalRecords"]);
            var row = list["data"][0];
            Assert.Equal(2, (int)row["B002006"]);
            Assert.Equal(1, (int)row["IsAuthorize"]);
            Assert.Equal(1, (int)row["B002021"]);
            Assert.Equal("1" + (id % 10000).ToString("D4"), (string)row["B002001"]);

            var byId = Json(devices.GetDeviceInfoByID(id))["data"];
            Assert.Equal(0, (int)byId["IsForAttendance"]);
            Assert.Equal(1, (int)byId["B003001"]);
            using (var db = new NHDbContext()) Assert.Equal(2, db.B004.Count(x => x.B002ID == id));

            var m2 = Edit<DeviceInfoRequestModifyData_B002>(D("id", id.ToString(), "B002002", "renamed", "B002006", "1", "IsForAttendance", "1"), "M", out string u2, out string w2);
            var m3 = Edit<DeviceInfoRequestModifyData_B003>(D("B002ID", "0", "B003011", "4"), "M", out string u3, out _);
            Ok(devices.ModifyDeviceInfo(u2, m2, w2, u3, m3, Op, Ip, Path_));
            byId = Json(devices.GetDeviceInfoByID(id))["data"];
            Assert.Equal("renamed", (string)byId["B002002"]);
            Assert.Equal(1, (int)byId["IsForAttendance"]);
            Assert.Equal(4, (int)byId["B003011"]);

            var ep = ExportParams<DeviceInfoRequestExportData>(D("fieldKeys", "a.B002004,B002002", "fieldNames", "序列号,名称", "B002004", "=," + sn), out string ew);
            var rows = Export(f => devices.ExportDeviceInfoTable(ew, ep, f, Op, Ip, Path_, "http://web"), "dev");
            Assert.Equal(new[] { "序列号", "名称" }, rows[0]);
            Assert.Equal(new[] { sn, "renamed" }, rows[1]);
            Err(devices.ExportDeviceInfoTable(ew, ExportParams<DeviceInfoRequestExportData>(D("fieldKeys", "B002004", "fieldNames", "a,b"), out _), "x", Op, Ip, Path_, ""), "00000005");
            Err(devices.ExportDeviceInfoTable(ew, ExportParams<DeviceInfoRequestExportData>(D(), out _), "x", Op, Ip, Path_, ""), "00000004");

            Err(devices.DeleteDeviceInfo("x", Op, Ip, Path_), "00000007");
            Ok(devices.DeleteDeviceInfo(id.ToString(), Op, Ip, Path_));
            Assert.Equal(JTokenType.Null, Json(devices.GetDeviceInfoByID(id))["data"].Type);
            using (var db = new NHDbContext()) Assert.False(db.B003.Any(x => x.B002ID == id) || db.B002.Any(x => x.ID == id));
            Err(devices.DeleteDeviceInfo(id.ToString(), Op, Ip, Path_), "00000013");
        }
            [Fact]
        public void DeviceAdminsCommandsAuthInfoAdvancedAndVideoSources()
        {
            AdminToken();
            string sn = U();
            int id = AddDevice(sn);
            int person = AddPerson(out _);

            Err(devices.AddDeviceInfoAuthPersonAdmin(id, "", Op, Ip, Path_), "03010005");
            Err(devices.AddDeviceInfoAuthPersonAdmin(-1, person.ToString(), Op, Ip, Path_), "03010006");
            Ok(devices.AddDeviceInfoAuthPersonAdmin(id, person.ToString(), Op, Ip, Path_));
            Err(devices.AddDeviceInfoAuthPersonAdmin(id, person.ToString(), Op, Ip, Path_), "03010007");
            using (var db = new NHDbContext()) Assert.Equal(sn, db.B005.Single(x => x.B002ID == id).B005001);
            Ok(devices.DeleteDeviceInfoAuthPersonAdmin(id, person.ToString(), Op, Ip, Path_));
            Err(devices.DeleteDeviceInfoAuthPersonAdmin(id, person.ToString(), Op, Ip, Path_), "03010009");

            Err(devices.SetDeviceInfoReboot(-1, Op, Ip, Path_), "03010006");
            Ok(devices.SetDeviceInfoReboot(id, Op, Ip, Path_));
            Ok(devices.SetDeviceInfoReboot(id, Op, Ip, Path_));
            using (var db = new NHDbContext())
            {
                var first = db.B008.Where(x => x.B002ID == id).OrderBy(x => x.ID).First();
                first.B008013 = "success";
                db.SaveChanges();
            }
            Func<string, JObject> commands = state =>
            {
                var p = Table<DeviceInfoCommandRequestTableData>(D("B002ID", "=," + id, "B008013", state, "pageIndex", "1", "pageSize", "1"), out string w);
                return Json(devices.GetDeviceInfoCommandTable(w, p, 1, 1));
            };
            var all = commands("");
            Assert.Equal(2, (int)all["totalRecords"]);
            Assert.Equal(2, (int)all["totalPage"]);
            Assert.Equal("reboot", (string)all["data"][0]["B008008"]);
            Assert.Equal(sn, (string)all["data"][0]["B008001"]);
            Assert.Equal(1, (int)commands("=,0")["totalRecords"]);
            Assert.Equal("success", (string)commands("=,0")["data"][0]["B008013"]);

            Err(devices.DeleteDeviceInfoCommandSearch(" where 1=1 ", new SqlParameter[0], Op, Ip, Path_), "03010012");
            var sp = Table<DeviceInfoCommandSearchRequestTableData>(D("B002ID", "=," + id, "B008003", "=,2"), out string sw);
            Err(devices.DeleteDeviceInfoCommand(",", Op, Ip, Path_), "03010010");
            int cmd;
            using (var db = new NHDbContext()) cmd = db.B008.Where(x => x.B002ID == id).Min(x => x.ID);
            Ok(devices.DeleteDeviceInfoCommand(cmd.ToString(), Op, Ip, Path_));
            Err(devices.DeleteDeviceInfoCommand(cmd.ToString(), Op, Ip, Path_), "03010011");
            Ok(devices.DeleteDeviceInfoCommandSearch(sw, sp, Op, Ip, Path_));
            using (var db = new NHDbContext()) Assert.False(db.B008.Any(x => x.B002ID == id));

            Err(devices.SetDeviceInfoAuthInfo(-1, "k", Op, Ip, Path_), "03010006");
            Ok(devices.SetDeviceInfoAuthInfo(id, "key" + sn, Op, Ip, Path_));
            Assert.Equal("key" + sn, (string)Json(devices.GetDeviceInfoAuthInfoByID(id))["data"]["B002005"]);

            var adv = new RDeviceInfoAdvancedRequestData { B002ID = id, B026001 = 3, B026002 = "a", B026003 = "b", B026004 = 4, B026005 = "c" };
            Err(devices.SetRDeviceInfoAdvanced(new RDeviceInfoAdvancedRequestData(), Op, Ip, Path_), "00000010");
            Ok(devices.SetRDeviceInfoAdvanced(adv, Op, Ip, Path_));
            adv.B026002 = "changed";
            Ok(devices.SetRDeviceInfoAdvanced(adv, Op, Ip, Path_));
            var advanced = Json(devices.GetDeviceInfoAdvancedByID(id))["data"];
            Assert.Equal("changed", (string)advanced["B026002"]);
            Assert.Equal(4, (int)advanced["B026004"]);

            var video = new DeviceInfoVideoSourceInfo { B002ID = id, B027001 = 1, B027002 = 1, B027003 = "rtsp://x", B027013 = 7 };
            Err(devices.SaveDeviceInfoVideoSourceInfo(new List<DeviceInfoVideoSourceInfo> { new DeviceInfoVideoSourceInfo { B002ID = -1 } }, Op, Ip, Path_), "03010006");
            Ok(devices.SaveDeviceInfoVideoSourceInfo(new List<DeviceInfoVideoSourceInfo> { video }, Op, Ip, Path_));
            var sources = Json(devices.GetDeviceInfoVideoSourceInfo(id.ToString()))["data"];
            Assert.Equal("rtsp://x", (string)sources.Single()["B027003"]);
            video.ID = (int)sources[0]["ID"];
            video.B027003 = "rtsp://y";
            Ok(devices.SaveDeviceInfoVideoSourceInfo(new List<DeviceInfoVideoSourceInfo> { video }, Op, Ip, Path_));
            Assert.Equal("rtsp://y", (string)Json(devices.GetDeviceInfoVideoSourceInfo(id.ToString()))["data"][0]["B027003"]);
            video.B027002 = 0;
            Ok(devices.SaveDeviceInfoVideoSourceInfo(new List<DeviceInfoVideoSourceInfo> { video }, Op, Ip, Path_));
            Assert.Equal(0, (int)Json(devices.GetDeviceInfoVideoSourceInfo(id.ToString()))["data"][0]["B027002"]);
        }
    }
}
