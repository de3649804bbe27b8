/*
 * Paged query for device points, filtered by type, number, name and administrative region, all as
 * strings.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class DevicePointRequestTableModel : BaseRequestModel
    {
        public DevicePointRequestTableData data { get; set; }
    }

    /// <summary>
    /// Derives from the table-request base, so paging travels with these filters.
    /// </summary>
    public class DevicePointRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// The type is a string filter here, though stored records hold it as an int.
        /// </summary>
        [Display(Name = "设备点类型")]
        public string B016003 { get; set; }

        [Display(Name = "设备点编号")]
        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]
        public string B016002 { get; set; }

        [Display(Name = "行政区域")]
        public string B016011 { get; set; }
    }
}
