/*
 * Schedules the record-archive job at second zero of every third minute, only when
 * BaseGlobals.NHN8_Union is "0".
 */
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Jobs
{
    public class MyJobScheduler
    {
        public static void Start()
        {
            if (BaseGlobals.NHN8_Union=="0")
            {
                QuartzHelper.StartJobWithCron<RecordArchive_MyJob>("RecordArchive_Job", "0 0/3 * * * ?");
            }
        }
    }
}
