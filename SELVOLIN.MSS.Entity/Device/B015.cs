using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Mirrors B014 for card deletion. It keeps the device, person, serial number, card, and
    /// door-group and time-period numbers, and has a DEL value in place of ADD and no validity
    /// field.
    /// </summary>
    public class B015 : EntityBase
    {
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "序列号")]
        public string B015001 { get; set; }

        [Display(Name = "卡号")]
        public string B015002 { get; set; }

        [Display(Name = "门控组编号")]
        public int B015003 { get; set; }

        [Display(Name = "时间段编号")]
        public int B015004 { get; set; }

        [Display(Name = "删除DEL值")]
        public int B015005 { get; set; }
    }
}
