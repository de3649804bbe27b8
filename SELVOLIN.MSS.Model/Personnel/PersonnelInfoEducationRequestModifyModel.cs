/*
 * Request for editing the education section of a personnel record: highest education, major,
 * school and graduation time, with the record picked through BaseRequestDataById.
 */
using SELVOLIN.MSS.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    public class PersonnelInfoEducationRequestModifyModel: BaseRequestModel
    {
        public PersonnelInfoEducationRequestModifyData data { get; set; }
    }

    public class PersonnelInfoEducationRequestModifyData: BaseRequestDataById
    {
        [Display(Name = "最高学历")]
        public string C002017 { get; set; }

        [Display(Name = "所学专业")]
        public string C002018 { get; set; }

        [Display(Name = "毕业院校")]
        public string C002019 { get; set; }

        /// <summary>
        /// Nullable, so null can mean "no graduation time" rather than DateTime.MinValue.
        /// </summary>
        [Display(Name = "毕业时间")]
        public DateTime? C002020 { get; set; }

    }
}
