using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// Detail view of one operator account; the fields repeat the create request without the
    /// required marks.
    /// </summary>
    public class OperatorInfoResponseByIdModel : BaseResponseModel
    {
        public OperatorInfoResponseByIdData data { get; set; }
    }

    /// <summary>
    /// This type has no id member of its own, so the row is identified only by the request that
    /// fetched it.
    /// </summary>
    public class OperatorInfoResponseByIdData
    {
        [Display(Name = "部门组ID")]
        public int A002ID { get; set; }
        /// <summary>
        /// 用户帐号
        /// </summary>
        [Display(Name = "用户帐号")]
        public string A004001 { get; set; }

        /// <summary>
        /// 用户名称
        /// </summary>
        [Display(Name = "用户名称")]
        public string A004002 { get; set; }

        /// <summary>
        /// This detail type carries the password and token fields, so whatever fills them is
        /// returned with the response.
        /// </summary>
        [Display(Name = "用户密码")]
        public string A004003 { get; set; }
        [Display(Name = "用户邮箱")]
        public string A004004 { get; set; }


        /// <summary>
        /// 开始时间
        /// </summary>
        [Display(Name = "开始时间")]
        public DateTime A004005 { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        public DateTime A004006 { get; set; }

        /// <summary>
        ///  是否启用1：启用，2：不启用
        /// </summary>
        [Display(Name = "是否启用")]
        public int A004007 { get; set; }

        /// <summary>
        /// 连续输入密码错误次数
        /// </summary>
        [Display(Name = "连续错误密码数")]
        public int A004008 { get; set; }

        /// <summary>
        ///  管控MAC地址控制是否开启
        /// 0：开启 1：未开启
        /// </summary>
        [Display(Name = "管控MAC地址")]
        public string A004009 { get; set; }

        /// <summary>
        ///  登录时间
        /// </summary>
        [Display(Name = "最后登录时间")]
        public DateTime?  A004010 { get; set; }

        /// <summary>
        ///最后登录IP
        /// </summary>
        [Display(Name = "最后登录IP")]
        public string A004011 { get; set; }

        /// <summary>
        ///  绑定手机号码
        /// </summary>
        [Display(Name = "绑定手机号码")]
        public string A004012 { get; set; }

        /// <summary>
        ///  管理员标志1管理员 2普通用户
        /// </summary>
        [Display(Name = "管理员标志")]
        public int A004013 { get; set; }

        /// <summary>
        /// 登录方式0：普通登录模式，1：域登录模式
        /// </summary>
        [Display(Name = "登录方式")]
        public int A004014 { get; set; }

        /// <summary>
        /// token值
        /// </summary>
        [Display(Name = "token值")]
        public string A004015 { get; set; }
        /// <summary>
        /// 默认 0 短信，1 邮箱
        /// </summary>
        [Display(Name = "验证方式")]
        public int A004016 { get; set; }

    }
}
