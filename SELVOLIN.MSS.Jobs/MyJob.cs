/*
 * Two Quartz jobs that each write a line with a job1 or job2 prefix and the current local time to
 * the log, running the write on a thread-pool task.
 */
using SELVOLIN.MSS.Common;
using Quartz;
using System;
using System.Threading.Tasks;

namespace SELVOLIN.MSS.Jobs
{
    public class MyJob1 : IJob
    {
        public async Task Execute(IJobExecutionContext context)
        {
            await Task.Run(() =>
            {
                LogHelper.Info("job1===>" + DateTime.Now);
            });
        }
    }

    public class MyJob2 : IJob
    {
        public async Task Execute(IJobExecutionContext context)
        {
            await Task.Run(() =>
            {
                LogHelper.Info("job2===>" + DateTime.Now);
            });
        }
    }
}
