using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// DepartInfoRequestAddModel
    /// </summary>
    public class DepartInfoRequestAddModel : BaseRequestModel
    {
        /// <summary>
        /// data
        /// </summary>
        public DepartInfoRequestAddData data { get; set; }
    }

    /// <summary>
    /// DepartInfoRequestAddData
    /// </summary>
    public class DepartInfoRequestAddData
    {
        /// <summary>
        /// 部门编号
        /// </summary>
        [Display(Name = "部门编号")]
        [IsRequired(true)]
        public string C001001 { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "部门名称")]
        [IsRequired(true)]
        public string C001002 { get; set; }

        /// <summary>
        /// 部门级别
        /// </summary>
        [Display(Name = "部门等级")]        
        public int C001003 { get; set; }

        /// <summary>
        /// 上级部门编号
        /// </summary>
        [Display(Name = "上级部门编号")]
        [IsRequired(true)]
        public string C001004 { get; set; }

        /// <summary>
        /// 有效标示
        /// </summary>
        [Display(Name = "有效标志")]
        [IsRequired(true)]
        public int C001005 { get; set; }

        /// <summary>
        /// 编制人数
        /// </summary>
        [Display(Name = "编制人数")]
        [IsRequired(true)]
        public int C001006 { get; set; }

        /// <summary>
        /// 实际人数
        /// </summary>
        [Display(Name = "实际人数")]
        public int C001007 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string C001008 { get; set; }

        /// <summary>
        /// 部门属性
        /// </summary>
        [Display(Name = "部门属性")]
        [IsRequired(true)]
        public int C001009 { get; set; }
        
    }
}
