/*
 * Scheduled task record with a number, name, script name, cycle, remark and status, the latest and
 * previous run times and states, and a count of pending data.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.System
{
    public class A007 : EntityBase
    {
	    [Display(Name = "任务编号")]
	    public String A007001 { get; set; }

	    [Display(Name = "任务名称")]
	    public String A007002 { get; set; }

	    [Display(Name = "脚本名称")]
	    public String A007003 { get; set; }

	    /// <summary>
	    /// The task cycle is a string, so this class does not enforce any schedule format.
	    /// </summary>
	    [Display(Name = "任务周期")]
	    public String A007004 { get; set; }

	    [Display(Name = "备注")]
	    public String A007005 { get; set; }

	    [Display(Name = "任务状态")]
	    public String A007006 { get; set; }

	    /// <summary>
	    /// Run times are non-nullable, so a task that has no run time set holds DateTime.MinValue.
	    /// </summary>
	    [Display(Name = "任务最后运行时间")]
	    public DateTime A007007 { get; set; }

	    [Display(Name = "任务最后运行状态")]
	    public String A007008 { get; set; }

	    [Display(Name = "任务上次运行时间")]
	    public DateTime A007009 { get; set; }

	    [Display(Name = "任务上次运行状态")]
	    public String A007010 { get; set; }

	    [Display(Name = "待处理数据")]
	    public int A007011 { get; set; }
    }
}
