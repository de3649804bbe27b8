/*
 * Menu item with names in simplified Chinese, English and traditional Chinese, a parent menu
 * number, permission and hide-without-permission flags, route data, an interface path, a remark,
 * its own menu number and a sort order.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.System
{
    public class A001 : EntityBase
    {
        [Display(Name = "菜单中文名称")]
        public string A001001 { get; set; }

        [Display(Name = "菜单英文名称")]
        public string A001001_EN { get; set; }

        [Display(Name = "菜单繁体名称")]
        public string A001001_ZH_TW { get; set; }

        /// <summary>
        /// The parent is an int menu number, the same kind of value as A001008, and is kept apart
        /// from the inherited ID key.
        /// </summary>
        [Display(Name = "上级菜单编号")]
        public int A001002 { get; set; }

        [Display(Name = "是否设置权限")]
        public int A001003 { get; set; }

        [Display(Name = "路由数据")]
        public string A001004 { get; set; }

        [Display(Name = "接口路径")]
        public string A001005 { get; set; }

        [Display(Name = "没权限是否显示")]
        public int A001006 { get; set; }

        [Display(Name = "备注")]
        public string A001007 { get; set; }

        [Display(Name = "菜单编号")]
        public int A001008 { get; set; }

        [Display(Name = "排序编号")]
        public int A001009 { get; set; }
    }
}
