using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// B004-设备门控信息
    /// </summary>
    public class B004 : EntityBase
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        /// <summary>
        /// 门控组编号
        /// </summary>
        [Display(Name = "门控组编号")]
        public int B004001 { get; set; }

        /// <summary>
        /// 内置读头进出
        /// </summary>
        [Display(Name = "内置读头进出")]
        public string B004002 { get; set; }


        /// <summary>
        /// 外接读头进出
        /// </summary>
        [Display(Name = "外接读头进出")]
        public string B004003 { get; set; }

        /// <summary>
        /// 开门方式
        /// </summary>
        [Display(Name = "开门方式")]
        public string B004004 { get; set; }

        /// <summary>
        /// 锁驱动时长
        /// </summary>
        [Display(Name = "锁驱动时长")]
        public int B004005 { get; set; }

        /// <summary>
        /// 门磁类型
        /// </summary>
        [Display(Name = "门磁类型")]
        public string B004006 { get; set; }

        /// <summary>
        /// 超时报警
        /// </summary>
        [Display(Name = "超时报警")]
        public int B004007 { get; set; }

        /// <summary>
        /// 胁迫密码
        /// </summary>
        [Display(Name = "胁迫密码")]
        public string B004008 { get; set; }

        /// <summary>
        /// 常开时间段
        /// </summary>
        [Display(Name = "常开时间段")]
        public int B004009 { get; set; }

        /// <summary>
        /// 增长标志值
        /// </summary>
        [Display(Name = "增长标志值")]
        public int B004010 { get; set; }

        /// <summary>
        /// Parameterless constructor. Door group number, lock drive duration, timeout alarm,
        /// normally-open time slot and the increment flag B004010 all start at 0. No unit for the
        /// lock drive duration is given here. The reader directions, open mode and door sensor type
        /// are strings with no allowed values listed in this class.
        /// </summary>
        public B004()
        { }

    }
}
