/*
 * Carries a paged building query keyed by an A009007 value, wrapped in a BaseResponseModel
 * envelope.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// @description：建筑-建筑-请求图表模型
    /// </summary>
    public class BuildingFloorTreeRequestTableModel : BaseResponseModel
    {
        public BuildingFloorTreeRequestTableData data { get; set; }

    }

    public class BuildingFloorTreeRequestTableData : BaseTableRequestModel
    {
        [Display(Name = "上级建筑内码")]
        public int A009007 { get; set; }
    }
}
