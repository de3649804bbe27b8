/*
 * Holds one command queued for a device on behalf of a person. It records what to run (category,
 * content, card, door group, time period, sequence number), when it may start, when it ran and
 * finished, and its status, result and priority. Status, execution flag, priority and
 * administrator flag are plain ints, so they default to 0 when not set.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    public class B008 : EntityBase
    {
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "设备序列号")]
        public string B008001 { get; set; }

        [Display(Name = "执行标志")]
        public int B008002 { get; set; }

        [Display(Name = "指令类别")]
        public string B008003 { get; set; }

        [Display(Name = "门控组编号")]
        public int B008004 { get; set; }

        [Display(Name = "时间段编号")]
        public int B008005 { get; set; }

        [Display(Name = "序号")]
        public int B008006 { get; set; }

        [Display(Name = "卡号")]
        public string B008007 { get; set; }

        [Display(Name = "指令内容")]
        public string B008008 { get; set; }

        /// <summary>
        /// The three timestamps are nullable DateTime, so a command that has not started or
        /// finished can leave them null.
        /// </summary>
        [Display(Name = "允许开始时间")]
        public global::System.DateTime? B008009 { get; set; }

        [Display(Name = "执行时间")]
        public global::System.DateTime? B008010 { get; set; }

        [Display(Name = "执行完成时间")]
        public global::System.DateTime? B008011 { get; set; }

        [Display(Name = "执行状态")]
        public int B008012 { get; set; }

        [Display(Name = "执行结果")]
        public string B008013 { get; set; }

        [Display(Name = "优先级别")]
        public int B008014 { get; set; }

        [Display(Name = "管理员标志")]
        public int B008015 { get; set; }

        [Display(Name = "备注")]
        public string B008016 { get; set; }
    }
}
