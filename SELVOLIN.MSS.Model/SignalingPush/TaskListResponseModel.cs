using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 黑名单派单 返回报文Model
    /// </summary>
    public class TaskListResponseModel : BaseResponseModel
    {
        /// <summary>
        /// 返回报文内容
        /// </summary>
        public List<TaskListResponseData> data { get; set; }

    }

    /// <summary>
    /// 黑名单派单 返回报文data
    /// </summary>
    public class TaskListResponseData
    {
        /// <summary>
        /// 标志列
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 人员ID
        /// </summary>
        public int uId { get; set; }

        /// <summary>
        /// 操作类型
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 详情
        /// </summary>
        public string content { get; set; }
    }
}
