/*
 * Export request. Its data inherits BaseRequestDataExportFields and adds personnel number, name,
 * status, employee category, direct/indirect category and direct department number and name. All
 * of these are strings with no IsRequired mark, so any of them may be null.
 */
using SELVOLIN.MSS.Common;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    public class PersonnelInfoRequestExportModel : BaseRequestModel
    {
        public PersonnelInfoRequestExportData data { get; set; }
    }

    public class PersonnelInfoRequestExportData : BaseRequestDataExportFields
    {
        [Display(Name = "人员编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        /// <summary>
        /// Status is a string here, although the add, get and table classes type C003001 as int.
        /// </summary>
        [Display(Name = "人员状态")]
        public string C003001 { get; set; }

        [Display(Name = "员工类别")]
        public string C003006 { get; set; }

        [Display(Name = "直间类别")]
        public string C003010 { get; set; }

        [Display(Name = "直属部门编号")]
        public string C003015 { get; set; }

        [Display(Name = "直属部门名称")]
        public string C003016 { get; set; }
    }
}
