using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    /// <summary>
    /// C007-人员状态履历表
    /// </summary>
    public class C007 : EntityBase
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        /// <summary>
        /// 操作类型
        /// </summary>
        [Display(Name = "操作类型")]
        public int C007001 { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        [Display(Name = "操作人")]
        public string C007002 { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        [Display(Name = "操作时间")]
        public DateTime C007003 { get; set; }

        /// <summary>
        /// 原因
        /// </summary>
        [Display(Name = "原因")]
        public string C007004 { get; set; }

        /// <summary>
        /// Parameterless constructor. Operation type starts at 0 and operation time C007003 at
        /// DateTime.MinValue, so a row saved without setting the time cannot be told apart by a
        /// null check.
        /// </summary>
        public C007()
        { }

    }
}
