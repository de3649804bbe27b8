using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Extends the eight request fields of B012, which keep the same order and types, with two
    /// additions. A DateTime B013001, labelled as an insert time, comes first, and an analysis
    /// completion time and analysis result come last.
    /// </summary>
    public class B013 : EntityBase
    {
        [Display(Name = "B018插入时间")]
        public global::System.DateTime B013001 { get; set; }

        [Display(Name = "设备序列号")]
        public string B013002 { get; set; }

        [Display(Name = "请求地址")]
        public string B013003 { get; set; }

        [Display(Name = "表名")]
        public string B013004 { get; set; }

        [Display(Name = "数据时间戳")]
        public string B013005 { get; set; }

        [Display(Name = "用户时间戳")]
        public string B013006 { get; set; }

        [Display(Name = "照片时间戳")]
        public string B013007 { get; set; }

        [Display(Name = "类型")]
        public string B013008 { get; set; }

        [Display(Name = "POST参数")]
        public string B013009 { get; set; }

        /// <summary>
        /// Both DateTime fields are non-nullable, so each defaults to DateTime.MinValue if not set.
        /// </summary>
        [Display(Name = "分析完成时间")]
        public global::System.DateTime B013010 { get; set; }

        [Display(Name = "分析结果")]
        public string B013011 { get; set; }
    }
}
