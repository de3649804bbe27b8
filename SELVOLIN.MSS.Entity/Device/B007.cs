/*
 * Holds one device–person assignment, linking a device by B002ID and a person by C002ID. It
 * carries the device serial number, the door-group and time-period numbers, a fingerprint download
 * count, and the card, administrator and face flags.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    public class B007 : EntityBase
    {
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "设备序列号")]
        public string B007001 { get; set; }

        [Display(Name = "门控组编号")]
        public int B007002 { get; set; }

        [Display(Name = "时间段编号")]
        public int B007003 { get; set; }

        [Display(Name = "下载指纹数")]
        public int B007004 { get; set; }

        /// <summary>
        /// The three flags are strings, not booleans, and this class sets no format for them.
        /// </summary>
        [Display(Name = "下载卡标志")]
        public string B007005 { get; set; }

        [Display(Name = "管理员标志")]
        public string B007006 { get; set; }

        [Display(Name = "人脸标志")]
        public string B007007 { get; set; }
    }
}
