using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 建筑管理表 列表数据表格形式 请求参数
    /// </summary>
    public class BuildingFloorDataRequestAddModel : BaseRequestModel
    {
        /// <summary>
        /// The payload is a single building record. A009005 starts at 1, so a request that leaves
        /// out the flag adds an enabled building (0 delete, 1 enabled, 2 disabled). A009001 and
        /// A009007 are ints, so if they are left out they arrive as 0.
        /// </summary>
        public BuildingFloorDataRequestAddData data { get; set; }
    }

    /// <summary>
    /// 建筑管理表 列表数据表格形式 请求参数
    /// </summary>
    public class BuildingFloorDataRequestAddData
    {
        /// <summary>
        /// 建筑内码
        /// 
        /// </summary>
        [Display(Name = "建筑内码")]
        public int A009001 { get; set; }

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
        /// 显示序号
        /// 排序按照正序
        /// </summary>
        [Display(Name = "显示序号")]
        public int A009004 { get; set; }

        /// <summary>
        /// 上级建筑内码
        /// 
        /// </summary>
        [Display(Name = "上级建筑内码")]
        public int A009007 { get; set; }

        /// <summary>
        /// 有效标志
        /// 0-删除 1-启用 2-停用
        /// </summary>
        [Display(Name = "有效标志")]
        public int A009005 { get; set; } = 1;
    }
}
