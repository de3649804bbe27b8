using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Extends the shape of B022 to a specific device point and device. It holds a person, a type,
    /// start and end DateTime values, a remark, a restriction type and a status.
    /// </summary>
    public class B023 : EntityBase
    {
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }

        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "类型")]
        public int B023001 { get; set; }

        [Display(Name = "开始时间")]
        public global::System.DateTime B023002 { get; set; }

        [Display(Name = "结束时间")]
        public global::System.DateTime B023003 { get; set; }

        [Display(Name = "备注")]
        public string B023004 { get; set; }

        /// <summary>
        /// The restriction type is separate from the type in B023001, and this class enforces no
        /// range on either int.
        /// </summary>
        [Display(Name = "限权类型")]
        public int B023005 { get; set; }

        [Display(Name = "状态")]
        public int B023006 { get; set; }
    }
}
