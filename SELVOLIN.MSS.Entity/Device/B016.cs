using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Describes a device point, which B017 to B021 and B023 to B025 reference by B016ID. It holds
    /// the point's number and name, its type and category, an area ID and a status. It also holds
    /// region, site, building and floor text, a control mode and an all-staff flag.
    /// </summary>
    public class B016 : EntityBase
    {
        [Display(Name = "设备点编号")]
        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]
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
        /// Three counters cover authorised, downloaded and not-downloaded people. This class does
        /// not make downloaded plus not-downloaded equal the authorised count.
        /// </summary>
        [Display(Name = "授权人数")]
        public int B016007 { get; set; }

        [Display(Name = "已下载人数")]
        public int B016008 { get; set; }

        [Display(Name = "未下载人数")]
        public int B016009 { get; set; }

        [Display(Name = "备注")]
        public string B016010 { get; set; }

        [Display(Name = "行政区域")]
        public string B016011 { get; set; }

        [Display(Name = "厂区/公司")]
        public string B016012 { get; set; }

        [Display(Name = "建筑")]
        public string B016013 { get; set; }

        [Display(Name = "楼层")]
        public string B016014 { get; set; }

        [Display(Name = "管控方式")]
        public int B016015 { get; set; }

        [Display(Name = "全员标记")]
        public int B016016 { get; set; }
    }
}
