/*
 * Paged table response for authorization records, where each row pairs a serial number with its
 * authorization code.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class DeviceInfoAuthInfoResponseTableModel: BaseTableResponseModel
    {
        /// <summary>
        /// Holds a single data object, not a list, even though the base is the table response.
        /// </summary>
        public DeviceInfoAuthInfoResponseTableData data { get; set; }
    }

    /// <summary>
    /// 成功时返回的数据
    /// </summary>
    public class DeviceInfoAuthInfoResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// String, so the serial number keeps its text form.
        /// </summary>
        [Display(Name = "序列号")]
        public string B002004 { get; set;}

        [Display(Name = "授权码")]
        public string B002005 { get; set; }
    }
}
