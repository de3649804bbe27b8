using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    #region -- 列表数据表格形式 响应参数 --

    /// <summary>
    /// 建筑管理表 列表数据表格形式 响应参数
    /// </summary>
    public class BuildingFloorDataResponseByIdModel : BaseResponseModel
    {
        /// <summary>
        /// This holds one record from a lookup by key, not a list.
        /// </summary>
        public BuildingFloorDataResponseByIdData data { get; set; }
    }

    /// <summary>
    /// 建筑管理表 列表数据表格形式 响应参数
    /// </summary>
    public class BuildingFloorDataResponseByIdData : BaseResponseDataID
    {
        /// <summary>
        /// 建筑名称
        /// 
        /// </summary>
        [Display(Name = "建筑名称")]
        public string A009002 { get; set; }
    }

    #endregion
}
