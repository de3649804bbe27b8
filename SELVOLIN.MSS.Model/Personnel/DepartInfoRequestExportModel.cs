using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Model;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// DepartInfoRequestExportModel
    /// </summary>
    public class DepartInfoRequestExportModel:BaseRequestModel
    {
        /// <summary>
        /// data
        /// </summary>
        public DepartInfoRequestExportData data { get; set; }
    }

    /// <summary>
    /// DepartInfoRequestExportData
    /// </summary>
    public class DepartInfoRequestExportData : BaseRequestDataExportFields
    {
        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "部门名称")]        
        public string C001002 { get; set; }        
    }
}
