/*
 * Flattens one person's record on top of BaseResponseDataID. It holds department (C001), person
 * number, name, photo, birthday and gender (C002), employment dates and status (C003), and card
 * serial (C005).
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace SELVOLIN.MSS.Model.SignalingPush
{
    public class PersonnelInfoModel : BaseResponseDataID
    {
        [Display(Name = "部门ID")]
        public int C001ID { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        [Display(Name = "人员编号")]
        public string C002001 { get; set; }
        
        [Display(Name = "人员姓名")]
        public string C002002 { get; set; }

        [Display(Name = "工作证图片")]
        public string C002027 { get; set; }

        /// <summary>
        /// The entry date is a non-nullable DateTime, so an unset value becomes DateTime.MinValue,
        /// while the leave date and birthday are nullable and stay null.
        /// </summary>
        [Display(Name = "入职日期")]
        public DateTime C003004 { get; set; }

        [Display(Name = "离职日期")]
        public DateTime? C003005 { get; set; }

        [Display(Name = "员工状态")]
        public int C003001 { get; set; }
        
        [Display(Name = "生日")]
        public DateTime? C002004 { get; set; }
        
        [Display(Name = "性别")]
        public int C002003 { get; set; }
        
        [Display(Name = "卡序列号")]
        public string C005003 { get; set; }
    }
}
