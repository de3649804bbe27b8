namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 发送任务状态 返回报文Model
    /// </summary>
    public class SendTaskStatusResponseModel : BaseResponseModel
    {
        /// <summary>
        /// 返回报文内容
        /// </summary>
        public SendTaskStatusResponseData data { get; set; }

    }

    /// <summary>
    /// 发送任务状态 返回报文内容的data
    /// </summary>
    public class SendTaskStatusResponseData
    {
    }
}
