namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 工作证颜色删除主题返回接口
    /// </summary>
    public class WorkPermitColorRequestDeleteModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public WorkPermitColorRequestDeleteData data { get; set; }
    }

    /// <summary>
    /// 工作证颜色删除节点
    /// </summary>
    public class WorkPermitColorRequestDeleteData
    {
        /// <summary>
        /// 节点ID
        /// </summary>
        public string Ids { get; set; }
    }
}
