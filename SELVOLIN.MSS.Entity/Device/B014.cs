using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Holds a card to add to a device for a person. It carries the serial number, card number,
    /// door-group and time-period numbers, an ADD value and a validity period.
    /// </summary>
    public class B014 : EntityBase
    {
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "序列号")]
        public string B014001 { get; set; }

        [Display(Name = "卡号")]
        public string B014002 { get; set; }

        [Display(Name = "门控组编号")]
        public int B014003 { get; set; }

        [Display(Name = "时间段编号")]
        public int B014004 { get; set; }

        [Display(Name = "增加ADD值")]
        public int B014005 { get; set; }

        /// <summary>
        /// Validity is a string, so its format is left to the code that fills it.
        /// </summary>
        [Display(Name = "有效期")]
        public string B014006 { get; set; }
    }
}
