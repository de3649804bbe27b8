namespace SELVOLIN.MSS.Model.Device
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权部门关联保存
    /// </summary>
    public class AccreditDepartDevicePointRequestRelatedSaveModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public AccreditDepartDevicePointRequestRelatedSaveData data { get; set; }
    }

    /// <summary>
    /// 设备点授权部门关联保存-数据
    /// </summary>
    public class AccreditDepartDevicePointRequestRelatedSaveData : BaseRequestDataDeleteByIds
    {
        /// <summary>
        /// 部门ID
        /// </summary>
        [Display(Name = "部门ID")]
        
        public int C001ID { get; set; }
    }
}
