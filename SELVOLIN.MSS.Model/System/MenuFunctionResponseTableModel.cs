using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.System
{
    #region -- 列表数据表格形式 响应参数 --

    /// <summary>
    /// 权限功能菜单表 列表数据表格形式 响应参数
    /// </summary>
    public class MenuFunctionResponseTableModel: BaseTableResponseModel
    {
        /// <summary>
        /// This holds one page of menu rows. A001002 holds the parent menu's A001008.
        /// </summary>
        public List<MenuFunctionResponseTableData> data { get; set; }
    }

    /// <summary>
    /// 权限功能菜单表 列表数据表格形式 响应参数
    /// </summary>
    public class MenuFunctionResponseTableData: BaseResponseDataID
    {
        /// <summary>
        /// 菜单中文名称
        /// 
        /// </summary>
        [Display(Name = "菜单中文名称")]
        public string A001001 { get; set; }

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
