namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 发送物品 返回报文Model
    /// </summary>
    public class SendPassingGoodsResponseModel : BaseResponseModel
    {
        /// <summary>
        /// 返回报文内容
        /// </summary>
        public SendPassingGoodsResponseData data { get; set; }

    }

    /// <summary>
    /// 发送物品 返回报文内容的data
    /// </summary>
    public class SendPassingGoodsResponseData
    {
    }
}
