/*
 * Each row pairs one C001 department ID with one A002 department group ID.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.System
{
    public class A003 : EntityBase
    {
        [Display(Name = "部门ID")]
        public int C001ID { get; set; }

        [Display(Name = "部门组")]
        public int A002ID { get; set; }
    }
}
