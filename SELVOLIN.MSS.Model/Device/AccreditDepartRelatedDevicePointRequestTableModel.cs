namespace SELVOLIN.MSS.Model.Device
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权部门表格主题
    /// </summary>
    public class AccreditDepartRelatedDevicePointRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public AccreditDepartRelatedDevicePointRequestTableData data { get; set; }
    }

    /// <summary>
    /// 设备点授权部门表格-数据
    /// </summary>
    public class AccreditDepartRelatedDevicePointRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// 部门ID
        /// </summary>
        [Display(Name = "部门ID")]
        
        public int C001ID { get; set; }

        /// <summary>
        /// 设备点编号
        /// </summary>
        [Display(Name = "设备点编号")]
        
        public string B016001 { get; set; }

        /// <summary>
        /// 设备点名称
        /// </summary>
        [Display(Name = "设备点名称")]
        
        public string B016002 { get; set; }

        /// <summary>
        /// 设备点类型
        /// </summary>
        [Display(Name = "设备点类型")]
        
        public string B016003 { get; set; }

        /// <summary>
        /// 全员标记
        /// </summary>
        [Display(Name = "全员标志")]
        
        public string B016016 { get; set; }

        /// <summary>
        /// 行政区域
        /// </summary>
        [Display(Name = "行政区域")]
        
        public string B016011 { get; set; }
    }
}
