/*
 * Request that asks for a device's video-source settings by device id.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class VideoSourceApplyRequestModel : BaseRequestModel
    {
        public VideoSourceApplyRequestData data { get; set; }
    }

    public class VideoSourceApplyRequestData
    {
        /// <summary>
        /// A string here, while the response rows carry the same id as an int.
        /// </summary>
        [Display(Name = "设备ID")]
        public string B002ID { get; set; }
    }
}
