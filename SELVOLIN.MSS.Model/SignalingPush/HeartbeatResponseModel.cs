/*
 * Heartbeat reply giving the server time, software version, appUrl and taskFlag. The listed task
 * flags are distinct powers of two, so 36 would read as 4 plus 32, meaning consumption and
 * authorization.
 */
using System;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    public class HeartbeatResponseModel : BaseResponseModel
    {
        public HeartbeatResponseData data { get; set; }
    }
    public class HeartbeatResponseData
    {
        /// <summary>
        /// 系统时间
        /// </summary>
        public DateTime sysTime { get; set; }

        /// <summary>
        /// 系统软件版本
        /// </summary>
        public string version { get; set; }

        public string appUrl { get; set; }
        
        /// <summary>
        /// 任务标志（0无任务，1门禁，2考勤，4消费，8attlog，16markattlog，32授权，64（修改）推送）
        /// </summary>
        public int taskFlag { get; set; }
    }
}
