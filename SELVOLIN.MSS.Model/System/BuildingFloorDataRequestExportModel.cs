/*
 * Wraps an export request for buildings. The payload inherits fieldKeys and fieldNames from
 * BaseRequestDataExportFields and adds an A009002 string labelled by its Display attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// @description：导出-建筑.建筑-请求模型
    /// </summary>
    public class BuildingFloorDataRequestExportModel : BaseRequestModel
    {
        public BuildingFloorDataRequestExportData data { get; set; }

    }

    public class BuildingFloorDataRequestExportData: BaseRequestDataExportFields
    {
        [Display(Name = "建筑名称")]
        public string A009002 { get; set; }
          
    }

}
