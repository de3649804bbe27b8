namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 工作证模板表格返回数据
    /// </summary>
    public class WorkPermitRequestModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public WorkPermitRequestData data { get; set; }
    }

    /// <summary>
    /// 工作证模板表格-数据
    /// </summary>
    public class WorkPermitRequestData
    {
        /// <summary>
        /// 模板数据
        /// </summary>
        public string C025004 { get; set; }
    }
}
