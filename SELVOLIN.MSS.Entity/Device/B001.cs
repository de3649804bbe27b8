using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// B001-设备时段
    /// </summary>
    public class B001 : EntityBase
    {
        /// <summary>
        /// 时段编号
        /// </summary>
        [Display(Name = "时段编号")]
        public string B001001 { get; set; }

        /// <summary>
        /// 时段名称
        /// </summary>
        [Display(Name = "时段名称")]
        public string B001002 { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [Display(Name = "开始时间")]
        public DateTime B001003 { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        public DateTime B001004 { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        [Display(Name = "设备类型")]
        public int B001005 { get; set; }

        /// <summary>
        /// 设备型号
        /// </summary>
        [Display(Name = "设备型号")]
        public int B001006 { get; set; }

        /// <summary>
        /// 设备时段
        /// </summary>
        [Display(Name = "设备时段")]
        public string B001007 { get; set; }

        /// <summary>
        /// 下载Add值
        /// </summary>
        [Display(Name = "下载Add值")]
        public int B001008 { get; set; }


        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string B001009 { get; set; }


        /// <summary>
        /// Parameterless constructor. Start and end times B001003 and B001004 are full DateTime
        /// values that begin at DateTime.MinValue, and nothing here checks that the start comes
        /// before the end. The download add value B001008 starts at 0.
        /// </summary>
        public B001()
        { }

    }
}
