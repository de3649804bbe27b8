using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.System
{
    #region -- 字典树形数据形式 响应参数 --

    /// <summary>
    /// 建筑管理表 字典树形数据形式 响应参数
    /// </summary>
    public class BuildingFloorDataTreeResponseModel : BaseResponseModel
    {
        /// <summary>
        /// These are the top-level nodes of the building tree. Each node carries its own sub-nodes
        /// in children.
        /// </summary>
        public List<BuildingFloorDataTreeResponseData> data { get; set; }
    }

/// <summary>
    /// 建筑管理表 字典树形数据形式 响应参数(响应数据内容)
    /// </summary>
    public class BuildingFloorDataTreeResponseData : BuildingFloorDataTreeResponseItem
    {
        /// <summary>
        /// Children use the same type as their parent, so the tree can nest to any depth. Each
        /// child's A009007 names its parent building.
        /// </summary>
        public List<BuildingFloorDataTreeResponseData> children { get; set; }
    }
    /// <summary>
    /// 建筑管理表 字典树形数据形式 响应参数(响应数据内容)
    /// </summary>
    public class BuildingFloorDataTreeResponseItem : BaseResponseDataID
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
        public string label { get; set; }

        /// <summary>
        /// 等级
        /// 
        /// </summary>
        [Display(Name = "等级")]
        public int A009003 { get; set; }

        /// <summary>
        /// 备注
        /// 
        /// </summary>
        [Display(Name = "备注")]
        public string A009006 { get; set; }

        /// <summary>
        /// 上级建筑内码
        /// 
        /// </summary>
        [Display(Name = "上级建筑内码")]
        public int A009007 { get; set; }
    }
    #endregion
}
