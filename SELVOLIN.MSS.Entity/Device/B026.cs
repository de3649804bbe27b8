using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Holds per-device recognition feedback settings. It has an int name-prompt setting, reply
    /// texts for recognised people and for strangers, a voice-prompt setting and a stored-procedure
    /// name for custom replies.
    /// </summary>
    public class B026 : EntityBase
    {
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "识别提示姓名")]
        public int B026001 { get; set; }

        [Display(Name = "成功反馈内容")]
        public string B026002 { get; set; }

        [Display(Name = "陌生人反馈内容")]
        public string B026003 { get; set; }

        [Display(Name = "语音提示")]
        public int B026004 { get; set; }

        /// <summary>
        /// Only the procedure name is stored here, and this class does not call it.
        /// </summary>
        [Display(Name = "自定义回复存储过程名称")]
        public string B026005 { get; set; }
    }
}
