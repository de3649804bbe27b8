using SELVOLIN.MSS.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// 员工建档 建档保存 请求model
    /// </summary>
    public class PersonnelEntryRequestModel : BaseRequestModel
    {
        /// <summary>
        /// Hides the base data member; the entry request carries basic info and job info as two
        /// separate objects, and either one may be null if the client leaves it out.
        /// </summary>
        public new PersonnelEntryRequestData data { get; set; }
    }

    /// <summary>
    /// 员工建档 建档保存 请求data
    /// </summary>
    public class PersonnelEntryRequestData
    {
        /// <summary>
        /// 基本信息
        /// </summary>
        public PersonnelInfoRequestData c002data { get; set; }

        /// <summary>
        /// 招聘信息
        /// </summary>
        public PersonnelJobInfoRequestData c003data { get; set; }
    }

    /// <summary>
    /// 基本信息
    /// </summary>
    public class PersonnelInfoRequestData
    {
        /// <summary>
        /// 部门ID
        /// </summary>
        [Display(Name = "部门ID")]
        [IsRequired]
        public int C001ID { get; set; }

        /// <summary>
        /// 人员编号
        /// </summary>
        [Display(Name = "人员编号")]
        [IsRequired]
        public string C002001 { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [Display(Name = "姓名")]
        [IsRequired]
        public string C002002 { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        [Display(Name = "性别")]
        public int C002003 { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        [Display(Name = "出生日期")]
        public DateTime C002004 { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        [Display(Name = "年龄")]
        public int C002005 { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        [Display(Name = "民族")]
        public string C002006 { get; set; }

        /// <summary>
        /// 证件类型
        /// </summary>
        [Display(Name = "证件类型")]
        public string C002007 { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        [Display(Name = "证件号码")]
        public string C002008 { get; set; }

        /// <summary>
        /// 证件地址
        /// </summary>
        [Display(Name = "证件地址")]
        public string C002009 { get; set; }

        /// <summary>
        /// 证件发证机关
        /// </summary>
        [Display(Name = "证件发证机关")]
        public string C002010 { get; set; }

        /// <summary>
        /// 证件有效期始
        /// </summary>
        [Display(Name = "证件有效期始")]
        public string C002011 { get; set; }

        /// <summary>
        /// 证件有效期止
        /// </summary>
        [Display(Name = "证件有效期止")]
        public string C002012 { get; set; }

        /// <summary>
        /// 籍贯
        /// </summary>
        [Display(Name = "籍贯")]
        public string C002014 { get; set; }

        /// <summary>
        /// 本人联系电话
        /// </summary>
        [Display(Name = "本人联系电话")]
        public string C002021 { get; set; }

        /// <summary>
        /// 联系人姓名
        /// </summary>
        [Display(Name = "联系人姓名")]
        public string C002022 { get; set; }

        /// <summary>
        /// 联系人关系
        /// </summary>
        [Display(Name = "联系人关系")]
        public string C002023 { get; set; }

        /// <summary>
        /// 联系人电话
        /// </summary>
        [Display(Name = "联系人电话")]
        public string C002024 { get; set; }

        /// <summary>
        /// 邮箱地址
        /// </summary>
        [Display(Name = "邮箱地址")]
        public string C002025 { get; set; }

        /// <summary>
        /// 家庭地址
        /// </summary>
        [Display(Name = "家庭地址")]
        public string C002015 { get; set; }

        /// <summary>
        /// 最高学历
        /// </summary>
        [Display(Name = "最高学历")]
        public string C002017 { get; set; }

        /// <summary>
        /// 所学专业
        /// </summary>
        [Display(Name = "所学专业")]
        public string C002018 { get; set; }

        /// <summary>
        /// 毕业院校
        /// </summary>
        [Display(Name = "毕业院校")]
        public string C002019 { get; set; }

        /// <summary>
        /// 毕业时间
        /// </summary>
        [Display(Name = "毕业时间")]
        public DateTime C002020 { get; set; }

        /// <summary>
        /// 政治面貌
        /// </summary>
        [Display(Name = "政治面貌")]
        public string C002013 { get; set; }

        /// <summary>
        /// 婚姻状况
        /// </summary>
        [Display(Name = "婚姻状况")]
        public string C002016 { get; set; }

        /// <summary>
        /// 建档时间
        /// </summary>
        [Display(Name = "建档时间")]
        public DateTime C002035 { get; set; }

        /// <summary>
        /// 工作证图片
        /// </summary>
        [Display(Name = "工作证图片")]
        public string C002027 { get; set; }

        /// <summary>
        /// 身份证图片
        /// </summary>
        [Display(Name = "身份证图片")]
        public string C002028 { get; set; }

        /// <summary>
        /// 验证人脸图片
        /// </summary>
        [Display(Name = "验证人脸图片")]
        public string C002029 { get; set; }
    }

    /// <summary>
    /// 员工招聘信息
    /// </summary>
    public class PersonnelJobInfoRequestData
    {
        /// <summary>
        /// 员工ID
        /// </summary>
        [Display(Name = "员工ID")]
        public int C002ID { get; set; }

        /// <summary>
        /// 人员状态
        /// </summary>
        [Display(Name = "人员状态")]
        [IsRequired]
        public int C003001 { get; set; }

        /// <summary>
        /// 逾期状态
        /// </summary>
        [Display(Name = "逾期状态")]
        public int C003026 { get; set; }

        /// <summary>
        /// 直属部门编号
        /// </summary>
        [Display(Name = "直属部门编号")]
        public string C003015 { get; set; }

        /// <summary>
        /// 直属部门名称
        /// </summary>
        [Display(Name = "直属部门名称")]
        public string C003016 { get; set; }

        /// <summary>
        /// 入职日期
        /// </summary>
        [Display(Name = "入职日期")]
        [IsRequired]
        public DateTime C003004 { get; set; }

        /// <summary>
        /// 员工类别
        /// </summary>
        [Display(Name = "员工类别")]
        [IsRequired]
        public string C003006 { get; set; }

        /// <summary>
        /// 招募类别
        /// </summary>
        [Display(Name = "招募类别")]
        public string C003007 { get; set; }

        /// <summary>
        /// 招募来源
        /// </summary>
        [Display(Name = "招募来源")]
        public string C003008 { get; set; }

        /// <summary>
        /// 直间类别
        /// </summary>
        [Display(Name = "直间类别")]
        [IsRequired]
        public string C003010 { get; set; }

        /// <summary>
        /// 职务
        /// </summary>
        [Display(Name = "职务")]
        public string C003011 { get; set; }

        /// <summary>
        /// 职位
        /// </summary>
        [Display(Name = "职位")]
        public string C003012 { get; set; }

        /// <summary>
        /// 职称
        /// </summary>
        [Display(Name = "职称")]
        public string C003013 { get; set; }

        /// <summary>
        /// 职等
        /// </summary>
        [Display(Name = "职等")]
        public string C003014 { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        [Display(Name = "卡号")]
        public string C003025 { get; set; }
    }

    /// <summary>
    /// 员工建档 身份证照片校验 请求model
    /// </summary>
    public class PersonnelEntryRequestCheckModel : BaseRequestModel
    {
        /// <summary>
        /// Hides the base data member; both image paths are optional strings and both carry the
        /// same display label, so a validation message cannot tell them apart.
        /// </summary>
        public new PersonnelEntryRequestCheckData data { get; set; }
    }
    /// <summary>
    /// 员工建档 身份证照片校验 请求data
    /// </summary>
    public class PersonnelEntryRequestCheckData
    {
        /// <summary>
        /// 身份证照片路径
        /// </summary>
        [Display(Name = "身份证照片路径")]
        public string C002028 { get; set; }
        /// <summary>
        /// 身份证照片路径
        /// </summary>
        [Display(Name = "身份证照片路径")]
        public string C002029 { get; set; }
    }
}
