/*
 * Has the same fields, types and labels as B008, numbered B009 and kept as its own type. It names
 * the target device and person, the command category and content, the scheduling and execution
 * timestamps, and the status, result and priority.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    public class B009 : EntityBase
    {
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "设备序列号")]
        public string B009001 { get; set; }

        [Display(Name = "执行标志")]
        public int B009002 { get; set; }

        [Display(Name = "指令类别")]
        public string B009003 { get; set; }

        [Display(Name = "门控组编号")]
        public int B009004 { get; set; }

        [Display(Name = "时间段编号")]
        public int B009005 { get; set; }

        [Display(Name = "序号")]
        public int B009006 { get; set; }

        [Display(Name = "卡号")]
        public string B009007 { get; set; }

        [Display(Name = "指令内容")]
        public string B009008 { get; set; }

        /// <summary>
        /// The three DateTime? fields can be null, while the int status, flag and priority fields
        /// default to 0 when not set.
        /// </summary>
        [Display(Name = "允许开始时间")]
        public global::System.DateTime? B009009 { get; set; }

        [Display(Name = "执行时间")]
        public global::System.DateTime? B009010 { get; set; }

        [Display(Name = "执行完成时间")]
        public global::System.DateTime? B009011 { get; set; }

        [Display(Name = "执行状态")]
        public int B009012 { get; set; }

        [Display(Name = "执行结果")]
        public string B009013 { get; set; }

        [Display(Name = "优先级别")]
        public int B009014 { get; set; }

        [Display(Name = "管理员标志")]
        public int B009015 { get; set; }

        [Display(Name = "备注")]
        public string B009016 { get; set; }
    }
}
