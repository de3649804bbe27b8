namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 工作证模版删除主题返回接口
    /// </summary>
    public class WorkPermitRequestDeleteModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public WorkPermitRequestDeleteData data { get; set; }
    }

    /// <summary>
    /// 工作证模版删除节点
    /// </summary>
    public class WorkPermitRequestDeleteData
    {
        /// <summary>
        /// 节点ID
        /// </summary>
        public string Ids { get; set; }
    }
}
