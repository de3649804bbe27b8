namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 实时指挥回复 返回报文Model
    /// </summary>
    public class RealTimeReplyResponseModel : BaseResponseModel
    {
        /// <summary>
        /// 返回报文内容
        /// </summary>
        public RealTimeReplyResponseData data { get; set; }

    }

    /// <summary>
    /// 实时指挥回复 返回报文内容的data
    /// </summary>
    public class RealTimeReplyResponseData
    {
        /// <summary>
        /// 是否下发命令到考勤机
        /// </summary>
        public int resultFlag { get; set; }
        /// <summary>
        /// 返回日志(用于检查异常情况)
        /// </summary>
        public string info { get; set; }
    }
}
