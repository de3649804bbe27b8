/*
 * Request body that sends one authorization code for an existing device record, wrapped in the
 * shared request envelope.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class DeviceInfoAuthInfoRequestModel: BaseRequestModel
    {
        public DeviceInfoAuthInfoRequestData data { get; set; }
    }

    public class DeviceInfoAuthInfoRequestData: BaseRequestDataID
    {
        /// <summary>
        /// The Display label marks this value as the authorization code.
        /// </summary>
        [Display(Name = "授权码")]
        public string B002005 { get; set; }
    }
}
