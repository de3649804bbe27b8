using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Binds a device (B002ID) to a device point (B016ID). It also holds the device number, the
    /// door-group and time-period numbers, an all-staff flag and a remark.
    /// </summary>
    public class B017 : EntityBase
    {
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }

        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "设备编号")]
        public string B017001 { get; set; }

        [Display(Name = "门控机组")]
        public int B017002 { get; set; }

        [Display(Name = "时段编号")]
        public int B017003 { get; set; }

        /// <summary>
        /// The all-staff flag is an int, like B016016 on the device point.
        /// </summary>
        [Display(Name = "全员标志")]
        public int B017004 { get; set; }

        [Display(Name = "备注")]
        public string B017005 { get; set; }
    }
}
