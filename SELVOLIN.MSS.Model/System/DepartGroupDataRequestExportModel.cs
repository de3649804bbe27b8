using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 部门组表 列表数据导出 请求参数
    /// </summary>
    public class DepartGroupDataRequestExportModel : BaseRequestModel
    {
        /// <summary>
        /// Every filter here is a string, including the two times, unlike the DateTime? fields in
        /// the response types. The exported column choice comes from BaseRequestDataExportFields.
        /// </summary>
        public DepartGroupDataRequestExportData data { get; set; }
    }

    /// <summary>
    /// 部门组表 列表数据导出 请求参数
    /// </summary>
    public class DepartGroupDataRequestExportData : BaseRequestDataExportFields
    {
        /// <summary>
        /// 部门组名称
        /// 
        /// </summary>
        [Display(Name = "部门组名称")]
        public string A002001 { get; set; }

        /// <summary>
        /// 部门组说明
        /// 
        /// </summary>
        [Display(Name = "部门组说明")]
        public string A002002 { get; set; }

        /// <summary>
        /// 创建人
        /// 
        /// </summary>
        [Display(Name = "创建人")]
        public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// 
        /// </summary>
        [Display(Name = "创建时间")]
        public string CreateTime { get; set; }

        /// <summary>
        /// 修改人
        /// 
        /// </summary>
        [Display(Name = "修改人")]
        public string Updater { get; set; }

        /// <summary>
        /// 修改时间
        /// 
        /// </summary>
        [Display(Name = "修改时间")]
        public string UpdateTime { get; set; }
    }
}
