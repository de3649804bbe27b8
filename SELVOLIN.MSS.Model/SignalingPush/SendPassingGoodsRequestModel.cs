using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 发送物品 请求报文Model
    /// </summary>
    public class SendPassingGoodsRequestModel : BaseRequestModel
    {
        /// <summary>
        /// 请求报文内容
        /// </summary>
        public SendPassingGoodsRequestData data { get; set; }

    }

    /// <summary>
    /// 发送物品 请求报文内容Model
    /// </summary>
    public class SendPassingGoodsRequestData
    {
        /// <summary>
        /// 硬件设备序号
        /// </summary>
        public string sn { get; set; }

        /// <summary>
        /// 物品列表
        /// </summary>
        public List<SendPassingGoodsRequestDataContent> content { get; set; }

    }

    /// <summary>
    /// 发送物品 请求报文content
    /// </summary>
    public class SendPassingGoodsRequestDataContent
    {
        /// <summary>
        /// 物品ID
        /// </summary>
        public int gId { get; set; }

        /// <summary>
        /// 物品编号
        /// </summary>
        public string gCode { get; set; }

        /// <summary>
        /// 物品名称
        /// </summary>
        public string gName { get; set; }

        /// <summary>
        /// 物品图片，Base64编码，jpeg 图片。
        /// </summary>
        public string gImage { get; set; }

    }
}
