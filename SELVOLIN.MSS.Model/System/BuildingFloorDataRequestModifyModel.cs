using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 建筑管理表 列表数据表格形式 请求参数
    /// </summary>
    public class BuildingFloorDataRequestModifyModel : BaseRequestModel
    {
        /// <summary>
        /// The record key comes from BaseRequestDataById. Only the name, level and flag can be
        /// changed here. A009005 starts at 1, so leaving it out sets the building to enabled rather
        /// than keeping its current flag.
        /// </summary>
        public BuildingFloorDataRequestModifyData data { get; set; }
    }

    /// <summary>
    /// 建筑管理表 列表数据表格形式 请求参数
    /// </summary>
    public class BuildingFloorDataRequestModifyData : BaseRequestDataById
    {
        /// <summary>
        /// 建筑名称
        /// 
        /// </summary>
        [Display(Name = "建筑名称")]
        [IsRequired]
        public string A009002 { get; set; }

        /// <summary>
        /// 等级
        /// 
        /// </summary>
        [Display(Name = "等级")]
        [IsRequired]
        public int A009003 { get; set; }

        /// <summary>
        /// 有效标志
        /// 0-删除 1-启用 2-停用
        /// </summary>
        [Display(Name = "有效标志")]
        public int A009005 { get; set; } = 1;
    }
}
