/*
 * Export request for device points. The same filter set as the table query sits on the
 * export-fields base.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class DevicePointRequestExportModel : BaseRequestModel
    {
        public DevicePointRequestExportData data { get; set; }
    }

    /// <summary>
    /// The export-fields base supplies the export part, and the filters below narrow which points
    /// go out.
    /// </summary>
    public class DevicePointRequestExportData : BaseRequestDataExportFields
    {
        [Display(Name = "设备点编号")]
        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]
        public string B016002 { get; set; }

        [Display(Name = "行政区域")]
        public string B016011 { get; set; }

        /// <summary>
        /// The point type filter is a string here, though add and by-id use an int.
        /// </summary>
        [Display(Name = "设备点类型")]
        public string B016003 { get; set; }
    }
}
