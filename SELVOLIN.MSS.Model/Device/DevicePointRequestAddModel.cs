/*
 * Payload for creating a device point: its number and name, type and category, area id, status,
 * download counters, location strings, control mode, all-staff flag and administrator. It has no
 * base id class, so it has no record id of its own.
 */
using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.Device
{
    public class DevicePointRequestAddModel : BaseRequestModel
    {
        public DevicePointRequestAddData data { get; set; }
    }

    /// <summary>
    /// Has no base class, unlike the modify model, which takes one for its id.
    /// </summary>
    public class DevicePointRequestAddData
    {
        [Display(Name = "设备点编号")]
        public string B016001 { get; set; }

        /// <summary>
        /// The name is the one field marked IsRequired here. The number is not marked, though the
        /// modify model requires both.
        /// </summary>
        [Display(Name = "设备点名称")]
        [IsRequired(true)]
        public string B016002 { get; set; }

        [Display(Name = "设备点类型")]
        public int B016003 { get; set; }

        [Display(Name = "设备点类别")]
        public int B016004 { get; set; }

        [Display(Name = "区域信息ID")]
        public int B016005 { get; set; }

        [Display(Name = "状态")]
        public int B016006 { get; set; }

        /// <summary>
        /// Authorized, downloaded and not-yet-downloaded counts are plain ints that default to 0.
        /// </summary>
        [Display(Name = "授权人数")]
        public int B016007 { get; set; }

        [Display(Name = "已下载人数")]
        public int B016008 { get; set; }

        [Display(Name = "未下载人数")]
        public int B016009 { get; set; }

        [Display(Name = "备注")]
        public string B016010 { get; set; }

        /// <summary>
        /// The four location strings start as an empty string, so they are not null when a caller
        /// leaves them out.
        /// </summary>
        [Display(Name = "行政区域")]
        public string B016011 { get; set; } = "";

        [Display(Name = "厂区/公司")]
        public string B016012 { get; set; } = "";

        [Display(Name = "建筑")]
        public string B016013 { get; set; } = "";

        [Display(Name = "楼层")]
        public string B016014 { get; set; } = "";

        /// <summary>
        /// Control mode and the all-staff flag are int codes.
        /// </summary>
        [Display(Name = "管控方式")]
        public int B016015 { get; set; }

        [Display(Name = "全员标记")]
        public int B016016 { get; set; }

        /// <summary>
        /// The administrator is passed as a string.
        /// </summary>
        [Display(Name = "管理员")]
        public string B018001 { get; set; }

    }
}
