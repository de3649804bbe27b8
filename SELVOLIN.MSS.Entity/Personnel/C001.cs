/*
 * Department record with a code, name, level, the code of its parent department, a validity flag,
 * planned and actual headcount, a remark and an attribute code.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    public class C001 : EntityBase
    {
        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        [Display(Name = "部门等级")]
        public int C001003 { get; set; }

        /// <summary>
        /// The parent is referenced by its department code string, the same kind of value as
        /// C001001, not by the inherited integer ID.
        /// </summary>
        [Display(Name = "上级部门编号")]
        public string C001004 { get; set; }

        [Display(Name = "有效标志")]
        public int C001005 { get; set; }

        [Display(Name = "编制人数")]
        public int C001006 { get; set; }

        [Display(Name = "实际人数")]
        public int C001007 { get; set; }

        [Display(Name = "备注")]
        public string C001008 { get; set; }

        [Display(Name = "部门属性")]
        public int C001009 { get; set; }
    }
}
