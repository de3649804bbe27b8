/*
 * Response model returning one employee's summary: the envelope extends the shared response base
 * and holds a single data object. The field names are column-style codes, and each property's
 * human-readable label lives only in its Display attribute.
 */
using SELVOLIN.MSS.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// Compact view of one employee, a subset of PersonnelInfoResponseGetData.
    /// </summary>
    public class PersonnelResponseGetModel : BaseResponseModel
    {
        /// <summary>
        /// The payload; the envelope adds no other members.
        /// </summary>
        public PersonnelResponseGetData data { get; set; }
    }

    public class PersonnelResponseGetData : BaseResponseDataID
    {
        [Display(Name = "人员编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        /// <summary>
        /// Gender is an integer code, not text.
        /// </summary>
        [Display(Name = "性别")]
        public int C002003 { get; set; }

        [Display(Name = "年龄")]
        public int C002005 { get; set; }

        [Display(Name = "证件号码")]
        public string C002008 { get; set; }

        /// <summary>
        /// Personnel status is an integer code, while the following status type is a string.
        /// </summary>
        [Display(Name = "人员状态")]
        public int C003001 { get; set; }

        [Display(Name = "状态类型")]
        public string C003002 { get; set; }

        [Display(Name = "职务")]
        public string C003011 { get; set; }

        /// <summary>
        /// Nullable, so an employee without an entry date is represented as null rather than a
        /// default date.
        /// </summary>
        [Display(Name = "入职日期")]
        public DateTime? C003004 { get; set; }

        [Display(Name = "员工类别")]
        public string C003006 { get; set; }

        /// <summary>
        /// The direct department is carried as both an identifier and a name.
        /// </summary>
        [Display(Name = "直属部门编号")]
        public string C003015 { get; set; }

        [Display(Name = "直属部门名称")]
        public string C003016 { get; set; }
    }
}
