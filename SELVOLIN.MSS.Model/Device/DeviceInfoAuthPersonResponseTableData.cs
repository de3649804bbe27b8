/*
 * One row of the authorized-person table for a device: employee and department codes, employment
 * status and dates, an administrator flag and the device serial number.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class DeviceInfoAuthPersonResponseTableData : BaseResponseDataID
    {
        [Display(Name = "员工编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        /// <summary>
        /// Kept as an int code, unlike the string identity fields.
        /// </summary>
        [Display(Name = "员工状态")]
        public int C003001 { get; set; }

        [Display(Name = "职务")]
        public string C003011 { get; set; }

        /// <summary>
        /// Nullable, so a missing hire date stays null instead of becoming DateTime.MinValue.
        /// </summary>
        [Display(Name = "入职日期")]
        public DateTime? C003004 { get; set; }

        /// <summary>
        /// Nullable because a current employee has no leave date.
        /// </summary>
        [Display(Name = "离职日期")]
        public DateTime? C003005 { get; set; }

        /// <summary>
        /// The admin marker is an int, not a bool.
        /// </summary>
        [Display(Name = "管理员标志")]
        public int IsAdmin { get; set; }

        [Display(Name ="设备序列号")]
        public string B002004 { get; set; }
    }
}
