namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 要求考勤机发送某人信息 请求报文Model
    /// </summary>
    public class SendPersonInfoRequestModel : BaseRequestModel
    {
        /// <summary>
        /// 请求报文内容
        /// </summary>
        public SendPersonInfoRequestData data { get; set; }

    }

    /// <summary>
    /// 要求考勤机发送某人信息 请求报文内容Model
    /// </summary>
    public class SendPersonInfoRequestData
    {
        /// <summary>
        /// 硬件设备序号
        /// </summary>
        public string sn { get; set; }

        /// <summary>
        /// 请求的数据
        /// </summary>
        public SendPersonInfoRequestDataContent content { get; set; }

    }

    /// <summary>
    /// 要求考勤机发送某人信息 请求报文content
    /// </summary>
    public class SendPersonInfoRequestDataContent
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        public int uId { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string cardNo { get; set; }

        /// <summary>
        /// 当不知道人员ID时，可通过传入人脸图片，返回：人员信息和人脸图片的base64及特征值 包含JPG图片的网络路径位置
        /// </summary>
        public string uImage { get; set; }

        /// <summary>
        /// 取特征时是否要图片
        /// 0：不需要
        /// 1：需要
        /// </summary>
        public int uGroup { get; set; }
    }
}
