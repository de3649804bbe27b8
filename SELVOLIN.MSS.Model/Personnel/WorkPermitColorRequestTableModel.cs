namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 工作证颜色主题表格模型
    /// </summary>
    public class WorkPermitColorRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// 数据
        /// </summary>
        public WorkPermitColorRequestTableData data { get; set; }
    }

    /// <summary>
    /// 工作证颜色表格-数据
    /// </summary>
    public class WorkPermitColorRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// 颜色名称
        /// </summary>
        [Display(Name = "颜色名称")]
        
        public string C026002 { get; set; }
    }
}
