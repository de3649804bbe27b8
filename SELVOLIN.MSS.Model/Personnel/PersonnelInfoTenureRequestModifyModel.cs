/*
 * Request for editing the tenure section of a personnel record: hire date, employee category,
 * recruitment category and recruitment source, all marked IsRequired(true), with the record picked
 * through BaseRequestDataById.
 */
using SELVOLIN.MSS.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    public class PersonnelInfoTenureRequestModifyModel: BaseRequestModel
    {
        public PersonnelInfoTenureRequestModifyData data { get; set; }
    }

    public class PersonnelInfoTenureRequestModifyData :BaseRequestDataById
    {
        /// <summary>
        /// Nullable despite IsRequired(true), so null is still a value this property can hold.
        /// </summary>
        [Display(Name = "入职日期")]
        [IsRequired(true)]
        public DateTime? C003004 { get; set; }

        [Display(Name = "员工类别")]
        [IsRequired(true)]
        public string C003006 { get; set; }

        [Display(Name = "招募类别")]
        [IsRequired(true)]
        public string C003007 { get; set; }

        [Display(Name = "招募来源")]
        [IsRequired(true)]
        public string C003008 { get; set; }

    }
}
