using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 发送记录 返回报文Model
    /// </summary>
    public class SendRecordResponseModel : BaseResponseModel
    {
        /// <summary>
        /// 返回报文内容
        /// </summary>
        public List<SendRecordResponseData> data { get; set; }

    }

    /// <summary>
    /// 发送记录 返回报文内容的data
    /// </summary>
    public class SendRecordResponseData
    {
    }
}
