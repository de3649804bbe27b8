namespace SELVOLIN.MSS.Model.Device
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权解除使用部门主题关联接口
    /// </summary>
    public class AccreditDevicePointDepartInfoRequestRelatedModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public AccreditDevicePointDepartInfoRequestRelatedData data { get; set; }
    }

    /// <summary>
    /// 设备点授权与使用部门解绑-请求-数据
    /// </summary>
    public class AccreditDevicePointDepartInfoRequestRelatedData : BaseRequestDataDeleteByIds
    {
        /// <summary>
        /// 设备点ID
        /// </summary>
        [Display(Name = "设备点ID")]
        
        public int B016ID { get; set; }
    }
}
