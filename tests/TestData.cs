using Newtonsoft.Json.Linq;
using NPOI.XSSF.UserModel;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Model.Personnel;
using SELVOLIN.MSS.Model.System;
using SELVOLIN.MSS.Service;
using SELVOLIN.MSS.Service.Device;
using SELVOLIN.MSS.Service.Personnel;
using SELVOLIN.MSS.Service.System;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Xunit;

namespace SELVOLIN.MSS.Tests
{
    /// <summary>
    /// Shared steps: answers parsed as JSON, requests built through ConvertModelHelper, exports read
    /// back, and the departments, persons, devices and points made through their own services.
    /// </summary>
    public static class TestData
    {
        public static JObject Json(string answer)
        {
            return JObject.Parse(answer);
        }

        /// <summary>The message of an answer.</summary>
        public static string Msg(string answer)
        {
            return (string)Json(answer)["message"];
        }

        /// <summary>The data rows of an answer.</summary>
        public static JArray Data(string answer)
        {
            return (JArray)Json(answer)["data"];
        }

        /// <summary>Checks that an answer is a success; answers its message.</summary>
        public static string Ok(string answer)
        {
            Assert.True((int)Json(answer)["status"] == 0, answer);
            return Msg(answer);
        }

        /// <summary>A unique text for names and codes.</summary>
        public static string U()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>A request dictionary from key, value, key, value ...</summary>
        public static Dictionary<string, string> D(params string[] kv)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2)
            {
                d[kv[i]] = kv[i + 1];
            }
            return d;
        }

        /// <summary>An insert ("A") or update ("M") request of model T: column text, where and parameters.</summary>
        public static SqlParameter[] Edit<T>(string type, out string column, out string where, params string[] kv)
        {
            Assert.Equal("", ConvertModelHelper.GetEditRequestModelData<T>(D(kv), type, out column, out SqlParameter[] ps, out where, "admin"));
            return ps;
        }

        /// <summary>A paged list request of model T: where, page index and size, and parameters.</summary>
        public static SqlParameter[] Table<T>(out string where, out int pageIndex, out int pageSize, params string[] kv)
        {
            ConvertModelHelper.GetTableRequestModelData<T>(D(kv), out pageIndex, out pageSize, out where, out SqlParameter[] ps);
            return ps;
        }

        /// <summary>An export request of model T: where and parameters.</summary>
        public static SqlParameter[] Export<T>(out string where, params string[] kv)
        {
            ConvertModelHelper.GetExportTableRequestModelData<T>(D(kv), out where, out SqlParameter[] ps);
            return ps;
        }

        /// <summary>Runs an export into a new ExcelExport folder with the web address http://web, checks the
        /// answered URL and answers the rows of the first sheet, captions first.</summary>
        public static List<string[]> Xlsx(Func<string, string> export)
        {
            string dir = Path.Combine(Path.GetTempPath(), "xlsx" + U(), "ExcelExport");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, U() + ".xlsx");
            var answer = Json(export(file));
            Assert.True((int)answer["status"] == 0, answer.ToString());
            Assert.Equal("http://web/ExcelExport/" + Path.GetFileName(file), (string)answer["message"]);
            using (var stream = File.OpenRead(file))
            {
                var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                return Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r).Cells.Select(c => c.ToString()).ToArray()).ToList();
            }
        }

        /// <summary>Seeds the users (GetPlatformPara) and logs admin in; answers the token.</summary>
        public static string AdminToken()
        {
            var service = new CommonService();
            service.GetPlatformPara();
            return (string)Json(service.GetUserLogin("admin", "123456", "", ""))["message"];
        }

        /// <summary>A department with the code under the parent code, made by DepartInfoService; answers its ID.</summary>
        public static int AddDepart(string code, string parent = "0", string name = null, int max = 100)
        {
            SqlParameter[] ps = Edit<DepartInfoRequestAddData>("A", out string column, out string where, "C001001", code, "C001002", name ?? "部门" + code,
                "C001003", "1", "C001004", parent, "C001005", "1", "C001006", max.ToString(), "C001007", "0", "C001008", "", "C001009", "0");
            return int.Parse(Ok(new DepartInfoService().AddDepartInfo(column, where, ps, "admin", "", "")));
        }

        /// <summary>Enters a person through PersonnelEntryService; fields given as key, value override the
        /// defaults, the C003 ones in the position. Answers the service's answer.</summary>
        public static string Enter(int departId, string number, string name, params string[] fields)
        {
            var person = new List<string> { "C001ID", departId.ToString(), "C002001", number, "C002002", name, "C002004", "", "C002008", "", "C002020", "", "C002035", "" };
            var job = new List<string> { "C002ID", "0", "C003001", "1", "C003026", "0", "C003015", "", "C003016", "", "C003004", "2024-01-02", "C003006", "1", "C003010", "1" };
            for (int i = 0; i < fields.Length; i += 2)
            {
                (fields[i].StartsWith("C003") ? job : person).AddRange(new[] { fields[i], fields[i + 1] });
            }
            SqlParameter[] ps = Edit<PersonnelInfoRequestData>("A", out string column, out string where, person.ToArray());
            SqlParameter[] ps1 = Edit<PersonnelJobInfoRequestData>("A", out string column1, out string where1, job.ToArray());
            return new PersonnelEntryService().SavePersonnelEntry(column, column1, where, where1, ps, ps1, "admin", "", "");
        }

        /// <summary>An active person of the department (see Enter); answers its ID.</summary>
        public static int AddPerson(int departId, string number = null, string name = null, params string[] fields)
        {
            number = number ?? "P" + U();
            return int.Parse(Ok(Enter(departId, number, name ?? "name" + number, fields)));
        }

        /// <summary>A device with the serial, made by DeviceInfoService; answers its ID.</summary>
        public static int AddDevice(string sn, int kind = 1, int protocol = 2, string auth = "", int attendance = 1, int push = 0)
        {
            SqlParameter[] ps2 = Edit<DeviceInfoRequestAddData_B002>("A", out string column2, out _, "B002002", "dev" + sn, "B002004", sn, "B002005", auth,
                "B002006", kind.ToString(), "B002019", "0", "B002021", "0", "B002022", protocol.ToString(), "B002023", "0", "B002025", "0", "IsForAttendance", attendance.ToString());
            SqlParameter[] ps3 = Edit<DeviceInfoRequestAddData_B003>("A", out string column3, out _, "B002ID", "0", "B003001", "1", "B003011", "0", "B003012", "0", "B003013", push.ToString());
            Ok(new DeviceInfoService().AddDeviceInfo(column2, ps2, column3, ps3, "admin", "", ""));
            using (var db = new NHDbContext())
            {
                return db.B002.Single(x => x.B002004 == sn).ID;
            }
        }

        /// <summary>A building or floor node (A009) under the parent code, made by BuildingFloorService; answers its code.</summary>
        public static int AddFloor(string name, int parent)
        {
            SqlParameter[] ps = Edit<BuildingFloorDataRequestAddData>("A", out string column, out _, "A009002", name, "A009003", "1", "A009004", "0",
                "A009007", parent.ToString(), "A009005", "1");
            return int.Parse(Ok(new BuildingFloorService().AddBuildingFloor(column, ps, "admin", "", "")));
        }

        /// <summary>A device point named "pt" + code, of a type, in an area, with all staff (B016016 0) or not (1)
        /// and its administrators, bound to the devices; made by DevicePointService. Answers its ID.</summary>
        public static int AddPoint(string code, int type, int area, int allStaff, string admins, params int[] devices)
        {
            SqlParameter[] ps = Edit<DevicePointRequestAddData>("A", out string column, out _, "B016001", code, "B016002", "pt" + code, "B016003", type.ToString(),
                "B016004", "0", "B016005", area.ToString(), "B016006", "0", "B016010", "", "B016011", "", "B016012", "", "B016013", "", "B016014", "", "B016015", "0",
                "B016016", allStaff.ToString(), "B018001", admins);
            var points = new DevicePointService();
            Ok(points.AddDevicePoint(column, ps, "admin", "", ""));
            int id;
            using (var db = new NHDbContext())
            {
                id = db.B016.Single(x => x.B016002 == "pt" + code).ID;
            }
            if (devices.Length > 0)
            {
                Ok(points.SaveDevicePointDeviceInfo(id, string.Join(",", devices), "admin", "", ""));
            }
            return id;
        }
    }
}
