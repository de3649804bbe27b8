/*
 * Advanced settings for one device: recognition name prompt, success and stranger feedback text,
 * voice prompt and a stored procedure name for custom replies.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// The wrapper derives from BaseResponseModel while its payload derives from BaseRequestDataID.
    /// </summary>
    public class RDeviceInfoAdvancedRequestModel : BaseResponseModel
    {
        public RDeviceInfoAdvancedRequestData data { get; set; }
    }

    public class RDeviceInfoAdvancedRequestData : BaseRequestDataID
    {
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        /// <summary>
        /// An int despite its label, so it holds a setting code rather than a name.
        /// </summary>
        [Display(Name = "识别提示姓名")]
        public int B026001 { get; set; }

        [Display(Name = "成功反馈内容")]
        public string B026002 { get; set; }

        [Display(Name = "陌生人反馈内容")]
        public string B026003 { get; set; }

        /// <summary>
        /// The voice prompt setting is an int code.
        /// </summary>
        [Display(Name = "语音提示")]
        public int B026004 { get; set; }

        /// <summary>
        /// Holds the name of the stored procedure that gives the custom reply, as text.
        /// </summary>
        [Display(Name = "自定义回复存储过程名称")]
        public string B026005 { get; set; }
    }

}
