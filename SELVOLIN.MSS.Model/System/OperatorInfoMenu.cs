/*
 * Models the menu tree for one operator. The request pairs A004ID with an IsAdmin code of 1, 2 or
 * 3. The response is a list of OperatorInfoMenuTreeResponseData nodes, each holding the label form
 * of a menu plus its children, IsCheck and A005001. OperatorInfoMenuTreeResponseItem is the flat
 * form, with the Chinese name in A001001. OperatorInfoMenuTreeResponseItemLabel holds the same
 * fields but puts the name in label. OperatorInfoMenuTreeResponseItem2 adds IsCheck to the flat
 * form. A001002 points to the parent menu number, A001008 is the menu's own number and A001009 its
 * sort order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace SELVOLIN.MSS.Model.System
{
    public class OperatorInfoMenuRequestModel : BaseRequestModel
    {
        public OperatorInfoMenuRequestData data { get; set; }
    }
    /// <summary>
    /// Both values are ints, so each defaults to 0 when absent; 0 is outside the documented IsAdmin
    /// codes.
    /// </summary>
    public class OperatorInfoMenuRequestData
    {
        public   Int32 A004ID { get; set; }
        /// <summary>
        /// 1 超级管理员 2 普通用户 3 admin
        /// </summary>
        public int IsAdmin { get; set; }
    }
    public class OperatorInfoMenuTreeResponseModel : BaseResponseModel
    {
        public List<OperatorInfoMenuTreeResponseData> data { get; set; }
    }
    /// <summary>
    /// Recursive node: the label fields plus children, a check state and A005001.
    /// </summary>
    public class OperatorInfoMenuTreeResponseData:OperatorInfoMenuTreeResponseItemLabel
    {
        /// <summary>
        /// Null until assigned; there is no initializer.
        /// </summary>
        public List<OperatorInfoMenuTreeResponseData> children { get; set; }
        public int IsCheck { get; set; }
        /// <summary>
        /// Sits on the tree node here, whereas the allot-function tree puts A005001 on its flat
        /// item, with the display name for whether a menu can be assigned.
        /// </summary>
        public int A005001 { get; set; }
    }
    /// <summary>
    /// Flat menu row with a check state, matching the IsCheck of tree nodes.
    /// </summary>
    public class OperatorInfoMenuTreeResponseItem2: OperatorInfoMenuTreeResponseItem { 
        public int IsCheck { get; set; }
    }
    /// <summary>
    ///  菜单列表
    /// </summary>
    public class OperatorInfoMenuTreeResponseItem : BaseResponseDataID
    {
        /// <summary>
        /// 名称
        /// </summary>
        [Display(Name = "菜单中文名称")]
        public string A001001 { get; set; }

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
    /// <summary>
    ///  菜单列表
    /// </summary>
    public class OperatorInfoMenuTreeResponseItemLabel : BaseResponseDataID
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
