/*
 * Paged filter for the devices that can be linked to a device point. All filters are strings,
 * including IP, status fields, series, model and the authorization state, so an empty or null
 * value can stand for no filter.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class DevicePointDeviceInfoRequestTableModel : BaseRequestModel
    {
        public DevicePointDeviceInfoRequestTableData data { get; set; }
    }

    /// <summary>
    /// Derives from the table-request base, so paging sits with these filters.
    /// </summary>
    public class DevicePointDeviceInfoRequestTableData : BaseTableRequestModel
    {
        [Display(Name = "设备编号")]
        public string B002001 { get; set; }

        [Display(Name = "设备名称")]
        public string B002002 { get; set; }

        [Display(Name = "序列号")]
        public string B002004 { get; set; }

        [Display(Name = "功能类型")]
        public string B002006 { get; set; }

        [Display(Name = "设备IP")]
        public string B002008 { get; set; }

        /// <summary>
        /// Enable status and network status are separate text filters.
        /// </summary>
        [Display(Name = "启用状态")]
        public string B002019 { get; set; }

        [Display(Name = "网络状态")]
        public string B002021 { get; set; }

        [Display(Name = "设备系列")]
        public string B002022 { get; set; }

        [Display(Name = "设备型号")]
        public string B002023 { get; set; }

        /// <summary>
        /// Authorization state is given as text like the other filters.
        /// </summary>
        [Display(Name = "授权状态")]
        public string IsAuthorize { get; set; }
    }
}
