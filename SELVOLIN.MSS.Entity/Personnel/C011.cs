using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    /// <summary>
    /// C011-离场名单表
    /// </summary>
    public class C011 : EntityBase
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        /// <summary>
        /// 原因
        /// </summary>
        [Display(Name = "原因")]
        public string C011001 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string C011002 { get; set; }

        /// <summary>
        /// Parameterless constructor. A new record holds only C002ID 0 and null reason and remark
        /// strings.
        /// </summary>
        public C011()
        { }

    }
}
