/*
 * Department group holding only a name and a description. A003 rows assign departments to it and
 * A004 users point to it.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.System
{
    public class A002 : EntityBase
    {
        [Display(Name = "部门组名称")]
        public string A002001 { get; set; }

        [Display(Name = "部门组说明")]
        public string A002002 { get; set; }
    }
}
