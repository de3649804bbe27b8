/*
 * Carries one device command together with the person and device it concerns. C002 fields identify
 * the person and B002 fields the device. B008 fields describe the command itself with its timing,
 * status, result, priority and administrator flag. C008 fields add a second command type, content
 * and status next to a machine sequence number. It builds on BaseResponseDataID from
 * SELVOLIN.MSS.Common.
 */
using SELVOLIN.MSS.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    public class DeviceCommandModel : BaseResponseDataID
    {
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }
        [Display(Name = "人员编号")]
        public string C002001 { get; set; }
        [Display(Name = "人员姓名")]
        public string C002002 { get; set; }
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }
        [Display(Name = "设备编号")]
        public string B002001 { get; set; }
        [Display(Name = "设备名称")]
        public string B002002 { get; set; }
        [Display(Name = "设备序列号")]
        public string B008001 { get; set; }
        [Display(Name = "执行标志")]
        public string B008002 { get; set; }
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
        /// The three command times are nullable, so a command not yet allowed, started or finished
        /// can carry no time at all instead of DateTime.MinValue.
        /// </summary>
        [Display(Name = "允许开始时间")]
        public DateTime? B008009 { get; set; }
        [Display(Name = "执行时间")]
        public DateTime? B008010 { get; set; }
        [Display(Name = "执行完成时间")]
        public DateTime? B008011 { get; set; }
        [Display(Name = "执行状态")]
        public int B008012 { get; set; }
        [Display(Name = "执行结果")]
        public string B008013 { get; set; }
        [Display(Name = "优先级别")]
        public int B008014 { get; set; }
        [Display(Name = "管理员标志")]
        public int B008015 { get; set; }
        [Display(Name = "机具序号")]
        public int C008001 { get; set; }
        /// <summary>
        /// Shares its label with B008003, but the two are separate properties and neither is
        /// derived from the other here.
        /// </summary>
        [Display(Name = "指令类别")]
        public string C008003 { get; set; }
        [Display(Name = "指令内容")]
        public string C008008 { get; set; }
        [Display(Name = "执行状态")]
        public int C008012 { get; set; }
    }
}
