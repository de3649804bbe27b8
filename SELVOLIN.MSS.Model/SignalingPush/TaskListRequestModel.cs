namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 派单黑名单 请求报文Model
    /// </summary>
    public class TaskListRequestModel : BaseRequestModel
    {
        /// <summary>
        /// 请求报文内容
        /// </summary>
        public TaskListRequestData data { get; set; }

    }

    /// <summary>
    /// 派单黑名单 请求报文内容Model
    /// </summary>
    public class TaskListRequestData
    {
        /// <summary>
        /// 硬件设备序号
        /// </summary>
        public string sn { get; set; }

        /// <summary>
        /// 布控列表个数
        /// </summary>
        public int taskNum { get; set; }
    }
}
