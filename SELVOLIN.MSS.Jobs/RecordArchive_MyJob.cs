/*
 * Quartz job that runs DeviceInfoService.SetRecordArchive on a thread-pool task, with a new
 * service instance each time it fires.
 */
using SELVOLIN.MSS.Service.Device;
using Quartz;
using System.Threading.Tasks;

namespace SELVOLIN.MSS.Jobs
{
    public class RecordArchive_MyJob : IJob
    {
        public async Task Execute(IJobExecutionContext context)
        {
            await Task.Run(() =>
            {
                new DeviceInfoService().SetRecordArchive();
            });
        }
    }
}
