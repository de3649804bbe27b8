namespace SELVOLIN.MSS.Model.Device
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权解除部门主题关联接口
    /// </summary>
    public class AccreditDevicePointRelatedDepartRequestModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public AccreditDevicePointRelatedDepartRequestData data { get; set; }
    }

    /// <summary>
    /// 设备点授权使用部门解绑-数据
    /// </summary>
    public class AccreditDevicePointRelatedDepartRequestData : BaseRequestDataDeleteByIds
    {
        /// <summary>
        /// 设备点ID
        /// </summary>
        [Display(Name = "设备点ID")]
        
        public int B016ID { get; set; }
    }
}
