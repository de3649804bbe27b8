using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Logs an alarm raised at a device point and device. It records the alarm receiver, the alarm
    /// type and time, how the alarm was handled (status, time, handler) and an abnormality reason.
    /// </summary>
    public class B025 : EntityBase
    {
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }

        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "接警员")]
        public string B025001 { get; set; }

        [Display(Name = "报警类型")]
        public int B025002 { get; set; }

        [Display(Name = "报警时间")]
        public global::System.DateTime B025003 { get; set; }

        [Display(Name = "处理状态")]
        public int B025004 { get; set; }

        /// <summary>
        /// Handling time is a non-nullable DateTime, so an unhandled alarm still holds a value,
        /// DateTime.MinValue by default.
        /// </summary>
        [Display(Name = "处理时间")]
        public global::System.DateTime B025005 { get; set; }

        [Display(Name = "处理员")]
        public string B025006 { get; set; }

        [Display(Name = "异常原因")]
        public string B025007 { get; set; }
    }
}
