/*
 * Dictionary entry with an owning template, a stored value, display names in three languages, a
 * display order, an identifying code, a tree code, a valid flag, a remark, its own number, a
 * parent number and an initial-data flag.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.System
{
    public class A008 : EntityBase
    {
        [Display(Name = "所属模板")]
        public int A008001 { get; set; }

        /// <summary>
        /// A008002 is the value kept in the database, while the A008003 variants are used only for
        /// display.
        /// </summary>
        [Display(Name = "字典数据库值")]
        public string A008002 { get; set; }

        [Display(Name = "字典显示中文名称")]
        public string A008003 { get; set; }

        [Display(Name = "字典显示英文名称")]
        public string A008003_EN { get; set; }

        [Display(Name = "字典显示繁体名称")]
        public string A008003_ZH_TW { get; set; }

        [Display(Name = "显示序号")]
        public int A008004 { get; set; }

        [Display(Name = "字典识别码")]
        public string A008005 { get; set; }

        [Display(Name = "树形结构识别码")]
        public string A008006 { get; set; }

        [Display(Name = "有效标志")]
        public int A008007 { get; set; }

        [Display(Name = "备注")]
        public string A008008 { get; set; }

        [Display(Name = "字典编号")]
        public int A008009 { get; set; }

        /// <summary>
        /// The parent dictionary number is a non-nullable int, so an entry whose parent is never
        /// set holds the default 0.
        /// </summary>
        [Display(Name = "上级字典编号")]
        public int A008010 { get; set; }

        [Display(Name = "初始数据")]
        public int A008011 { get; set; }
    }
}
