namespace SELVOLIN.MSS.Model.Device
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权部门解除关联主题
    /// </summary>
    public class AccreditDepartDevicePointRequestDeleteModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public AccreditDepartDevicePointRequestDeleteData data { get; set; }
    }

    /// <summary>
    /// 设备点授权部门解除关联-数据
    /// </summary>
    public class AccreditDepartDevicePointRequestDeleteData
    {
        /// <summary>
        /// 设备点ID
        /// </summary>
        [Display(Name = "设备点ID")]
        
        public int B016ID { get; set; }

        /// <summary>
        /// 部门ID
        /// </summary>
        [Display(Name = "部门ID")]
        
        public int C001ID { get; set; }
    }
}
