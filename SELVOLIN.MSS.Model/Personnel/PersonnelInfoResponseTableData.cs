/*
 * One row of a personnel listing, built on BaseResponseDataID. It repeats the personal, document,
 * education, contact and employment fields of the get response. In place of the department id and
 * image fields it carries a department number and name, C001001 and C001002. It does not inherit
 * BaseTableResponseModel itself; it only describes a single row, and no list wrapper for it
 * appears here.
 */
using SELVOLIN.MSS.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    public class PersonnelInfoResponseTableData : BaseResponseDataID
    {
        [Display(Name = "人员编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        /// <summary>
        /// This department number and name pair (C001 prefix) is separate from the direct
        /// department pair C003015/C003016 further down, so a row carries two department
        /// number/name pairs.
        /// </summary>
        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        /// <summary>
        /// Gender is an int code, the same as in the get response.
        /// </summary>
        [Display(Name = "性别")]
        public int C002003 { get; set; }

        /// <summary>
        /// Birth date is nullable in rows, so an empty value comes back as null rather than
        /// DateTime.MinValue.
        /// </summary>
        [Display(Name = "出生日期")]
        public DateTime? C002004 { get; set; }

        [Display(Name = "年龄")]
        public int C002005 { get; set; }

        [Display(Name = "民族")]
        public string C002006 { get; set; }

        [Display(Name = "证件类型")]
        public string C002007 { get; set; }

        /// <summary>
        /// The document number is returned in each row as a plain string field, just as in the get
        /// response.
        /// </summary>
        [Display(Name = "证件号码")]
        public string C002008 { get; set; }

        [Display(Name = "证件地址")]
        public string C002009 { get; set; }

        [Display(Name = "证件发证机关")]
        public string C002010 { get; set; }

        /// <summary>
        /// The validity start and end are strings, so rows may hold any text the store contains.
        /// </summary>
        [Display(Name = "证件有效期始")]
        public string C002011 { get; set; }

        [Display(Name = "证件有效期止")]
        public string C002012 { get; set; }

        [Display(Name = "政治面貌")]
        public string C002013 { get; set; }

        [Display(Name = "籍贯")]
        public string C002014 { get; set; }

        [Display(Name = "家庭地址")]
        public string C002015 { get; set; }

        [Display(Name = "婚姻状况")]
        public string C002016 { get; set; }

        [Display(Name = "最高学历")]
        public string C002017 { get; set; }

        [Display(Name = "所学专业")]
        public string C002018 { get; set; }

        [Display(Name = "毕业院校")]
        public string C002019 { get; set; }

        [Display(Name = "毕业时间")]
        public DateTime? C002020 { get; set; }

        [Display(Name = "本人联系电话")]
        public string C002021 { get; set; }

        [Display(Name = "联系人姓名")]
        public string C002022 { get; set; }

        [Display(Name = "联系人关系")]
        public string C002023 { get; set; }

        [Display(Name = "联系人电话")]
        public string C002024 { get; set; }

        [Display(Name = "邮箱地址")]
        public string C002025 { get; set; } 

        /// <summary>
        /// Status is an int, while the export request passes C003001 as a string.
        /// </summary>
        [Display(Name = "人员状态")]
        public int C003001 { get; set; } 

        [Display(Name = "状态类型")]
        public string C003002 { get; set; }


        /// <summary>
        /// Hire and leave dates are nullable, so a row without a leave date returns null.
        /// </summary>
        [Display(Name = "入职日期")]
        public DateTime? C003004 { get; set; }

        [Display(Name = "离职日期")]
        public DateTime? C003005 { get; set; }

        [Display(Name = "员工类别")]
        public string C003006 { get; set; }

        [Display(Name = "招募类别")]
        public string C003007 { get; set; }

        [Display(Name = "招募来源")]
        public string C003008 { get; set; }

        [Display(Name = "行政区域")]
        public string C003009 { get; set; }

        [Display(Name = "直间类别")]
        public string C003010 { get; set; }

        [Display(Name = "职务")]
        public string C003011 { get; set; }

        [Display(Name = "职位")]
        public string C003012 { get; set; }

        [Display(Name = "职称")]
        public string C003013 { get; set; }

        [Display(Name = "职等")]
        public string C003014 { get; set; }

        /// <summary>
        /// The direct department's number and name are returned as stored, alongside
        /// C001001/C001002.
        /// </summary>
        [Display(Name = "直属部门编号")]
        public string C003015 { get; set; }

        [Display(Name = "直属部门名称")]
        public string C003016 { get; set; }
    }
}
