/*
 * Request for editing the remaining personnel details: political status, marital status, card
 * number and record-creation time, with the record picked through BaseRequestDataById.
 */
using SELVOLIN.MSS.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    public class PersonnelInfoOtherRequestModifyModel : BaseRequestModel
    {
        public PersonnelInfoOtherRequestModifyData data { get; set; }
    }

    public class PersonnelInfoOtherRequestModifyData : BaseRequestDataById
    {
        [Display(Name = "政治面貌")]
        public string C002013 { get; set; }

        [Display(Name = "婚姻状况")]
        public string C002016 { get; set; }

        /// <summary>
        /// The card number uses the C003 prefix, unlike the C002 fields around it, yet it is edited
        /// through this same request.
        /// </summary>
        [Display(Name = "卡号")]
        public string C003025 { get; set; }

        /// <summary>
        /// Nullable, so the creation time can be left empty.
        /// </summary>
        [Display(Name = "建档时间")]
        public DateTime? C002035 { get; set; }


    }
}
