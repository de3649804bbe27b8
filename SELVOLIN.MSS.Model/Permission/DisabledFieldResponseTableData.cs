/*
 * One row of a disabled-field table. It pairs an item name with its database field and inherits
 * whatever identifier BaseResponseDataID supplies.
 */
using SELVOLIN.MSS.Common;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Permission
{
    public class DisabledFieldResponseTableData:BaseResponseDataID
    {
        [Display(Name = "项目名称")]
        public string A021001 { get; set; }

        [Display(Name = "数据库字段")]
        public string A021002 { get; set; }
    }
}
