/*
 * Request body that assigns administrators to a device, reusing the shared delete-by-ids payload
 * and adding the device record's id.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class DeviceInfoAuthPersonAdminRequestAddModel : BaseRequestModel
    {
        public DeviceInfoAuthPersonAdminRequestAddData data { get; set; }
    }

    public class DeviceInfoAuthPersonAdminRequestAddData : BaseRequestDataDeleteByIds
    {
        /// <summary>
        /// Plain int, so it reads 0 when the request omits it.
        /// </summary>
        [Display(Name = "设备表ID")]
        public int B002ID { get; set; }
    }
}
