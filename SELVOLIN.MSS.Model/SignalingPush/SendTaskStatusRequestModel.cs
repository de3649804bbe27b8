using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 发送任务状态 请求报文Model
    /// </summary>
    public class SendTaskStatusRequestModel : BaseRequestModel
    {
        /// <summary>
        /// 请求报文内容
        /// </summary>
        public SendTaskStatusRequestData data { get; set; }

    }

    /// <summary>
    /// 发送任务状态 请求报文内容Model
    /// </summary>
    public class SendTaskStatusRequestData
    {
        /// <summary>
        /// 硬件设备序号
        /// </summary>
        public string sn { get; set; }

        /// <summary>
        /// 任务数据
        /// </summary>
        public List<SendTaskStatusRequestDataContent> content { get; set; }

    }

    /// <summary>
    /// 发送任务状态 请求报文content
    /// </summary>
    public class SendTaskStatusRequestDataContent
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 任务状态
        /// 0: Create 创建新任务
        /// 1: Start 启动人脸核录任务
        /// 2: Stop 停止人脸核录任务
        /// </summary>
        public int flag { get; set; }

        /// <summary>
        /// 错误原因
        /// </summary>
        public string errInfo { get; set; }

    }
}
