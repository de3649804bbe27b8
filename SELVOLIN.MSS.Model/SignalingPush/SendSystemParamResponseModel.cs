namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 发送系统参数 返回报文Model
    /// </summary>
    public class SendSystemParamResponseModel : BaseResponseModel
    {
        /// <summary>
        /// 返回报文内容
        /// </summary>
        public SendSystemParamResponseData data { get; set; }

    }

    /// <summary>
    /// 发送系统参数 返回报文内容的data
    /// </summary>
    public class SendSystemParamResponseData
    {
    }
}
