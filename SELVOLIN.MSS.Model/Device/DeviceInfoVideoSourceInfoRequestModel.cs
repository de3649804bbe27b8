/*
 * Request that saves video-source settings, sent as a list so that several sources, each tied to a
 * device id, go out in one call. Each entry carries brand, application type, address, port,
 * account, channels, callbacks, relay server and channel count.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class DeviceInfoVideoSourceInfoRequestModel: BaseRequestModel
    {
        /// <summary>
        /// A list, so several sources can be sent in a single request.
        /// </summary>
        public List<DeviceInfoVideoSourceInfo> data { get; set; }
    }

    public class DeviceInfoVideoSourceInfo: BaseRequestDataID
    {
        /// <summary>
        /// Each entry names its own device, so the list can mix devices.
        /// </summary>
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        /// <summary>
        /// Brand and application type are int codes.
        /// </summary>
        [Display(Name = "设备品牌")]
        public int B027001 { get; set; }

        [Display(Name = "应用类型")]
        public int B027002 { get; set; }

        [Display(Name = "设备IP")]
        public string B027003 { get; set; }

        [Display(Name = "设备端口")]
        public int B027004 { get; set; }

        [Display(Name = "账户号")]
        public string B027005 { get; set; }

        /// <summary>
        /// Carried as plain text in the model.
        /// </summary>
        [Display(Name = "密码")]
        public string B027006 { get; set; }

        /// <summary>
        /// The IP channel is a string while the channel count below is an int.
        /// </summary>
        [Display(Name = "IP通道")]
        public string B027007 { get; set; }

        [Display(Name = "分享端口")]
        public int B027008 { get; set; }

        /// <summary>
        /// The before-card and after-card callback settings are ints.
        /// </summary>
        [Display(Name = "回调刷卡前")]
        public int B027009 { get; set; }

        [Display(Name = "回调刷卡后")]
        public int B027010 { get; set; }

        /// <summary>
        /// Relay service IP and port come as a string and int pair, the same as the device IP and
        /// port.
        /// </summary>
        [Display(Name = "中转服务IP")]
        public string B027011 { get; set; }

        [Display(Name = "中转服务端口")]
        public int B027012 { get; set; }

        [Display(Name = "通道数")]
        public int B027013 { get; set; }
    }
}
