/*
 * Employment record for a person, linked through C002ID to a C002 ID. It holds status data, hire
 * and leave dates, staff and recruiting categories, job titles, the department chain, a remark,
 * card numbers, an overdue state, planned-leave, probation and contract dates, and bank details.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    public class C003 : EntityBase
    {
	    [Display(Name = "人员ID")]
	    public int C002ID { get; set; }

	    /// <summary>
	    /// Personnel status is an int code, while the status type and reason that follow are free
	    /// strings.
	    /// </summary>
	    [Display(Name = "人员状态")]
	    public int C003001 { get; set; }

	    [Display(Name = "状态类型")]
	    public String C003002 { get; set; }

	    [Display(Name = "状态原因")]
	    public String C003003 { get; set; }

	    /// <summary>
	    /// Hire and leave dates are nullable; null means the date has not been recorded.
	    /// </summary>
	    [Display(Name = "入职日期")]
	    public DateTime? C003004 { get; set; }

	    [Display(Name = "离职日期")]
	    public DateTime? C003005 { get; set; }

	    [Display(Name = "员工类别")]
	    public String C003006 { get; set; }

	    [Display(Name = "招募类别")]
	    public String C003007 { get; set; }

	    [Display(Name = "招募来源")]
	    public String C003008 { get; set; }

	    [Display(Name = "行政区域")]
	    public String C003009 { get; set; }

	    [Display(Name = "直间类别")]
	    public String C003010 { get; set; }

	    [Display(Name = "职务")]
	    public String C003011 { get; set; }

	    [Display(Name = "职位")]
	    public String C003012 { get; set; }

	    [Display(Name = "职称")]
	    public String C003013 { get; set; }

	    [Display(Name = "职等")]
	    public String C003014 { get; set; }

	    /// <summary>
	    /// The direct, first-, second- and third-level departments are each copied as a code string
	    /// and a name string. Nothing here keeps these copies in step with the C001 rows they name.
	    /// </summary>
	    [Display(Name = "直属部门编号")]
	    public String C003015 { get; set; }

	    [Display(Name = "直属部门名称")]
	    public String C003016 { get; set; }

	    [Display(Name = "一级部门编号")]
	    public String C003017 { get; set; }

	    [Display(Name = "一级部门名称")]
	    public String C003018 { get; set; }

	    [Display(Name = "二级部门编号")]
	    public String C003019 { get; set; }

	    [Display(Name = "二级部门名称")]
	    public String C003020 { get; set; }

	    [Display(Name = "三级部门编号")]
	    public String C003021 { get; set; }

	    [Display(Name = "三级部门名称")]
	    public String C003022 { get; set; }

	    [Display(Name = "任职信息备注")]
	    public String C003023 { get; set; }

	    [Display(Name = "可上班号")]
	    public String C003024 { get; set; }

	    [Display(Name = "卡号")]
	    public String C003025 { get; set; }

	    /// <summary>
	    /// The overdue state is an int code. The planned-leave, probation-end and contract-end
	    /// dates after it are nullable.
	    /// </summary>
	    [Display(Name = "逾期状态")]
	    public int C003026 { get; set; }

	    [Display(Name = "预离职日期")]
	    public DateTime? C003027 { get; set; }

	    [Display(Name = "试用到期")]
	    public DateTime? C003028 { get; set; }

	    [Display(Name = "合同到期")]
	    public DateTime? C003029 { get; set; }

	    [Display(Name = "开户行")]
	    public String C003030 { get; set; }

	    [Display(Name = "银行卡号")]
	    public String C003031 { get; set; }

	    [Display(Name = "银行资料备注")]
	    public String C003032 { get; set; }
    }
}
