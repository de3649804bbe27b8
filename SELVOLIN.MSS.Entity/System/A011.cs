/*
 * System settings covering the department structure rule, staff number length and auto-increment,
 * card chip type and starting IC sector, a go-live flag, picture type, size and pixel limits,
 * storage paths for several kinds of photo, month-end day with start and end days, attendance
 * archive and processing dates, and an email address.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.System
{
    public class A011 : EntityBase
    {
        [Display(Name = "部门架构规则")]
        public int A011001 { get; set; }

        /// <summary>
        /// Staff number length is an int, but C002001 staff numbers are strings, so the type itself
        /// does not enforce this length.
        /// </summary>
        [Display(Name = "人员编号长度")]
        public int A011002 { get; set; }

        [Display(Name = "人员编号自动增长")]
        public int A011003 { get; set; }

        [Display(Name = "卡芯片类别")]
        public int A011004 { get; set; }

        [Display(Name = "IC卡起始扇区")]
        public int A011005 { get; set; }

        [Display(Name = "系统正式启用")]
        public int A011006 { get; set; }

        [Display(Name = "图片类别")]
        public string A011007 { get; set; }

        /// <summary>
        /// Picture size and pixel settings are strings, so any numbers in them must be parsed by
        /// the code that reads them.
        /// </summary>
        [Display(Name = "图片大小")]
        public string A011008 { get; set; }

        [Display(Name = "图片像素")]
        public string A011009 { get; set; }

        [Display(Name = "员工照片路径")]
        public string A011010 { get; set; }

        [Display(Name = "验证照片路径")]
        public string A011011 { get; set; }

        [Display(Name = "身份证照片路径")]
        public string A011012 { get; set; }

        [Display(Name = "其他证件路径")]
        public string A011013 { get; set; }

        [Display(Name = "数据照片路径")]
        public string A011014 { get; set; }

        /// <summary>
        /// The month-end day and the start and end values are ints rather than DateTime, so they
        /// hold numbers and not full dates.
        /// </summary>
        [Display(Name = "月结日")]
        public int A011015 { get; set; }

        [Display(Name = "开始日期")]
        public int A011016 { get; set; }

        [Display(Name = "结束日期")]
        public int A011017 { get; set; }

        /// <summary>
        /// Attendance archive and processing dates are nullable and stay null until they are first
        /// set.
        /// </summary>
        [Display(Name = "考勤存档日期")]
        public DateTime? A011018 { get; set; }

        [Display(Name = "考勤处理日期")]
        public DateTime? A011019 { get; set; }

        [Display(Name = "邮箱地址")]
        public string A011020 { get; set; }
    }
}
