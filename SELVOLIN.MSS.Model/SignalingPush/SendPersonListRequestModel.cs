using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 要求考勤机发送人员列表 请求报文Model
    /// </summary>
    public class SendPersonListRequestModel : BaseRequestModel
    {
        /// <summary>
        /// 请求报文内容
        /// </summary>
        public SendPersonListRequestData data { get; set; }

    }

    /// <summary>
    /// 要求考勤机发送人员列表 请求报文内容Model
    /// </summary>
    public class SendPersonListRequestData
    {
        /// <summary>
        /// 硬件设备序号
        /// </summary>
        public string sn { get; set; }

        /// <summary>
        /// 任务数据
        /// </summary>
        public List<SendPersonListRequestDataContent> content { get; set; }

    }

    /// <summary>
    /// 要求考勤机发送人员列表 请求报文content
    /// </summary>
    public class SendPersonListRequestDataContent
    {
        /// <summary>
        /// 最后一行人员ID
        /// </summary>
        public int uId { get; set; }

        /// <summary>
        /// 标志位
        /// </summary>
        public int flag { get; set; }
    }
}
