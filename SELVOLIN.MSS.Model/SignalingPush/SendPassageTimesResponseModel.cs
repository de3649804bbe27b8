namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 发放通行次数 返回报文Model
    /// </summary>
    public class SendPassageTimesResponseModel : BaseResponseModel
    {
        /// <summary>
        /// 返回报文内容
        /// </summary>
        public SendPassageTimesResponseData data { get; set; }

    }

    /// <summary>
    /// 发放通行次数 返回报文内容的data
    /// </summary>
    public class SendPassageTimesResponseData
    {
    }
}
