/*
 * Models a menu function assignment tree. The request names a parent code (CodeNum) and an
 * operator (A004ID). The response is a list of OperatorInfoAllotMenuFunctionTreeResponseData
 * nodes. Each node inherits the label form of a menu entry and nests child nodes of its own type,
 * so a whole tree travels in one list. OperatorInfoAllotMenuFunctionTreeResponseItem has the same
 * menu fields as the label form, with two differences: the Chinese name is A001001 instead of
 * label, and it adds A005001, shown as whether the menu can be assigned. A001002 holds the parent
 * menu number, A001008 the menu's own number and A001009 its sort order.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace SELVOLIN.MSS.Model.System
{
    public class OperatorInfoAllotMenuFunctionTreeRequestModel : BaseRequestModel
    {
        public OperatorInfoAllotMenuFunctionTreeRequestData data { get; set; }
    }
    /// <summary>
    /// Both members are value-type ints, so an omitted value stays 0 rather than null.
    /// </summary>
    public class OperatorInfoAllotMenuFunctionTreeRequestData
    {
        /// <summary>
        /// A001007
        /// </summary>
        [Display(Name = "上级编码")]
        public int CodeNum { get; set; }

        /// <summary>
        /// Sent together with CodeNum to choose whose tree is returned.
        /// </summary>
        public int A004ID { get; set; }

    }
    public class OperatorInfoAllotMenuFunctionTreeResponseModel : BaseResponseModel
    {
        public List<OperatorInfoAllotMenuFunctionTreeResponseData> data { get; set; }
    }
    /// <summary>
    /// Recursive node: it inherits the label, names, flags and numbers, then adds its children and
    /// a check state.
    /// </summary>
    public class OperatorInfoAllotMenuFunctionTreeResponseData:OperatorInfoAllotMenuFunctionTreeResponseItemLabel
    {
        /// <summary>
        /// Has no initializer, so it is null until something assigns a list.
        /// </summary>
        public List<OperatorInfoAllotMenuFunctionTreeResponseData> children { get; set; }
        /// <summary>
        /// Holds the node's check state as an int, not a bool.
        /// </summary>
        public int IsCheck { get; set; }
    }
    /// <summary>
    ///  菜单信息
    /// </summary>
    public class OperatorInfoAllotMenuFunctionTreeResponseItem : BaseResponseDataID
    {
        /// <summary>
        /// A001001
        /// </summary>
        [Display(Name = "菜单中文名称")]
        public string A001001 { get; set; }
        /// <summary>
        /// A005001
        /// </summary>
        [Display(Name = "是否可分配")]
        public int A005001 { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [Display(Name = "菜单英文名称")]
        public string A001001_EN { get; set; }

        /// <summary>
        /// 繁体名称
        /// </summary>
        [Display(Name = "菜单繁体名称")]
        public string A001001_ZH_TW { get; set; }


        /// <summary>
        ///上级菜单ID
        /// </summary>
        [Display(Name = "上级菜单编号")]
        public int A001002 { get; set; }

        /// <summary>
        /// 是否可用，0表示可用，1表示不可用
        /// </summary>
        [Display(Name = "是否设置权限")]
        public int A001003 { get; set; }

        /// <summary>
        /// 没权限是否显示，0表示显示，1表示不显示
        /// </summary>
        [Display(Name = "没权限是否显示")]
        public int A001006 { get; set; }

        /// <summary>
        /// 菜单编号
        /// </summary>
        [Display(Name = "菜单编号")]
        public int A001008 { get; set; }

        /// <summary>
        /// 排序编号
        /// </summary>
        [Display(Name = "排序编号")]
        public int A001009 { get; set; }
    }
    /// <summary>
    ///  菜单信息
    /// </summary>
    public class OperatorInfoAllotMenuFunctionTreeResponseItemLabel : BaseResponseDataID
    {
        /// <summary>
        /// 名称
        /// </summary>
        [Display(Name = "菜单中文名称")]
        public string label { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        [Display(Name = "菜单英文名称")]
        public string A001001_EN { get; set; }

        /// <summary>
        /// 繁体名称
        /// </summary>
        [Display(Name = "菜单繁体名称")]
        public string A001001_ZH_TW { get; set; }


        /// <summary>
        ///上级菜单ID
        /// </summary>
        [Display(Name = "上级菜单编号")]
        public int A001002 { get; set; }

        /// <summary>
        /// 是否可用，0表示可用，1表示不可用
        /// </summary>
        [Display(Name = "是否设置权限")]
        public int A001003 { get; set; }

        /// <summary>
        /// 没权限是否显示，0表示显示，1表示不显示
        /// </summary>
        [Display(Name = "没权限是否显示")]
        public int A001006 { get; set; }

        /// <summary>
        /// 菜单编号
        /// </summary>
        [Display(Name = "菜单编号")]
        public int A001008 { get; set; }

        /// <summary>
        /// 排序编号
        /// </summary>
        [Display(Name = "排序编号")]
        public int A001009 { get; set; }
    }
}
