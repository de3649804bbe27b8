/*
 * Carries the person lookup filter for direct restriction. The outer model wraps one
 * AccreditPersonRestrictionPersonRequestTableData in data, which adds string criteria to what
 * BaseTableRequestModel supplies.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 授权限权功能，直接授权至员工
    /// 人员查询
    /// </summary>
    public class AccreditPersonRestrictionPersonRequestTableModel : BaseRequestModel
    {


        /// <summary>
        ///请求数据
        /// </summary>
        public AccreditPersonRestrictionPersonRequestTableData data { get; set; }

    }

    /// <summary>
    /// Every criterion is a string, so one that is not set stays null.
    /// </summary>
    public class AccreditPersonRestrictionPersonRequestTableData : BaseTableRequestModel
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
    }
}
