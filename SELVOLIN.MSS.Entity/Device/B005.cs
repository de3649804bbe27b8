using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// B005-门禁权限不下载表
    /// </summary>
    public class B005 : EntityBase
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
        public string B005001 { get; set; }


        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string B005002 { get; set; }

        /// <summary>
        /// Parameterless constructor. A row pairs a device ID and a person ID, and B005001 stores
        /// the device serial again beside B002ID. Nothing here keeps that copy in line with the
        /// device record.
        /// </summary>
        public B005()
        { }
    }
}
