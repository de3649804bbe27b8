/*
 * Describes one restriction record returned by id: person, department, status, restriction type,
 * device point and optional start and end times, on top of BaseResponseDataID.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class AccreditPersonRestrictionResponseByIdData : BaseResponseDataID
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

        /// <summary>
        /// Status and restriction type are ints and read 0 when not set, while the times are
        /// DateTime? and stay null when absent.
        /// </summary>
        [Display(Name = "员工状态")]

        public int C003001 { get; set; }

        [Display(Name = "限权类型")]

        public int B023005 { get; set; }

        [Display(Name = "设备点编号")]

        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]

        public string B016002 { get; set; }

        [Display(Name = "开始时间")]

        public DateTime? B023002 { get; set; }

        [Display(Name = "结束时间")]

        public DateTime? B023003 { get; set; }
    }
}
