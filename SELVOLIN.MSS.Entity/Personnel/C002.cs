/*
 * Personnel record tied to a department through C001ID, which holds a C001 ID rather than the
 * department code string. It carries identity, ID document, political, family, education, contact
 * and remark fields, several image fields, a session ID, a login password, an IP and a filing
 * time.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    public class C002 : EntityBase
    {
	    [Display(Name = "部门ID")]
	    public int C001ID { get; set; }

	    [Display(Name = "人员编号")]
	    public String C002001 { get; set; }

	    [Display(Name = "姓名")]
	    public String C002002 { get; set; }

	    /// <summary>
	    /// Gender is kept as an int code; this class does not define what the numbers mean.
	    /// </summary>
	    [Display(Name = "性别")]
	    public int C002003 { get; set; }

	    [Display(Name = "出生日期")]
	    public DateTime? C002004 { get; set; }

	    /// <summary>
	    /// Age is a separate int next to the nullable birth date, and nothing here derives one from
	    /// the other, so both must be written together to stay consistent.
	    /// </summary>
	    [Display(Name = "年龄")]
	    public int C002005 { get; set; }

	    [Display(Name = "民族")]
	    public String C002006 { get; set; }

	    [Display(Name = "证件类型")]
	    public String C002007 { get; set; }

	    [Display(Name = "证件号码")]
	    public String C002008 { get; set; }

	    [Display(Name = "证件地址")]
	    public String C002009 { get; set; }

	    [Display(Name = "证件发证机关")]
	    public String C002010 { get; set; }

	    /// <summary>
	    /// The document validity start and end are strings, unlike the DateTime? birth and
	    /// graduation dates, so no date parsing or ordering applies to them here.
	    /// </summary>
	    [Display(Name = "证件有效期始")]
	    public String C002011 { get; set; }

	    [Display(Name = "证件有效期止")]
	    public String C002012 { get; set; }

	    [Display(Name = "政治面貌")]
	    public String C002013 { get; set; }

	    [Display(Name = "籍贯")]
	    public String C002014 { get; set; }

	    [Display(Name = "家庭地址")]
	    public String C002015 { get; set; }

	    [Display(Name = "婚姻状况")]
	    public String C002016 { get; set; }

	    [Display(Name = "最高学历")]
	    public String C002017 { get; set; }

	    [Display(Name = "所学专业")]
	    public String C002018 { get; set; }

	    [Display(Name = "毕业院校")]
	    public String C002019 { get; set; }

	    [Display(Name = "毕业时间")]
	    public DateTime? C002020 { get; set; }

	    [Display(Name = "本人联系电话")]
	    public String C002021 { get; set; }

	    [Display(Name = "联系人姓名")]
	    public String C002022 { get; set; }

	    [Display(Name = "联系人关系")]
	    public String C002023 { get; set; }

	    [Display(Name = "联系人电话")]
	    public String C002024 { get; set; }

	    [Display(Name = "邮箱地址")]
	    public String C002025 { get; set; }

	    [Display(Name = "基本资料备注")]
	    public String C002026 { get; set; }

	    /// <summary>
	    /// The work-permit, ID-card, face and ID front/back image fields are all plain strings
	    /// rather than byte data.
	    /// </summary>
	    [Display(Name = "工作证图片")]
	    public String C002027 { get; set; }

	    [Display(Name = "身份证图片")]
	    public String C002028 { get; set; }

	    [Display(Name = "验证人脸图片")]
	    public String C002029 { get; set; }

	    [Display(Name = "用户SessionID")]
	    public String C002030 { get; set; }

	    [Display(Name = "身份证正面")]
	    public String C002031 { get; set; }

	    [Display(Name = "身份证反面")]
	    public String C002032 { get; set; }

	    [Display(Name = "登录密码")]
	    public String C002033 { get; set; }

	    [Display(Name = "IP")]
	    public String C002034 { get; set; }

	    /// <summary>
	    /// The filing time is nullable and separate from the inherited CreateTime, so the two can
	    /// differ.
	    /// </summary>
	    [Display(Name = "建档时间")]
	    public DateTime? C002035 { get; set; }
    }
}
