namespace SELVOLIN.MSS.Model.Device
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权部门绑定请求主题
    /// </summary>
    public class AccreditDepartRelatedDevicePointBindRequestModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public AccreditDepartRelatedDevicePointBindRequestData data { get; set; }
    }

    /// <summary>
    /// 设备点授权部门绑定请求-数据
    /// </summary>
    public class AccreditDepartRelatedDevicePointBindRequestData
    {
        /// <summary>
        /// 设备点类型
        /// </summary>
        [Display(Name = "设备点类型")]
        
        public int B016003 { get; set; }
    }
}
