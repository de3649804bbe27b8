using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Authorises a whole department (C001ID) on a device point for a time-period number, as B019
    /// does for one person.
    /// </summary>
    public class B020 : EntityBase
    {
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }

        [Display(Name = "部门ID")]
        public int C001ID { get; set; }

        [Display(Name = "时段编号")]
        public int B020001 { get; set; }
    }
}
