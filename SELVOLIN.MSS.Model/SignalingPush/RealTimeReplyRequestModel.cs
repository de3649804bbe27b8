namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 实时指挥回复 请求报文Model
    /// </summary>
    public class RealTimeReplyRequestModel : BaseRequestModel
    {
        /// <summary>
        /// 请求报文内容
        /// </summary>
        public RealTimeReplyRequestData data { get; set; }

    }

    /// <summary>
    /// 实时指挥回复 请求报文内容Model
    /// </summary>
    public class RealTimeReplyRequestData
    {
        /// <summary>
        /// 硬件设备序号
        /// </summary>
        public string sn { get; set; }

        /// <summary>
        /// 要求回复的关注人员信息
        /// </summary>
        public RealTimeReplyRequestDataContent content { get; set; }

    }

    /// <summary>
    /// 实时指挥回复 请求报文内容下的content
    /// </summary>
    public class RealTimeReplyRequestDataContent
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        public int uId { get; set; }

        /// <summary>
        /// 人员编号
        /// </summary>
        public string uCode { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string cardNo { get; set; }


    }
}
