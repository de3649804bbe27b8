using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 系统参数请求 请求报文Model
    /// </summary>
    public class SendSystemParamRequestModel : BaseRequestModel
    {
        /// <summary>
        /// 请求报文内容
        /// </summary>
        public SendSystemParamRequestData data { get; set; }

    }

    /// <summary>
    /// 系统参数请求 请求报文内容Model
    /// </summary>
    public class SendSystemParamRequestData
    {
        /// <summary>
        /// 硬件设备序号
        /// </summary>
        public string sn { get; set; }

        /// <summary>
        /// 任务数据
        /// </summary>
        public List<SendSystemParamRequestDataContent> content { get; set; }

    }

    /// <summary>
    /// 系统参数请求 请求报文content
    /// </summary>
    public class SendSystemParamRequestDataContent
    {
        /// <summary>
        /// 参数编号
        /// paramIDs:
        /// CGQ0006,CGQ0007,CGQ0010,
        /// CGQ0031,CGQ0032,CGQ0033,
        /// CGQ0034,CGQ0035,CGQ0036,
        /// CGQ0037,CGQ0042,CGQ0045,
        /// CGQ0047,CGQ0048,CGQ0049,
        /// CGQ0050,CGQ0051,CGQ0052,
        /// CGQ0053,CGQ0054,CGQ0055,
        /// CGQ0056,CGQ0091
        /// </summary>
        public string pCode { get; set; }

        /// <summary>
        /// 参数名称
        /// 按 发送效果中的名称 发
        /// </summary>
        public string pName { get; set; }

        /// <summary>
        /// 参数的当前值
        /// </summary>
        public string pValue { get; set; }
    }
}
