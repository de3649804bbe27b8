namespace SELVOLIN.MSS.Model.Device
{
    using global::System.Collections.Generic;
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权部门表格返回主题
    /// </summary>
    public class AccreditDepartRelatedDevicePointBindResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public List<AccreditDepartRelatedDevicePointBindResponseTableData> data { get; set; }
    }

    /// <summary>
    /// 设备点授权部门表格返回-数据
    /// </summary>
    public class AccreditDepartRelatedDevicePointBindResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// 部门编号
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
