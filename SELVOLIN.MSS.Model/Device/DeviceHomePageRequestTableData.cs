/*
 * Carries the device status home page query. The outer model wraps one
 * DeviceHomePageRequestTableData in data, whose only criterion is the function type, given as a
 * string.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备管理平台-服务器维护-设备状态检测-首页请求条件
    /// </summary>
    public class DeviceHomePageRequestTableModel : BaseRequestModel
    {

        /// <summary>
        /// 数据
        /// </summary>
        public DeviceHomePageRequestTableData data { set; get; }
    }


    public class DeviceHomePageRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// 设备功能
        /// </summary>
        [Display(Name = "功能类型")]
        public string B002006 { get; set; }
    }
}
