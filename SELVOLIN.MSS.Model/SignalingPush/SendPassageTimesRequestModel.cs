using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 发放通行次数 请求报文Model
    /// </summary>
    public class SendPassageTimesRequestModel : BaseRequestModel
    {
        /// <summary>
        /// 请求报文内容
        /// </summary>
        public SendPassageTimesRequestData data { get; set; }

    }

    /// <summary>
    /// 发放通行次数 请求报文内容Model
    /// </summary>
    public class SendPassageTimesRequestData
    {
        /// <summary>
        /// 硬件设备序号
        /// </summary>
        public string sn { get; set; }

        /// <summary>
        /// 任务数据
        /// </summary>
        public List<SendPassageTimesRequestDataContent> content { get; set; }

    }

    /// <summary>
    /// 发放通行次数 请求报文content
    /// </summary>
    public class SendPassageTimesRequestDataContent
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public int tId { get; set; }

        /// <summary>
        /// 任务编号
        /// </summary>
        public string tCode { get; set; }

        /// <summary>
        /// 任务名称
        /// </summary>
        public string tName { get; set; }

        /// <summary>
        /// 任务的通行系数，如：大于等于20000，30天非工作日全天，工作日 08:00-20:00
        /// </summary>
        public string tContent { get; set; }


    }
}
