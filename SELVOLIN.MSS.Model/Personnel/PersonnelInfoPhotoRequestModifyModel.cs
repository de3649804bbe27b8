/*
 * Request for changing a personnel record's work-badge image, which C002027 carries as a string;
 * the record is picked through BaseRequestDataById.
 */
using SELVOLIN.MSS.Common;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    public class PersonnelInfoPhotoRequestModifyModel: BaseRequestModel
    {
        public PersonnelInfoPhotoRequestModifyData data { get; set; }
    }

    public class PersonnelInfoPhotoRequestModifyData: BaseRequestDataById
    {
        [Display(Name = "工作证图片")]
        public string C002027 { get; set; }

    }
}
