/*
 * Request for editing the contact section of a personnel record: own phone, an emergency contact's
 * name, relationship and phone, email, and home address. The record is picked through
 * BaseRequestDataById. None of these fields is marked IsRequired, and all are strings, so any of
 * them may arrive as null.
 */
using SELVOLIN.MSS.Common;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    public class PersonnelInfoContactRequestModifyModel : BaseRequestModel
    {
        public PersonnelInfoContactRequestModifyData data { get; set; }
    }

    public class PersonnelInfoContactRequestModifyData : BaseRequestDataById
    {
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

        [Display(Name = "家庭地址")]
        public string C002015 { get; set; }

    }
}
