/*
 * Exercises the Quartz jobs against the database. MyJobScheduler.Start must register the record
 * archive under a cron trigger. The archive job must move B010 rows into B011 and keep a row
 * written between its copy and its delete. MyJob1 and MyJob2 must run, and a trigger's interval
 * must change through QuartzHelper.ModifyJob. Every test works on the one default scheduler from
 * StdSchedulerFactory, and the class fixture shuts that scheduler down once the class's tests have
 * run.
 */
using Quartz;
using Quartz.Impl;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.Jobs;
using SELVOLIN.MSS.Service.Device;
using System;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace SELVOLIN.MSS.Tests
{
    /// <summary>
    /// IClassFixture makes xUnit build one SchedulerShutdown for the whole class and dispose it
    /// after the class's last test, so the shutdown runs once rather than per test.
    /// </summary>
    public class JobTests : IClassFixture<JobTests.SchedulerShutdown>
    {
        /// <summary>
        /// Shuts the default scheduler down after these tests: under Mono the test domain cannot unload
        /// while the scheduler's thread waits.
        /// </summary>
        public class SchedulerShutdown : IDisposable
        {
            public void Dispose()
            {
                // Shutdown(true) lets running jobs finish before the scheduler stops; Result and
                // Wait block, so Dispose returns only after that.
                StdSchedulerFactory.GetDefaultScheduler().Result.Shutdown(true).Wait();
            }
        }

        public JobTests(SchedulerShutdown shutdown)
        {
        }

        /// <summary>
        /// Polls done every 100 ms for at most 100 rounds, about ten seconds, then answers one last
        /// call of done, so a condition met during the final sleep still counts.
        /// </summary>
        private static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(100);
            }
            return done();
        }

        [Fact]
        public void StartSchedulesTheArchiveEveryThirdMinute()
        {
            MyJobScheduler.Start();
            IScheduler scheduler = StdSchedulerFactory.GetDefaultScheduler().Result;
            // The keys are the job name with "_trigger", "_job" and "_group" appended; the cast
            // throws if the trigger found is not a cron trigger.
            var trigger = (ICronTrigger)scheduler.GetTrigger(new TriggerKey("RecordArchive_Job_trigger", "RecordArchive_Job_group")).Result;
            // Quartz reads this as second 0 of every third minute counted from minute 0, so it
            // fires at :00, :03, :06 and so on.
            Assert.Equal("0 0/3 * * * ?", trigger.CronExpressionString);
            Assert.True(scheduler.CheckExists(new JobKey("RecordArchive_Job_job", "RecordArchive_Job_group")).Result);
            Assert.True(scheduler.IsStarted);
            // The other tests read card records: the archive must not move them while they run.
            scheduler.DeleteJob(new JobKey("RecordArchive_Job_job", "RecordArchive_Job_group")).Wait();
        }

        [Fact]
        public void ArchiveJobMovesCardRecordsToTheArchive()
        {
            // The "N" format gives 32 hex digits without hyphens; the archive copies this value
            // into B011001, where the check below finds it.
            string mark = Guid.NewGuid().ToString("N");
            using (var db = new NHDbContext())
            {
                db.B010.Add(new B010 { B010001 = mark, B010005 = DateTime.Now, Creator = "t", CreateTime = DateTime.Now });
                // Two rows, so the wait below needs both copies in B011, not just one.
                db.B010.Add(new B010 { B010001 = mark, B010005 = DateTime.Now, Creator = "t", CreateTime = DateTime.Now });
                db.SaveChanges();
            }
            // A repeat count of 0 makes the simple trigger fire the job once.
            QuartzHelper.StartJobWithSimple<RecordArchive_MyJob>("ArchiveTest", s => s.WithRepeatCount(0));
            Assert.True(WaitFor(() =>
            {
                using (var db = new NHDbContext())
                {
                    // B010 must be empty as a whole, so rows left there by anything else keep this
                    // false; a new context on each poll reads the database instead of rows tracked
                    // earlier.
                    return !db.B010.Any() && db.B011.Count(r => r.B011001 == mark) == 2;
                }
            }));
        }

        /// <summary>Writes a card record on the archive's connection right after the archive has copied B010.</summary>
        private class RecordAfterCopy : DbCommandInterceptor
        {
            public string Mark;

            /// <summary>
            /// Once registered through DbInterception, this runs after every non-query that EF
            /// executes, the archive's included.
            /// </summary>
            public override void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> context)
            {
                // Matching the copy into B011 places the new row after the copy and before the
                // archive's delete of B010.
                if (Mark != null && command.CommandText.Contains("INSERT INTO B011"))
                {
                    DbCommand insert = command.Connection.CreateCommand();
                    // A command on a connection with an open transaction must be given that
                    // transaction to run, and the row then commits together with the archive.
                    insert.Transaction = command.Transaction;
                    insert.CommandText = "INSERT INTO B010(Creator,CreateTime,B002ID,C002ID,B010001,B010005,B010007,B010008,B010009,B010011,B010012) VALUES('t',GETDATE(),0,0,'" + Mark + "',GETDATE(),0,0,0,0,0)";
                    // Cleared before executing, so this interceptor adds at most one row.
                    Mark = null;
                    insert.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void ArchiveKeepsRecordsWrittenBetweenCopyAndDelete()
        {
            // mark is copied by the archive; late is written in the middle of the archive and must
            // stay behind in B010.
            string mark = Guid.NewGuid().ToString("N"), late = Guid.NewGuid().ToString("N");
            using (var db = new NHDbContext())
            {
                db.B010.Add(new B010 { B010001 = mark, B010005 = DateTime.Now, Creator = "t", CreateTime = DateTime.Now });
                db.SaveChanges();
            }
            var interceptor = new RecordAfterCopy { Mark = late };
            // The interceptor is global, so the finally removes it even when SetRecordArchive
            // throws, keeping it out of other tests.
            DbInterception.Add(interceptor);
            try
            {
                // Runs the archive body directly, without the scheduler, so the checks below need
                // no waiting.
                new DeviceInfoService().SetRecordArchive();
            }
            finally
            {
                DbInterception.Remove(interceptor);
            }
            using (var db = new NHDbContext())
            {
                Assert.Equal(1, db.B011.Count(r => r.B011001 == mark));
                // The late row is still in B010, so the delete removed only rows that had been
                // copied.
                Assert.Equal(1, db.B010.Count(r => r.B010001 == late));
            }
        }

        [Fact]
        public void SimpleJobsRunAndTheirIntervalCanBeChanged()
        {
            // The jobs' log file under Logs, named by today's date in yyyy-MM-dd form.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            // Job1 repeats every 60 seconds forever, so its trigger still exists to be modified;
            // Job2 fires once.
            QuartzHelper.StartJobWithSimple<MyJob1>("Job1Test", s => s.WithIntervalInSeconds(60).RepeatForever());
            QuartzHelper.StartJobWithSimple<MyJob2>("Job2Test", s => s.WithRepeatCount(0));
            Assert.True(WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("job1===>") && File.ReadAllText(log).Contains("job2===>")));

            IScheduler scheduler = StdSchedulerFactory.GetDefaultScheduler().Result;
            // Single also asserts that the job has exactly one trigger.
            var trigger = (ISimpleTrigger)scheduler.GetTriggersOfJob(new JobKey("Job1Test_job", "Job1Test_group")).Result.Single();
            QuartzHelper.ModifyJob(scheduler.GetJobDetail(trigger.JobKey).Result, trigger, TimeSpan.FromSeconds(90));
            // Reread by the old key, so ModifyJob must keep the trigger's key while it changes the
            // interval to 90 seconds.
            var changed = (ISimpleTrigger)scheduler.GetTrigger(trigger.Key).Result;
            Assert.Equal(TimeSpan.FromSeconds(90), changed.RepeatInterval);
        }
    }
}
