using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    /// <summary>
    /// C005-卡片信息表（ID卡-125K）
    /// </summary>
    public class C005 : EntityBase
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        /// <summary>
        /// 扇区
        /// </summary>
        [Display(Name = "扇区")]
        public int C005001 { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        [Display(Name = "卡号")]
        public string C005002 { get; set; }


        /// <summary>
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]
        public string C005003 { get; set; }


        /// <summary>
        /// 标准卡号
        /// </summary>
        [Display(Name = "标准卡号")]
        public string C005004 { get; set; }


        /// <summary>
        /// 发卡时间
        /// </summary>
        [Display(Name = "发卡时间")]
        public DateTime C005005 { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        [Display(Name = "状态")]
        public int C005006 { get; set; }

        /// <summary>
        /// ZK管理员
        /// </summary>
        [Display(Name = "ZK管理员")]
        public int C005007 { get; set; }

        /// <summary>
        /// ZK指纹卡
        /// </summary>
        [Display(Name = "ZK指纹卡")]
        public int C005008 { get; set; }

        /// <summary>
        /// 指纹数
        /// </summary>
        [Display(Name = "指纹数")]
        public int C005009 { get; set; }

        /// <summary>
        /// ZK人脸模板
        /// </summary>
        [Display(Name = "ZK人脸模板")]
        public int C005010 { get; set; }

        /// <summary>
        /// FACE580模板
        /// </summary>
        [Display(Name = "FACE580模板")]
        public int C005011 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string C005012 { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [Display(Name = "开始时间")]
        public DateTime C005013 { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        public DateTime C005014 { get; set; }

        /// <summary>
        /// Parameterless constructor with all members at their defaults. A new record has sector 0,
        /// status 0 and the fingerprint-count and template flags at 0. Issue time C005005 and the
        /// validity window C005013 to C005014 are non-nullable DateTime, so unset values read as
        /// DateTime.MinValue and form a zero-length window at that instant. C002ID links to a
        /// person record and starts at 0 until it is assigned.
        /// </summary>
        public C005()
        { }

    }
}
