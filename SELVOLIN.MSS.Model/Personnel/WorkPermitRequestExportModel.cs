namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 工作证模板导出主题
    /// </summary>
    public class WorkPermitRequestExportModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public WorkPermitRequestExportData data { get; set; }
    }

    /// <summary>
    /// 工作证模板导出数据
    /// </summary>
    public class WorkPermitRequestExportData : BaseRequestDataExportFields
    {
    }
}
