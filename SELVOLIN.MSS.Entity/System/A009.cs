/*
 * Building node with its own number, name, level, display order, valid flag, remark and parent
 * building number, so the tree is linked by number rather than by ID.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.System
{
    public class A009 : EntityBase
    {
        [Display(Name = "建筑编号")]
        public int A009001 { get; set; }

        [Display(Name = "建筑名称")]
        public string A009002 { get; set; }

        [Display(Name = "等级")]
        public int A009003 { get; set; }

        [Display(Name = "显示序号")]
        public int A009004 { get; set; }

        [Display(Name = "有效标志")]
        public int A009005 { get; set; }

        [Display(Name = "备注")]
        public string A009006 { get; set; }

        /// <summary>
        /// The parent building number is non-nullable and defaults to 0 when it is not set.
        /// </summary>
        [Display(Name = "上级建筑编号")]
        public int A009007 { get; set; }
    }
}
