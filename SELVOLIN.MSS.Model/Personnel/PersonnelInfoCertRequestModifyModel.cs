/*
 * Request for editing the identity-document section of a personnel record. The outer model wraps
 * one PersonnelInfoCertRequestModifyData, which picks the record through BaseRequestDataById and
 * carries name, gender, birth date, age, ethnicity, document details and native place. Only name,
 * gender, document type and document number are marked IsRequired(true).
 */
using SELVOLIN.MSS.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    public class PersonnelInfoCertRequestModifyModel : BaseRequestModel
    {
        public PersonnelInfoCertRequestModifyData data { get; set; }
    }

    public class PersonnelInfoCertRequestModifyData: BaseRequestDataById
    {
        [Display(Name = "姓名")]
        [IsRequired(true)]
        public string C002002 { get; set; }

        /// <summary>
        /// Gender is an int code, so an omitted value is 0 and cannot be told apart from an
        /// explicit 0.
        /// </summary>
        [Display(Name = "性别")]
        [IsRequired(true)]
        public int C002003 { get; set; }

        /// <summary>
        /// Non-nullable, so birth date cannot be sent as empty; if it is unset it is
        /// DateTime.MinValue.
        /// </summary>
        [Display(Name = "出生日期")]
        public DateTime C002004 { get; set; }

        /// <summary>
        /// Age is sent as its own int and is not computed from C002004 in this class.
        /// </summary>
        [Display(Name = "年龄")]
        public int C002005 { get; set; }

        [Display(Name = "民族")]
        public string C002006 { get; set; }

        [Display(Name = "证件类型")]
        [IsRequired(true)]
        public string C002007 { get; set; }

        [Display(Name = "证件号码")]
        [IsRequired(true)]
        public string C002008 { get; set; }

        [Display(Name = "证件地址")]
        public string C002009 { get; set; }

        [Display(Name = "证件发证机关")]
        public string C002010 { get; set; }

        /// <summary>
        /// The validity start and end are strings, so the type enforces no date format on them.
        /// </summary>
        [Display(Name = "证件有效期始")]
        public string C002011 { get; set; }

        [Display(Name = "证件有效期止")]
        public string C002012 { get; set; }

        [Display(Name = "籍贯")]
        public string C002014 { get; set; }

    }
}
