namespace SELVOLIN.MSS.Model.Device
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权部门表格主题
    /// </summary>
    public class AccreditDevicePointRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public AccreditDevicePointRequestTableData data { get; set; }
    }

    /// <summary>
    /// 设备点授权部门表格-数据
    /// </summary>
    public class AccreditDevicePointRequestTableData : BaseTableRequestModel
    {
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
        /// 行政区域
        /// </summary>
        [Display(Name = "行政区域")]
        
        public string B016011 { get; set; }

        /// <summary>
        /// 厂区公司
        /// </summary>
        [Display(Name = "公司/厂区")]
        
        public string B016012 { get; set; }
    }
}
