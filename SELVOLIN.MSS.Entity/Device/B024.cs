using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Links a person to a device point with an int association status and a time-period number,
    /// close to B019 but with a status in place of a source.
    /// </summary>
    public class B024 : EntityBase
    {
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "关联状态")]
        public int B024001 { get; set; }

        [Display(Name = "时段编号")]
        public int B024002 { get; set; }
    }
}
