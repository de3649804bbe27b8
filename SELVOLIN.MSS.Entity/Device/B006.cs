using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// B006-门禁时段组合表
    /// </summary>
    public class B006 : EntityBase
    {


        /// <summary>
        /// 设备ID
        /// </summary>
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        /// <summary>
        /// 人员ID
        /// </summary>
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        /// <summary>
        /// 设备序列号
        /// </summary>
        [Display(Name = "设备序列号")]
        public string B006001 { get; set; }

        /// <summary>
        /// 门控组编号
        /// </summary>
        [Display(Name = "门控组编号")]
        public int B006002 { get; set; }

        /// <summary>
        /// 时间段编号
        /// </summary>
        [Display(Name = "时间段编号")]
        public int B006003 { get; set; }


        /// <summary>
        /// Parameterless constructor. Each row ties one person and one device to a door group
        /// number B006002 and a time slot number B006003, all starting at 0. The device serial
        /// B006001 repeats device data beside B002ID, so it must be updated together with it.
        /// </summary>
        public B006()
        { }

    }
}
