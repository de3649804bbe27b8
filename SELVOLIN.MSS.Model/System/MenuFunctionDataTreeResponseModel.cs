using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.System
{
    #region -- 字典树形数据形式 响应参数 --

    /// <summary>
    /// 权限功能菜单表 字典树形数据形式 响应参数
    /// </summary>
    public class MenuFunctionDataTreeResponseModel : BaseResponseModel
    {
        /// <summary>
        /// These are the top-level menu nodes. On these nodes the Chinese name is sent as label
        /// rather than A001001.
        /// </summary>
        public List<MenuFunctionDataTreeResponseData> data { get; set; }
    }

/// <summary>
    /// 权限功能菜单表 字典树形数据形式 响应参数(响应数据内容)
    /// </summary>
    public class MenuFunctionDataTreeResponseData : MenuFunctionDataTreeResponseItem
    {
        /// <summary>
        /// Children use the same type as their parent, and each child's A001002 holds its parent's
        /// A001008.
        /// </summary>
        public List<MenuFunctionDataTreeResponseData> children { get; set; }
    }
    /// <summary>
    /// 权限功能菜单表 字典树形数据形式 响应参数(响应数据内容)
    /// </summary>
    public class MenuFunctionDataTreeResponseItem : BaseResponseDataID
    {
        /// <summary>
        /// 菜单中文名称
        /// 
        /// </summary>
        [Display(Name = "菜单中文名称")]
        public string label { get; set; }

        /// <summary>
        /// 菜单英文名称
        /// 
        /// </summary>
        [Display(Name = "菜单英文名称")]
        public string A001001_EN { get; set; }

        /// <summary>
        /// 菜单繁体名称
        /// 
        /// </summary>
        [Display(Name = "菜单繁体名称")]
        public string A001001_ZH_TW { get; set; }

        /// <summary>
        /// 菜单上级编号
        /// 
        /// </summary>
        [Display(Name = "菜单上级编号")]
        public int A001002 { get; set; }

        /// <summary>
        /// 菜单编号
        /// 
        /// </summary>
        [Display(Name = "菜单编号")]
        public int A001008 { get; set; }
    }
    #endregion
}
