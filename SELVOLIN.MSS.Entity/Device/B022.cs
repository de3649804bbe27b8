using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Records a time-bounded entry for a person: a type, a start and end time, a remark and a
    /// status.
    /// </summary>
    public class B022 : EntityBase
    {
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "类型")]
        public int B022001 { get; set; }

        /// <summary>
        /// Nothing here checks that the end time falls after the start time.
        /// </summary>
        [Display(Name = "开始时间")]
        public global::System.DateTime B022002 { get; set; }

        [Display(Name = "结束时间")]
        public global::System.DateTime B022003 { get; set; }

        [Display(Name = "备注")]
        public string B022004 { get; set; }

        [Display(Name = "状态")]
        public int B022005 { get; set; }
    }
}
