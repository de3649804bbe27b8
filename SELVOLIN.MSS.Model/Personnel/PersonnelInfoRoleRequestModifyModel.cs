/*
 * Request for editing the role section of a personnel record: direct/indirect category, duty,
 * position, title and grade, with the record picked through BaseRequestDataById.
 */
using SELVOLIN.MSS.Common;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    public class PersonnelInfoRoleRequestModifyModel : BaseRequestModel
    {
        public PersonnelInfoRoleRequestModifyData data { get; set; }
    }

    public class PersonnelInfoRoleRequestModifyData: BaseRequestDataById
    {
        /// <summary>
        /// The only field here marked IsRequired(true); the other four may arrive as null.
        /// </summary>
        [Display(Name = "直间类别")]
        [IsRequired(true)]
        public string C003010 { get; set; }

        [Display(Name = "职务")]
        public string C003011 { get; set; }

        [Display(Name = "职位")]
        public string C003012 { get; set; }

        [Display(Name = "职称")]
        public string C003013 { get; set; }

        [Display(Name = "职等")]
        public string C003014 { get; set; }

    }
}
