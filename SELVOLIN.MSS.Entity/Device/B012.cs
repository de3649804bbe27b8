using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Captures one request from a device: its serial number, request address, table name, three
    /// timestamps, a type and the POST parameters, all as strings.
    /// </summary>
    public class B012 : EntityBase
    {
        [Display(Name = "设备序列号")]
        public string B012001 { get; set; }

        [Display(Name = "请求地址")]
        public string B012002 { get; set; }

        [Display(Name = "表名")]
        public string B012003 { get; set; }

        /// <summary>
        /// The timestamps are strings, not DateTime, so this type does no date parsing or checking.
        /// </summary>
        [Display(Name = "数据时间戳")]
        public string B012004 { get; set; }

        [Display(Name = "用户时间戳")]
        public string B012005 { get; set; }

        [Display(Name = "照片时间戳")]
        public string B012006 { get; set; }

        [Display(Name = "类型")]
        public string B012007 { get; set; }

        [Display(Name = "POST参数")]
        public string B012008 { get; set; }
    }
}
