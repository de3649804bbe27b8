using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Authorises one person on one device point for a time-period number. An int code records
    /// where the authorisation came from.
    /// </summary>
    public class B019 : EntityBase
    {
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "时段编号")]
        public int B019001 { get; set; }

        [Display(Name = "授权来源")]
        public int B019002 { get; set; }
    }
}
