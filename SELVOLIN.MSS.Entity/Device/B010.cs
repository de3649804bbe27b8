/*
 * Records one swipe at a device. It holds who swiped (person ID, card number), where (device,
 * device point, region, department) and when. It also carries duty, real-time and status flags, a
 * photo string, a second int field under the same photo label, and the temperature taken at the
 * time.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    public class B010 : EntityBase
    {
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "设备序列号")]
        public string B010001 { get; set; }

        [Display(Name = "设备点编号")]
        public string B010002 { get; set; }

        [Display(Name = "行政区域")]
        public string B010003 { get; set; }

        [Display(Name = "部门编号")]
        public string B010004 { get; set; }

        /// <summary>
        /// Swipe time is a non-nullable DateTime, so an unset value is DateTime.MinValue rather
        /// than null.
        /// </summary>
        [Display(Name = "刷卡时间")]
        public global::System.DateTime B010005 { get; set; }

        [Display(Name = "卡号")]
        public string B010006 { get; set; }

        [Display(Name = "上下班标志")]
        public int B010007 { get; set; }

        [Display(Name = "实时标志")]
        public int B010008 { get; set; }

        [Display(Name = "记录状态")]
        public int B010009 { get; set; }

        [Display(Name = "记录照片")]
        public string B010010 { get; set; }

        [Display(Name = "记录照片")]
        public int B010011 { get; set; }

        /// <summary>
        /// Temperature is stored as an int.
        /// </summary>
        [Display(Name = "当时体温")]
        public int B010012 { get; set; }
    }
}
