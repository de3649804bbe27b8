/*
 * Payload for updating a device point, which takes its record id from the by-id base. Number and
 * name are both required. It has no type field and no download counters, so a modify request
 * cannot carry new values for them.
 */
using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.Device
{
    public class DevicePointRequestModifyModel : BaseRequestModel
    {
        public DevicePointRequestModifyData data { get; set; }
    }

    /// <summary>
    /// The BaseRequestDataById base identifies which point is changed.
    /// </summary>
    public class DevicePointRequestModifyData : BaseRequestDataById
    {
        /// <summary>
        /// Unlike the add payload, the number is marked IsRequired here as well as the name.
        /// </summary>
        [Display(Name = "设备点编号")]
        [IsRequired(true)]
        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]
        [IsRequired(true)]
        public string B016002 { get; set; }

        /// <summary>
        /// The category is sent, but the type is absent.
        /// </summary>
        [Display(Name = "设备点类别")]
        public int B016004 { get; set; }

        [Display(Name = "区域信息ID")]
        public int B016005 { get; set; }

        [Display(Name = "状态")]
        public int B016006 { get; set; }

        [Display(Name = "备注")]
        public string B016010 { get; set; }

        /// <summary>
        /// The location strings default to an empty string, as in the add payload.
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
        /// The administrator is passed as a string, as in the add payload.
        /// </summary>
        [Display(Name = "管理员")]
        public string B018001 { get; set; }
    }
}
