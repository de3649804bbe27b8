/*
 * Permission row that pairs an A004 user ID with an A001 menu function ID and adds an int
 * attribute code.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.System
{
    public class A005 : EntityBase
    {
        [Display(Name = "用户ID")]
        public int A004ID { get; set; }

        [Display(Name = "功能ID")]
        public int A001ID { get; set; }

        [Display(Name = "属性")]
        public int A005001 { get; set; }
    }
}
