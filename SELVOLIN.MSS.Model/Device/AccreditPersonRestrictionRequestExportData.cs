/*
 * Holds export filters for restriction records, covering person, department, restriction and
 * device-point columns on top of BaseRequestDataExportFields.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// Every column here is a string, including the status, type and date columns that other
    /// restriction models type as int or DateTime?, so callers pass them as text.
    /// </summary>
    public class AccreditPersonRestrictionRequestExportData : BaseRequestDataExportFields
    {
        [Display(Name = "人员编号")]

        public string C002001 { get; set; }

        [Display(Name = "姓名")]

        public string C002002 { get; set; }

        [Display(Name = "部门编号")]

        public string C001001 { get; set; }

        [Display(Name = "部门名称")]

        public string C001002 { get; set; }

        [Display(Name = "职务")]

        public string C003011 { get; set; }

        [Display(Name = "员工状态")]

        public string C003001 { get; set; }

        [Display(Name = "类型")]

        public string B023001 { get; set; }

        [Display(Name = "限权类型")]

        public string B023005 { get; set; }

        [Display(Name = "设备点编号")]

        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]

        public string B016002 { get; set; }

        [Display(Name = "开始时间")]

        public string B023002 { get; set; }

        [Display(Name = "结束时间")]

        public string B023003 { get; set; }

    }
}
