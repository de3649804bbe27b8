namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 要求考勤机发送某人信息 返回报文Model
    /// </summary>
    public class SendPersonInfoResponseModel : BaseResponseModel
    {
        /// <summary>
        /// 返回报文内容
        /// </summary>
        public SendPersonInfoResponseData data { get; set; }

    }

    /// <summary>
    /// 要求考勤机发送某人信息 返回报文内容的data
    /// </summary>
    public class SendPersonInfoResponseData
    {
        /// <summary>
        /// 人员编号
        /// </summary>
        public string uCode { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string uName { get; set; }

        /// <summary>
        /// 人员所在组织单位（部门）编号
        /// </summary>
        public string departCode { get; set; }

        /// <summary>
        /// 人员所在组织单位（部门）名称
        /// </summary>
        public string departName { get; set; }

        /// <summary>
        /// 备注信息
        /// </summary>
        public string inf { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string cardNo { get; set; }

        /// <summary>
        /// 包含JPG图片的网络路径位置
        /// </summary>
        public string imgUrl { get; set; }

        /// <summary>
        /// 时间段
        /// </summary>
        public int timeID { get; set; }

        /// <summary>
        /// 组1
        /// </summary>
        public string gIDs { get; set; }

        /// <summary>
        /// 取特征时是否要图片
        /// 0：不需要
        /// 1：需要
        /// </summary>
        public int uGroup { get; set; }
    }
}
