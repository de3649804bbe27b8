using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Stores how to reach and drive one device. It holds the brand and application type as ints,
    /// the IP address and port, the account and password, and the IP channel and share port. It
    /// also holds before- and after-swipe callback settings, a relay service address and port, and
    /// the channel count.
    /// </summary>
    public class B027 : EntityBase
    {
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "设备品牌")]
        public int B027001 { get; set; }

        [Display(Name = "应用类型")]
        public int B027002 { get; set; }

        [Display(Name = "设备IP")]
        public string B027003 { get; set; }

        /// <summary>
        /// Ports are ints, and this class enforces no 0–65535 range on them.
        /// </summary>
        [Display(Name = "设备端口")]
        public int B027004 { get; set; }

        [Display(Name = "账户号")]
        public string B027005 { get; set; }

        [Display(Name = "密码")]
        public string B027006 { get; set; }

        [Display(Name = "IP通道")]
        public string B027007 { get; set; }

        [Display(Name = "分享端口")]
        public int B027008 { get; set; }

        [Display(Name = "回调刷卡前")]
        public int B027009 { get; set; }

        [Display(Name = "回调刷卡后")]
        public int B027010 { get; set; }

        /// <summary>
        /// IP addresses are plain strings and are not parsed or checked here.
        /// </summary>
        [Display(Name = "中转服务IP")]
        public string B027011 { get; set; }

        [Display(Name = "中转服务端口")]
        public int B027012 { get; set; }

        [Display(Name = "通道数")]
        public int B027013 { get; set; }
    }
}
