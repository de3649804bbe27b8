using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    /// <summary>
    /// C006-卡片信息表（IC卡-13.56m）
    /// </summary>
    public class C006 : EntityBase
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
        public int C006001 { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        [Display(Name = "卡号")]
        public string C006002 { get; set; }


        /// <summary>
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]
        public string C006003 { get; set; }


        /// <summary>
        /// 标准卡号
        /// </summary>
        [Display(Name = "标准卡号")]
        public string C006004 { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [Display(Name = "开始时间")]
        public DateTime C006005 { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        public DateTime C006006 { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        [Display(Name = "状态")]
        public int C006007 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string C006008 { get; set; }

        /// <summary>
        /// Parameterless constructor. Sector and status start at 0, and the validity window C006005
        /// to C006006 starts at DateTime.MinValue for both ends because these fields cannot be
        /// null. Card number, serial and standard number are separate strings, and nothing here
        /// checks them against each other.
        /// </summary>
        public C006()
        { }

    }
}
