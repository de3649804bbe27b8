using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    /// <summary>
    /// C010-人员信息变更表
    /// </summary>
    public class C010 : EntityBase
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        /// <summary>
        /// 变更类型
        /// </summary>
        [Display(Name = "变更类型")]
        public int C010001 { get; set; }

        /// <summary>
        /// 变更前
        /// </summary>
        [Display(Name = "变更前")]
        public string C010002 { get; set; }

        /// <summary>
        /// 变更后
        /// </summary>
        [Display(Name = "变更后")]
        public string C010003 { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        [Display(Name = "状态")]
        public int C010004 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string C010005 { get; set; }

        /// <summary>
        /// Parameterless constructor. Change type and status start at 0, and the before and after
        /// values are free strings with no format enforced here.
        /// </summary>
        public C010()
        { }

    }
}
