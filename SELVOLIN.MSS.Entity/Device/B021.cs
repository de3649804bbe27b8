using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Links a person to both a device and a device point through three int IDs, with no other
    /// data.
    /// </summary>
    public class B021 : EntityBase
    {
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }
    }
}
