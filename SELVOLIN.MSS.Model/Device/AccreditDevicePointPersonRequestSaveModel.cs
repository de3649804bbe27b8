namespace SELVOLIN.MSS.Model.Device
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权人员关联保存
    /// </summary>
    public class AccreditDevicePointPersonRequestSaveModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public AccreditDevicePointPersonRequestSaveData data { get; set; }
    }

    /// <summary>
    /// 设备点授权人员关联保存-数据
    /// </summary>
    public class AccreditDevicePointPersonRequestSaveData : BaseTableRequestModel
    {
        /// <summary>
        /// 人员编号
        /// </summary>
        [Display(Name = "人员编号")]
        
        public string B016ID { get; set; }
    }
}
