/*
 * Shapes the paged building list. It combines the page counters from BaseTableResponseModel with a
 * list of rows, and each row carries A009001, A009002, A009003 and A009007.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// @description：建筑-建筑-响应表格模型
    /// </summary>
    public class BuildingFloorResponseTableModel : BaseTableResponseModel
    {
        public List<BuildingFloorResponseTableData> data { get; set; }
    }

    /// <summary>
    /// Rows also inherit ID from BaseResponseDataID, next to A009001. Nothing in the model ties the
    /// two values together.
    /// </summary>
    public class BuildingFloorResponseTableData : BaseResponseDataID
    {
        [Display(Name = "建筑内码")]
        public int A009001 { get; set; }

        [Display(Name = "建筑名称")]
        public string A009002 { get; set; }

        [Display(Name = "等级")]
        public int A009003 { get; set; }

        [Display(Name = "上级建筑内码")]
        public int A009007 { get; set; }

    }
}
