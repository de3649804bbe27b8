namespace SELVOLIN.MSS.Model.Device
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权人员关联解除
    /// </summary>
    public class AccreditDevicePointPersonRequestRelatedSaveModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public AccreditDevicePointPersonRequestRelatedSaveData data { get; set; }
    }

    /// <summary>
    /// 设备点授权人员解除关联保存-数据
    /// </summary>
    public class AccreditDevicePointPersonRequestRelatedSaveData : BaseRequestDataDeleteByIds
    {
        /// <summary>
        /// 设备点ID
        /// </summary>
        [Display(Name = "设备点ID")]
        
        public int B016ID { get; set; }
    }
}
