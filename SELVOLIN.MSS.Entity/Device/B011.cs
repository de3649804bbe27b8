/*
 * Has the same fields, types and labels as B010, numbered B011. It holds the device, person,
 * location codes, swipe time, card number, flags, photo fields and temperature.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    public class B011 : EntityBase
    {
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "设备序列号")]
        public string B011001 { get; set; }

        [Display(Name = "设备点编号")]
        public string B011002 { get; set; }

        [Display(Name = "行政区域")]
        public string B011003 { get; set; }

        [Display(Name = "部门编号")]
        public string B011004 { get; set; }

        /// <summary>
        /// Swipe time is a non-nullable DateTime, so an unset value is DateTime.MinValue rather
        /// than null.
        /// </summary>
        [Display(Name = "刷卡时间")]
        public global::System.DateTime B011005 { get; set; }

        [Display(Name = "卡号")]
        public string B011006 { get; set; }

        [Display(Name = "上下班标志")]
        public int B011007 { get; set; }

        [Display(Name = "实时标志")]
        public int B011008 { get; set; }

        [Display(Name = "记录状态")]
        public int B011009 { get; set; }

        [Display(Name = "记录照片")]
        public string B011010 { get; set; }

        [Display(Name = "记录照片")]
        public int B011011 { get; set; }

        [Display(Name = "当时体温")]
        public int B011012 { get; set; }
    }
}
