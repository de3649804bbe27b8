using System;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 发送记录 请求报文Model
    /// </summary>
    public class SendRecordRequestModel : BaseRequestModel
    {
        /// <summary>
        /// 请求报文内容
        /// </summary>
        public SendRecordRequestData data { get; set; }

    }

    /// <summary>
    /// 发送记录 请求报文内容Model
    /// </summary>
    public class SendRecordRequestData
    {
        /// <summary>
        /// 硬件设备序号
        /// </summary>
        public string sn { get; set; }

        /// <summary>
        /// 任务数据
        /// </summary>
        public SendRecordRequestDataContent content { get; set; }

    }

    /// <summary>
    /// 发送记录 请求报文content
    /// </summary>
    public class SendRecordRequestDataContent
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

        /// <summary>
        /// 标志位
        /// </summary>
        public int flag { get; set; }

        /// <summary>
        /// 记录类型
        /// 1: 经过记录
        /// 2: 指纹核录记录
        /// </summary>
        public int rType { get; set; }

        /// <summary>
        /// 通过时间
        /// </summary>
        public DateTime times { get; set; }

        /// <summary>
        /// 通过人员图片，Base64编码
        /// </summary>
        public string imgBase64 { get; set; }

        /// <summary>
        /// 体温值
        /// </summary>
        public int temperature { get; set; }

        /// <summary>
        /// 活体值
        /// </summary>
        public int liveValue { get; set; }

        /// <summary>
        /// 人脸值
        /// </summary>
        public int faceValue { get; set; }

        /// <summary>
        /// 活体比对结果
        /// 0：活体比对通过 
        /// 1：活体比对不通过
        /// 2：非活体
        /// </summary>
        public int liveContrast { get; set; }

        /// <summary>
        /// 比对结果 登记人与通行人对比
        /// 0：比对成功
        /// 1：比对失败
        /// </summary>
        public int faceContrast { get; set; }
    }
}
