/*
 * Wraps a building table query in the appKey, apiVersion and sign envelope. Its payload adds
 * nothing to BaseTableRequestModel, so it carries only paging and sort settings.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// @description：建筑-建筑-请求表格模型
    /// </summary>
    public class BuildingFloorRequestTableModel : BaseRequestModel
    {
        public BuildingFloorRequestTableData data { get; set; }

    }

    public class BuildingFloorRequestTableData : BaseTableRequestModel
    {

    }
}
