/*
 * User account that belongs to an A002 department group. It holds the account, name, password and
 * email, a validity window, an enable flag, a failed-password counter, a MAC restriction,
 * last-login time and IP, a bound phone, an admin flag, login and verification modes, and a token.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.System
{
    public class A004 : EntityBase
    {
        [Display(Name = "部门组ID")]
        public int A002ID { get; set; }

        [Display(Name = "用户帐号")]
        public string A004001 { get; set; }

        [Display(Name = "用户名称")]
        public string A004002 { get; set; }

        [Display(Name = "用户密码")]
        public string A004003 { get; set; }

        [Display(Name = "用户邮箱")]
        public string A004004 { get; set; }

        /// <summary>
        /// Start and end times are non-nullable DateTime values, so an unset window holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        [Display(Name = "开始时间")]
        public DateTime A004005 { get; set; }

        [Display(Name = "结束时间")]
        public DateTime A004006 { get; set; }

        [Display(Name = "是否启用")]
        public int A004007 { get; set; }

        /// <summary>
        /// The consecutive wrong-password count is a plain int; nothing in this class increments it
        /// or resets it.
        /// </summary>
        [Display(Name = "连续错误密码数")]
        public int A004008 { get; set; }

        [Display(Name = "管控MAC地址")]
        public string A004009 { get; set; }

        [Display(Name = "最后登录时间")]
        public DateTime? A004010 { get; set; }

        [Display(Name = "最后登录IP")]
        public string A004011 { get; set; }

        [Display(Name = "绑定手机号码")]
        public string A004012 { get; set; }

        [Display(Name = "管理员标志")]
        public int A004013 { get; set; }

        [Display(Name = "登录方式")]
        public int A004014 { get; set; }

        [Display(Name = "token值")]
        public string A004015 { get; set; }

        [Display(Name = "验证方式")]
        public int A004016 { get; set; }
    }
}
