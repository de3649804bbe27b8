/*
 * Runs the terminal protocol services against the live database through NHDbContext:
 * IclockService, ConsumptionService, SignalingService, ImageAccessService and VideoSourceService.
 * Each test creates its own rows with unique suffixes from U(), and queues pending commands in
 * B008 (or tasks in C008 by raw SQL). It then calls a service the way a terminal would and reads
 * the rows back to check states, results, timestamps and the B007 device-person pairs. The helpers
 * share no state but the database. Each opens and disposes its own context, so a read after a
 * service call sees only what was committed.
 */
using SELVOLIN.MSS.Common.Security;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Model.SignalingPush;
using SELVOLIN.MSS.Service.Device;
using SELVOLIN.MSS.Service.SignalingPush;
using SELVOLIN.Service.SignalingPush;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Xunit;
using static SELVOLIN.MSS.Tests.TestData;

namespace SELVOLIN.MSS.Tests
{
    /// <summary>
    /// Device protocols: clock, consumption, signaling and face terminals, video source routes.
    /// Devices, points, departments and persons are made through their own services; the
    /// terminals' requests are posted to the protocol services.
    /// </summary>
    public class ProtocolAreaTests
    {
        /// <summary>
        /// Admin is the Creator on queued commands and the operator passed to DeviceInfoService,
        /// and Ip and Path go along with those calls as their request origin.
        /// </summary>
        private const string Admin = "admin", Ip = "127.0.0.1", Path = "/api/test";

        private static int Status(string answer)
        {
            // Service answers are JSON text. The tests expect 0 in this field where a call
            // succeeds and 1 where the face terminal refuses a record.
            return (int)Json(answer)["status"];
        }

        /// <summary>Binds the device to a new point of type 3 (B016016 1) through DevicePointService;
        /// answers the point's number (B016001).</summary>
        private static string Point(int b002id)
        {
            int point = AddPoint(U(), 3, 0, 1, "", b002id);
            using (var db = new NHDbContext())
            {
                // Single throws if the new point's ID has no row, so a failed insert fails the
                // test here rather than showing up later as a wrong number.
                return db.B016.Single(p => p.ID == point).B016001;
            }
        }

        /// <summary>Asserts a time the code set to now: from before to now, give or take the few
        /// milliseconds a datetime column rounds by.</summary>
        private static void Since(DateTime before, DateTime? value)
        {
            // A null value becomes DateTime.MinValue, which lies outside the range and fails. The
            // upper bound is read after the call, so it covers all the time the call took. For
            // example, with before at 12:00:00.000 the value may be anything from 11:59:59.990 to
            // ten milliseconds past the moment of the check.
            Assert.InRange(value ?? DateTime.MinValue, before.AddMilliseconds(-10), DateTime.Now.AddMilliseconds(10));
        }

        /// <summary>Queues a command for a device as the device triggers do.</summary>
        private static int Command(int b002id, string sn, int c002id, string kind, string content, int state = 0, string result = null)
        {
            using (var db = new NHDbContext())
            {
                // With the defaults of state 0 and a null result, the row is pending and the
                // services hand it out. Tests pass state 2 or 3 with a result to build commands
                // that are already confirmed or failed.
                var row = new B008 { B002ID = b002id, B008001 = sn, C002ID = c002id, B008003 = kind, B008008 = content, B008012 = state, B008013 = result, Creator = Admin, CreateTime = DateTime.Now };
                db.B008.Add(row);
                db.SaveChanges();
                // The ID is filled in from the database identity by SaveChanges.
                return row.ID;
            }
        }

        private static B008 Cmd(int id)
        {
            using (var db = new NHDbContext())
            {
                // A new context reads the row as stored, so changes a service made through its own
                // context are seen and no cached entity gets in the way.
                return db.B008.Single(c => c.ID == id);
            }
        }

        private static int Pairs(int b002id, int c002id)
        {
            // Counts the B007 rows that link the device and the person. The tests expect 0 or 1,
            // so a confirmed add that created a second pair would show up here.
            return Count("SELECT COUNT(0) FROM B007 WHERE B002ID=@d AND C002ID=@p", new SqlParameter("@d", b002id), new SqlParameter("@p", c002id));
        }

        private static int Count(string sql, params object[] par)
        {
            using (var db = new NHDbContext())
            {
                // The SQL must yield exactly one integer row, or Single throws.
                return db.Database.SqlQuery<int>(sql, par).Single();
            }
        }

        // J39
        [Fact]
        public void ClockTerminalValidatesPollsCommandsAndRecordsMessages()
        {
            var iclock = new IclockService();
            string sn = "IC" + U();
            int id = AddDevice(sn, 0, 2, "K1");
            // A device that is not bound to a point fails validation.
            Assert.False(iclock.SetValidation(sn, "Get", "", ""));
            // Bound through DevicePointService, the terminal still lacks the key IclockService looks for.
            Point(id);
            // Validation still fails for Get and for Post, and also for a serial no device has.
            Assert.False(iclock.SetValidation(sn, "Get", "", ""));
            Assert.False(iclock.SetValidation(sn, "Post", "ATTLOG", "x"));
            Assert.False(iclock.SetValidation("none" + sn, "Post", "ATTLOG", "x"));

            var before = DateTime.Now;
            // The answer is the count of device rows touched: 1 for the known serial and 0 for an
            // unknown one. The call also stamps B002020 with now, which getcdata shows below.
            Assert.Equal(1, iclock.modifyDate(sn));
            Assert.Equal(0, iclock.modifyDate("none" + sn));
            // getcdata answers the device's ID and the B002005 value it was created with, along
            // with B003001, B002021 and the connection time.
            var cdata = iclock.getcdata(sn);
            Assert.Equal(id, cdata.ID);
            Assert.Equal("K1", cdata.B002005);
            Assert.Equal(1, cdata.B003001);
            Assert.Equal(0, cdata.B002021);
            Since(before, cdata.B002020);

            // The new B012 row is found by serial in B012001 and carries the data type in B012003
            // and nhsys as Creator.
            Assert.True(iclock.addctata(sn, "10.0.0.1", "ATTLOG", "1", null, null, "", "1\t2024"));
            using (var db = new NHDbContext())
            {
                var row = db.B012.Single(r => r.B012001 == sn);
                Assert.Equal("ATTLOG", row.B012003);
                Assert.Equal("", row.B012005);
                Assert.Equal("nhsys", row.Creator);
            }

            // Two pending commands with no person (C002ID 0) are queued for this device.
            int c1 = Command(id, sn, 0, "ADD", "DATA USER PIN=1"), c2 = Command(id, sn, 0, "DEL", "DATA DEL PIN=2");
            var list = iclock.getInstructionlist(sn);
            // Both pending commands are served. Their order is not relied on, so the IDs are
            // sorted before the comparison.
            Assert.Equal(new[] { c1, c2 }, list.Select(c => c.ID).OrderBy(i => i).ToArray());
            Assert.Equal("DATA USER PIN=1", list.Single(c => c.ID == c1).B008008);
            // With a third AddDevice argument of 2, the single-command form answers null while the
            // list form serves the commands. The next test shows the reverse for 3.
            Assert.Null(iclock.getInstruction(sn));
            before = DateTime.Now;
            // Confirming c1 answers 1 and takes it off the pending list. It sets B008002 to 1,
            // stores the state and result passed in, and stamps B008011.
            Assert.Equal(1, iclock.modifyInstruction(c1, 2, "0"));
            Assert.Equal(new[] { c2 }, iclock.getInstructionlist(sn).Select(c => c.ID).ToArray());
            var done = Cmd(c1);
            Assert.Equal(1, done.B008002);
            Assert.Equal(2, done.B008012);
            Assert.Equal("0", done.B008013);
            Since(before, done.B008011);
            // An unknown ID touches no row and answers 0.
            Assert.Equal(0, iclock.modifyInstruction(-1, 2, "0"));
        }

        [Fact]
        public void ClockTerminalOfTheThirdKindGetsOneCommandAtATime()
        {
            var iclock = new IclockService();
            string sn = "IC" + U();
            int id = AddDevice(sn, 0, 3);
            Assert.Null(iclock.getInstruction(sn));
            int c1 = Command(id, sn, 0, "CHECK", "CHECK");
            // For this device the single form serves the pending command and the list form answers
            // empty. After confirmation, nothing is pending.
            Assert.Equal(c1, iclock.getInstruction(sn).ID);
            Assert.Empty(iclock.getInstructionlist(sn));
            Assert.Equal(1, iclock.modifyInstruction(c1, 2, "ok"));
            Assert.Null(iclock.getInstruction(sn));
            Assert.True(iclock.getCheck());
        }

        [Fact]
        public void ClockTimeCountsSecondsFrom2000WithMonthsOf31Days()
        {
            // Counts seconds from 2000-01-01 as if every month had 31 days, so a year is 372 days,
            // with the month and day taken from zero. For example, 2024-01-01 00:00:00 gives
            // 24*372*86400 = 771379200, which still fits in an int.
            Func<DateTime, int> formula = t => (((t.Year - 2000) * 12 * 31 + (t.Month - 1) * 31 + (t.Day - 1)) * 86400) + t.Hour * 3600 + t.Minute * 60 + t.Second;
            int before = formula(DateTime.Now);
            int value = new IclockService().getCurrentTime();
            int after = formula(DateTime.Now);
            // The formula is taken before and after the call, so a second that ticks by during the
            // call does not fail the test.
            Assert.InRange(value, before, after);
        }

        // J40
        [Fact]
        public void ConsumptionTerminalPollsTasksAndStoresDiningRecords()
        {
            var service = new ConsumptionService();
            // A numeric serial is needed because C008001 holds it as an int, as the int.Parse
            // calls show. Nine digits stay inside int range.
            string sn = new Random().Next(100000000, 999999999).ToString();
            int dev = AddDevice(sn, 0, 4);
            string pointNo = Point(dev);
            string number = "P" + U();
            int kq;
            using (var db = new NHDbContext())
            {
                // KQ912 may stay from an earlier run in the same database; AddDepartInfo refuses a duplicate code.
                kq = db.C001.Where(d => d.C001001 == "KQ912").Select(d => d.ID).FirstOrDefault();
            }
            // Two persons each get a task on the same serial. Only the one in department KQ912 has
            // its task served, because getdevicelist is expected to answer a single task.
            int person = AddPerson(kq > 0 ? kq : AddDepart("KQ912", max: 1000), number);
            int other = AddPerson(AddDepart("D" + U()));
            int task;
            using (var db = new NHDbContext())
            {
                // C008002 'F' with state 0 makes a pending task. scope_identity in the same batch
                // returns the new row's ID.
                string insert = "INSERT INTO C008(C002ID,C008001,C008002,C008003,C008008,C008012,Creator,CreateTime) VALUES(@p,@sn,'F','ADD','cmd',0,'t',getdate()); SELECT CAST(scope_identity() AS INT)";
                task = db.Database.SqlQuery<int>(insert, new SqlParameter("@p", person), new SqlParameter("@sn", int.Parse(sn))).Single();
                db.Database.SqlQuery<int>(insert, new SqlParameter("@p", other), new SqlParameter("@sn", int.Parse(sn))).Single();
            }
            var pending = service.getdevicelist(sn).Single();
            Assert.Equal(task, pending.ID);
            Assert.Equal("ADD", pending.C008003);
            Assert.Equal("cmd", pending.C008008);
            Assert.Equal(int.Parse(sn), pending.C008001);
            var before = DateTime.Now;
            // taskSuccess takes the ID as text and answers 0 when it marks the task. The marked
            // task has C008002 'T', state 2, the result text and a time stamp, as the query below
            // checks.
            Assert.Equal(0, service.taskSuccess(task.ToString(), "done"));
            Assert.Empty(service.getdevicelist(sn));
            using (var db = new NHDbContext())
            {
                Since(before, db.Database.SqlQuery<DateTime?>("SELECT C008011 FROM C008 WHERE ID=@id AND C008002='T' AND C008012=2 AND C008013='done'", new SqlParameter("@id", task)).Single());
            }
            // An empty ID answers 1 and does not throw.
            Assert.Equal(1, service.taskSuccess("", null));

            var meal = new DateTime(2024, 5, 6, 12, 30, 15);
            // The record is found again by its card number. Device, person and point number are
            // resolved from MachineNo and Number, and the meal time is stored unchanged.
            var result = service.addDiningRecord(new ConsumptionModel { Number = number, CardNumber = "C" + sn, MachineNo = sn, MealsTime = meal });
            Assert.Equal(0, result.Item1);
            using (var db = new NHDbContext())
            {
                var record = db.B010.Single(r => r.B010006 == "C" + sn);
                Assert.Equal(dev, record.B002ID);
                Assert.Equal(person, record.C002ID);
                Assert.Equal(meal, record.B010005);
                Assert.Equal(pointNo, record.B010002);
            }
        }

        [Fact]
        public void ConsumptionPersonsAreReadByNumber()
        {
            var service = new ConsumptionService();
            string sn = "CS" + U();
            int dev = AddDevice(sn, 0, 4);
            string number;
            using (var db = new NHDbContext())
            {
                number = db.B002.Single(b => b.ID == dev).B002001;
            }
            // The device's own number is used as the person number. The answer carries ADD, the
            // number, a name of "dev" plus the serial, a fixed status text, and the serial as
            // inDate.
            var add = service.addDevicePerson(number);
            Assert.Equal("ADD", add.method);
            Assert.Equal(number, add.Number);
            Assert.Equal("dev" + sn, add.Name);
            Assert.Equal("在职", add.eStatus);
            Assert.Equal(sn, add.inDate);
            var del = service.delDevicePerson(number);
            Assert.Equal("DEL", del.method);
            Assert.Equal(number, del.Number);
            // For a number that matches no row, both calls answer null.
            Assert.Null(service.addDevicePerson("none"));
            Assert.Null(service.delDevicePerson("none"));
        }

        [Fact]
        public void ConsumptionSettingsAndPeriodsComeFromTheirTables()
        {
            var service = new ConsumptionService();
            string code = "D" + U();
            // Sixty 4-digit groups; each pair gives hex(a) and hex(b) padded to 4, read as one int.
            string groups = string.Concat(Enumerable.Range(0, 60).Select(i => (i * 37 % 2400).ToString("0000")));
            using (var db = new NHDbContext())
            {
                // C015 is seeded only when it is empty, so the settings come from the first row.
                if (db.Database.SqlQuery<int>("SELECT COUNT(0) FROM C015").Single() == 0)
                {
                    db.Database.ExecuteSqlCommand("INSERT INTO C015(C015005,C015006,C015007,C015008,C015009,C015010) VALUES('1','20','3','0','1','07:30')");
                }
                // Both period rows get the same groups. The one with D002005 set to 1 is expected
                // to be left out of getPeriod.
                db.Database.ExecuteSqlCommand("INSERT INTO D002(D002001,D002005,D002007) VALUES(@c,0,@g)", new SqlParameter("@c", code), new SqlParameter("@g", groups));
                db.Database.ExecuteSqlCommand("INSERT INTO D002(D002001,D002005,D002007) VALUES(@c,1,@g)", new SqlParameter("@c", code + "x"), new SqlParameter("@g", groups));
            }
            // This test is the only writer of C015, so its row is the first.
            var setting = service.getSetting("any");
            Assert.Equal(new[] { "1", "20", "3", "0", "1", "07:30" }, new[] { setting.DiningMode, setting.Quota, setting.DiningLimit, setting.WalletMode, setting.Deduction, setting.SchoolTime });
            // An empty key answers null, while any non-empty key reads the same settings row.
            Assert.Null(service.getSetting(""));

            string[] keys = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Hol1", "Hol2", "Hol3" };
            string expected = "";
            // The thirty pairs use all sixty groups, three per key across ten keys, and each entry
            // ends in a tab. For example, k=0 pairs 0000 and 0037 into SunTime1=37. k=1 pairs 0074
            // and 0111 into SunTime2=74*65536+111=4849775.
            for (int k = 0; k < 30; k++)
            {
                int a = int.Parse(groups.Substring(k * 8, 4)), b = int.Parse(groups.Substring(k * 8 + 4, 4));
                expected += keys[k / 3] + "Time" + (k % 3 + 1) + "=" + ((a << 16) + b) + "\t";
            }
            var periods = service.getPeriod("any");
            Assert.Equal(expected, periods.Single(p => p.D002001 == code).D002002);
            Assert.DoesNotContain(periods, p => p.D002001 == code + "x");
            // A null key answers null.
            Assert.Null(service.getPeriod(null));
        }

        // J41
        [Fact]
        public void SignalingTerminalConfirmsTasksIntoTheAccessList()
        {
            var service = new SignalingService();
            string sn = "SG" + U();
            int dev = AddDevice(sn, 2, 0);
            int person = AddPerson(AddDepart("D" + U()));
            // Kind "0" adds the person to the device and kind "1" removes it.
            int add = Command(dev, sn, person, "0", "ADD"), remove = Command(dev, sn, person, "1", "DEL");
            Assert.Equal(new[] { add, remove }, service.GetDeviceList(sn).Select(c => c.ID).OrderBy(i => i).ToArray());

            // A success result turns the add into a B007 pair. Confirming the same add again, in
            // either letter case, still leaves one pair.
            Assert.Equal(0, service.SetTaskSuccess(add, 2, "success"));
            Assert.Equal(1, Pairs(dev, person));
            Assert.Equal(0, service.SetTaskSuccess(add, 2, "SUCCESS"));
            Assert.Equal(1, Pairs(dev, person));
            // A confirmed command no longer appears among the pending ones.
            Assert.Equal(new[] { remove }, service.GetDeviceList(sn).Select(c => c.ID).ToArray());
            // A failed remove (state 3) keeps the pair. A remove confirmed with state 2 and this
            // result drops it, and the result is stored as given.
            Assert.Equal(0, service.SetTaskSuccess(remove, 3, "failed"));
            Assert.Equal(1, Pairs(dev, person));
            Assert.Equal(0, service.SetTaskSuccess(remove, 2, "589840"));
            Assert.Equal(0, Pairs(dev, person));
            Assert.Equal("589840", Cmd(remove).B008013);
            // An unknown task ID answers 1.
            Assert.Equal(1, service.SetTaskSuccess(-1, 2, "success"));
            Assert.Empty(service.GetDeviceList(sn));
        }

        [Fact]
        public void SetDifferenceOfSignalingAndFaceTerminalsFollowsConfirmedCommands()
        {
            string sn = "SG" + U();
            int dev = AddDevice(sn, 2, 0), person = AddPerson(AddDepart("D" + U()));
            // The commands are built already confirmed or failed, so SetDifference can be applied
            // to each one directly.
            int add = Command(dev, sn, person, "0", "ADD", 2, "SUCCESS"), failed = Command(dev, sn, person, "0", "ADD", 3, "failed");
            int open = Command(dev, sn, person, "0", "ADD"), remove = Command(dev, sn, person, "1", "DEL", 2, "589840");
            // For the face terminal, kind "5" confirmed with ok adds the pair, kind "12" confirmed
            // with OK removes it, and a failed "5" leaves the pair alone.
            int got = Command(dev, sn, person, "5", "", 2, "ok"), gone = Command(dev, sn, person, "12", "x", 2, "OK"), bad = Command(dev, sn, person, "5", "", 3, "无图片");
            var signaling = new SignalingService();
            var face = new ImageAccessService();
            using (var db = new NHDbContext())
            {
                // A failed, an unconfirmed (B008013 null, logged) and an unknown task leave B007 as it is.
                signaling.SetDifference(db, failed);
                signaling.SetDifference(db, open);
                signaling.SetDifference(db, -1);
                Assert.Equal(0, Pairs(dev, person));
                // Applying the same add twice creates one pair only.
                signaling.SetDifference(db, add);
                signaling.SetDifference(db, add);
                var pair = db.B007.Single(p => p.B002ID == dev && p.C002ID == person);
                // The new pair carries the serial, zeros in B007002 to B007004, "1" in B007007 and
                // the command's creator as Creator.
                Assert.Equal(new object[] { sn, 0, 0, 0, "1", Admin }, new object[] { pair.B007001, pair.B007002, pair.B007003, pair.B007004, pair.B007007, pair.Creator });
                signaling.SetDifference(db, remove);
                Assert.Equal(0, Pairs(dev, person));

                // The face form takes a comma-separated list of IDs. An empty list changes
                // nothing, and an ID that appears twice still gives one pair.
                face.SetDifference(db, bad.ToString());
                face.SetDifference(db, "");
                Assert.Equal(0, Pairs(dev, person));
                face.SetDifference(db, got + "," + got);
                Assert.Equal(1, Pairs(dev, person));
                face.SetDifference(db, gone.ToString());
                Assert.Equal(0, Pairs(dev, person));
            }
        }

        [Fact]
        public void SignalingTerminalRefusesSwipesOfAPointDeviceAndBuildsRecords()
        {
            var service = new SignalingService();
            string sn = "SG" + U();
            int dev = AddDevice(sn, 2, 0);
            string number = "P" + U(), code = "D" + U();
            int person = AddPerson(AddDepart(code), number, null, "C003004", "2020-01-02 08:30:00");
            var time = new DateTime(2024, 3, 4, 5, 6, 7);
            // Counts records under the real serial and the unknown one together, so a record
            // stored under either is caught.
            Func<int> stored = () => Count("SELECT COUNT(0) FROM B010 WHERE B010001 IN (@sn, @none)", new SqlParameter("@sn", sn), new SqlParameter("@none", "none" + sn));
            // Before the device is bound to a point, the swipe stores no record.
            service.SaveCardRecords(number, "", sn, "K" + sn, time, 1, "Realtime", "/v");
            Assert.Equal(0, stored());
            // Bound through DevicePointService, the terminal still lacks the key SaveCardRecords looks for.
            string pointNo = Point(dev);
            service.SaveCardRecords(number, "", sn, "K" + sn, time, 1, "Realtime", "/v");
            // A serial that matches no device stores nothing either.
            service.SaveCardRecords(number, "", "none" + sn, "X", time, 1, "Realtime", "");
            Assert.Equal(0, stored());

            // command only adds the record to the context; SaveChanges stores it.
            var before = DateTime.Now;
            using (var db = new NHDbContext())
            {
                // The arguments fill the device, person, point number, time, card, the value 1
                // into B010008, the value 0 into B010009, the path and B010011.
                SignalingService.command(db, sn, pointNo, dev, person, time, "K" + sn, 1, 0, "/v", 2);
                Assert.Equal(0, stored());
                db.SaveChanges();
            }
            using (var db = new NHDbContext())
            {
                var r = db.B010.Single(x => x.B010001 == sn);
                // Fields the call does not take come back as empty strings or 0, and Creator is
                // nhsys.
                Assert.Equal(new object[] { dev, person, pointNo, "", "", time, "K" + sn, 0, 1, 0, "/v", 2, 0, "nhsys" },
                    new object[] { r.B002ID, r.C002ID, r.B010002, r.B010003, r.B010004, r.B010005, r.B010006, r.B010007, r.B010008, r.B010009, r.B010010, r.B010011, r.B010012, r.Creator });
                Since(before, r.CreateTime);
            }

            // Details are looked up by person number and carry the department code and the C003004
            // time set at AddPerson. An unknown number answers null.
            var detail = service.GetPersonnelDetail(number);
            Assert.Equal(person, detail.ID);
            Assert.Equal("name" + number, detail.C002002);
            Assert.Equal(code, detail.C001001);
            Assert.Equal(new DateTime(2020, 1, 2, 8, 30, 0), detail.C003004);
            Assert.Null(service.GetPersonnelDetail("none"));
        }

        [Fact]
        public void SignalingTerminalConnectionSettingsAndTips()
        {
            var service = new SignalingService();
            string sn = "SG" + U();
            int dev = AddDevice(sn, 0, 0);
            var before = DateTime.Now;
            // SaveLastConne stamps the device's B002020 with now.
            service.SaveLastConne(sn);
            using (var db = new NHDbContext())
            {
                Since(before, db.B002.Single(b => b.ID == dev).B002020);
            }
            // A device with no advanced settings yet answers null.
            Assert.Null(service.GetDeviceInfoAdvancedByID(sn));
            var advanced = new RDeviceInfoAdvancedRequestData { B002ID = dev, B026001 = 3, B026002 = "a", B026003 = "b", B026004 = 4, B026005 = "c" };
            // The settings are written through DeviceInfoService by device ID and read back here
            // by serial.
            Assert.Equal(0, Status(new DeviceInfoService().SetRDeviceInfoAdvanced(advanced, Admin, Ip, Path)));
            var read = service.GetDeviceInfoAdvancedByID(sn);
            Assert.Equal(3, read.B026001);
            Assert.Equal("c", read.B026005);

            string proc = "p_tips" + U();
            using (var db = new NHDbContext())
            {
                // A procedure with the parameters showtips passes in: three inputs and two
                // nvarchar outputs. It echoes the inputs so the test can see each one arrive. U()
                // makes the name unique on every run.
                db.Database.ExecuteSqlCommand("CREATE PROCEDURE " + proc + " @code nvarchar(50),@sn nvarchar(50),@passresult int,@status nvarchar(2000) OUTPUT,@result nvarchar(2000) OUTPUT AS BEGIN SET @status='00000'; SET @result=@code+'/'+@sn+'/'+CONVERT(nvarchar(10),@passresult); END");
            }
            // The answer is the status output followed by the result output.
            Assert.Equal(new[] { "00000", "P1/" + sn + "/1" }, service.showtips(proc, "P1", sn, 1));
            // A name that is not a plain procedure name, or one that does not exist, answers "0"
            // with the parameter error message and does not throw.
            Assert.Equal(new[] { "0", "实时回复参数错误" }, service.showtips(proc + ";DROP TABLE B002", "P1", sn, 1));
            Assert.Equal(new[] { "0", "实时回复参数错误" }, service.showtips("p_none" + U(), "P1", sn, 1));
        }

        // J42
        [Fact]
        public void FaceTerminalHeartbeatTasksAndStatus()
        {
            var service = new ImageAccessService();
            string sn = "FA" + U(), number = "P" + U(), code = "D" + U();
            int dev = AddDevice(sn, 0, 5);
            int person = AddPerson(AddDepart(code), number, null, "C003004", "2020-01-02 08:30:00");
            // The heartbeat data holds the count of pending tasks as taskFlag and the version
            // string.
            var beat = Json(service.Heartbeat(sn))["data"];
            Assert.Equal(0, (int)beat["taskFlag"]);
            Assert.Equal("1.0.0", (string)beat["version"]);

            // Three pending tasks of kinds 5, 12 and 13, plus one already done with state 2.
            int info = Command(dev, sn, person, "5", ""), hb = Command(dev, sn, person, "12", "x"), debug = Command(dev, sn, person, "13", "");
            int done = Command(dev, sn, person, "5", "", 2);
            // Only the three pending tasks are counted.
            Assert.Equal(3, (int)Json(service.Heartbeat(sn))["data"]["taskFlag"]);
            // The second argument caps how many tasks come back, in ID order: 2 gives the first
            // two and 10 gives all three.
            var tasks = Json(service.GetTaskList(sn, 2))["data"];
            Assert.Equal(new[] { info, hb }, tasks.Select(t => (int)t["id"]).ToArray());
            // A kind 5 task's content is JSON built from the person: number, department code, the
            // C003004 time and a timeID of 0.
            var content = Json((string)tasks[0]["content"]);
            Assert.Equal(number, (string)content["uCode"]);
            Assert.Equal(code, (string)content["departCode"]);
            Assert.Equal("2020-01-02 08:30:00", (string)content["inf"]);
            Assert.Equal(0, (int)content["timeID"]);
            // A kind 12 task's content is an empty object whatever B008008 holds.
            Assert.Equal("{}", (string)tasks[1]["content"]);
            // Handing a task out sets its state to 1 and its B008002 to 1.
            Assert.Equal(1, Cmd(info).B008012);
            Assert.Equal(1, Cmd(info).B008002);
            var last = Json(service.GetTaskList(sn, 10))["data"];
            Assert.Equal(new[] { info, hb, debug }, last.Select(t => (int)t["id"]).ToArray());
            // A kind 13 task's content is a password hashed with SHAHelper.
            Assert.Equal("{\"passWord\":\"" + SHAHelper.EncryptPassword("123456") + "\"}", (string)last[2]["content"]);

            // Flag 1 reports success, and flag 0 reports failure with errInfo. The kind 13 task
            // reported with flag 7 gets a fixed message as its result.
            var status = new List<SendTaskStatusRequestDataContent>
            {
                new SendTaskStatusRequestDataContent { id = info, flag = 1 },
                new SendTaskStatusRequestDataContent { id = hb, flag = 0, errInfo = "busy" },
                new SendTaskStatusRequestDataContent { id = debug, flag = 7 },
            };
            var before = DateTime.Now;
            // Flag 1 stores OK with state 2 and a time, flag 0 stores the error text with state 3,
            // and the kind 5 success adds the pair.
            Assert.Equal(0, Status(service.SendTaskStatus(sn, status)));
            Assert.Equal("OK", Cmd(info).B008013);
            Assert.Equal(2, Cmd(info).B008012);
            Since(before, Cmd(info).B008011);
            Assert.Equal("busy", Cmd(hb).B008013);
            Assert.Equal(3, Cmd(hb).B008012);
            Assert.Equal("无图片", Cmd(debug).B008013);
            Assert.Equal(1, Pairs(dev, person));
            // Reporting the same success again adds no second pair. The kind 12 success then
            // removes the pair.
            Assert.Equal(0, Status(service.SendTaskStatus(sn, new List<SendTaskStatusRequestDataContent> { new SendTaskStatusRequestDataContent { id = info, flag = 1 } })));
            Assert.Equal(1, Pairs(dev, person));
            Assert.Equal(0, Status(service.SendTaskStatus(sn, new List<SendTaskStatusRequestDataContent> { new SendTaskStatusRequestDataContent { id = hb, flag = 1 } })));
            Assert.Equal(0, Pairs(dev, person));
            Assert.Equal(0, (int)Json(service.Heartbeat(sn))["data"]["taskFlag"]);
            // The task that was already done is left as it was.
            Assert.Equal(2, Cmd(done).B008012);
        }

        [Fact]
        public void FaceTerminalRefusesUnknownOrDisabledDevices()
        {
            var service = new ImageAccessService();
            string sn = "FA" + U(), none = "none" + sn;
            int dev = AddDevice(sn, 0, 5);
            // An unknown serial gets a different message from Heartbeat than from GetTaskList and
            // SendTaskStatus.
            Assert.Equal("设备序列号存在多记录！", (string)Json(service.Heartbeat(none))["message"]);
            Assert.Equal("不存在该序列号设备！", (string)Json(service.GetTaskList(none, 5))["message"]);
            Assert.Equal("不存在该序列号设备！", (string)Json(service.SendTaskStatus(none, new List<SendTaskStatusRequestDataContent>()))["message"]);
            // An empty status list and an unknown task ID each answer their own error message.
            Assert.Equal("数据异常！", (string)Json(service.SendTaskStatus(sn, new List<SendTaskStatusRequestDataContent>()))["message"]);
            Assert.Equal("执行失败！", (string)Json(service.SendTaskStatus(sn, new List<SendTaskStatusRequestDataContent> { new SendTaskStatusRequestDataContent { id = -1, flag = 1 } }))["message"]);
            Assert.Empty(Json(service.GetTaskList(sn, 5))["data"]);
            // Each Send call with an empty payload answers "00000003" for the known device, and
            // the not-found message for an unknown serial.
            foreach (var send in new Func<string, string>[]
            {
                s => service.SendSystemParam(s, new List<SendSystemParamRequestDataContent>()),
                s => service.SendPassageTimes(s, new List<SendPassageTimesRequestDataContent>()),
                s => service.SendPassingGoods(s, new List<SendPassingGoodsRequestDataContent>()),
                s => service.SendPersonList(s, new List<SendPersonListRequestDataContent>()),
                s => service.SendPersonInfo(s, new SendPersonInfoRequestDataContent()),
            })
            {
                Assert.Equal("00000003", (string)Json(send(sn))["message"]);
                Assert.Equal("不存在该序列号设备！", (string)Json(send(none))["message"]);
            }
            using (var db = new NHDbContext())
            {
                // Setting B002019 to 1 makes Heartbeat refuse the device with its own message.
                db.Database.ExecuteSqlCommand("UPDATE B002 SET B002019=1 WHERE ID=@id", new SqlParameter("@id", dev));
            }
            Assert.Equal("设备未启用！", (string)Json(service.Heartbeat(sn))["message"]);
        }

        [Fact]
        public void FaceTerminalRefusesRepliesAndRecordsOfAPointDevice()
        {
            var service = new ImageAccessService();
            string sn = "FA" + U(), none = "none" + sn;
            int dev = AddDevice(sn, 2, 5);
            var reply = new RealTimeReplyRequestDataContent { uId = 1, uCode = "1", cardNo = "1" };
            var record = new SendRecordRequestDataContent { uId = 9, cardNo = "R" + sn, flag = 1, rType = 2, times = new DateTime(2024, 1, 2, 3, 4, 5), temperature = 365 };
            // Before the device is bound to a point, both calls refuse with the device-point
            // message.
            Assert.Equal("设备点数据异常！", (string)Json(service.RealTimeReply(sn, reply))["data"]["info"]);
            Assert.Equal("设备点数据异常！", Msg(service.SendRecord(sn, record, "/r.jpg")));
            // Bound through DevicePointService, the terminal still lacks the key ImageAccessService looks for.
            Point(dev);
            // A refused reply carries resultFlag 0 with the reason in info.
            var refused = Json(service.RealTimeReply(sn, reply))["data"];
            Assert.Equal(0, (int)refused["resultFlag"]);
            Assert.Equal("设备点数据异常！", (string)refused["info"]);
            var unknown = Json(service.RealTimeReply(none, reply))["data"];
            Assert.Equal(0, (int)unknown["resultFlag"]);
            Assert.Equal("设备序列号存在多记录！", (string)unknown["info"]);

            // The refusal answers status 1, and no B010 row is stored for the card, as the final
            // count checks.
            var sent = Json(service.SendRecord(sn, record, "/r.jpg"));
            Assert.Equal(1, (int)sent["status"]);
            Assert.Equal("设备点数据异常！", (string)sent["message"]);
            Assert.Equal(1, Status(service.SendRecord(none, record, "")));
            Assert.Equal("设备序列号存在多记录！", Msg(service.SendRecord(none, record, "")));
            Assert.Equal(0, Count("SELECT COUNT(0) FROM B010 WHERE B010006=@c", new SqlParameter("@c", "R" + sn)));
        }

        // J43
        [Fact]
        public void VideoSourceRoutesListTheSavedSources()
        {
            string sn = "VS" + U();
            int dev = AddDevice(sn, 0, 5);
            var source = new DeviceInfoVideoSourceInfo { B002ID = dev, B027001 = 1, B027002 = 1, B027003 = "rtsp://" + sn, B027004 = 554, B027005 = "user", B027006 = "pw", B027007 = "main", B027008 = 1, B027009 = 2, B027010 = 3, B027011 = "x", B027012 = 4, B027013 = 5 };
            Assert.Equal(0, Status(new DeviceInfoService().SaveDeviceInfoVideoSourceInfo(new List<DeviceInfoVideoSourceInfo> { source }, Admin, Ip, Path)));
            var answer = Json(new VideoSourceService().GetVideoSourceRouteInfo());
            // Routes list every saved source, so the test picks its own by B002ID.
            var route = answer["data"].Single(r => (int)r["B002ID"] == dev);
            Assert.Equal("rtsp://" + sn, (string)route["B027003"]);
            Assert.Equal(554, (int)route["B027004"]);
            Assert.Equal(5, (int)route["B027013"]);
            using (var db = new NHDbContext())
            {
                // The route's ID is the B027 row's ID.
                Assert.Equal(db.B027.Single(v => v.B002ID == dev).ID, (int)route["ID"]);
            }
        }
    }
}
