namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 发送人员列表 返回报文Model
    /// </summary>
    public class SendPersonListResponseModel : BaseResponseModel
    {
        /// <summary>
        /// 返回报文内容
        /// </summary>
        public SendPersonListResponseData data { get; set; }

    }

    /// <summary>
    /// 发送人员列表 返回报文内容的data
    /// </summary>
    public class SendPersonListResponseData
    {
    }
}
