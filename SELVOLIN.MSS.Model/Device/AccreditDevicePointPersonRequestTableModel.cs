namespace SELVOLIN.MSS.Model.Device
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权关联人员表格主题
    /// </summary>
    public class AccreditDevicePointPersonRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public AccreditDevicePointPersonRequestTableData data { get; set; }
    }

    /// <summary>
    /// 设备点授权部门表格-数据
    /// </summary>
    public class AccreditDevicePointPersonRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// 设备点ID
        /// </summary>
        [Display(Name = "设备点ID")]
        
        public int B016ID { get; set; }

        /// <summary>
        /// 人员编号
        /// </summary>
        [Display(Name = "人员编号")]
        
        public string C002001 { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [Display(Name = "姓名")]
        
        public string C002002 { get; set; }

        /// <summary>
        /// 部门ID
        /// </summary>
        [Display(Name = "部门编号")]
        
        public string C001001 { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "部门名称")]
        
        public string C001002 { get; set; }
    }
}
