using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备信息数据请求模型
    /// </summary>
    public class DeviceInfoRequestExportData : BaseRequestDataExportFields
    {
        /// <summary>
        /// 设备编号
        /// </summary>
        [Display(Name = "设备编号")]
        public string B002001 { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        [Display(Name = "设备名称")]
        public string B002002 { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]
        public string B002004 { get; set; }

        /// <summary>
        /// 功能类型
        /// </summary>
        [Display(Name = "功能类型")]
        [IsRequired(true)]
        public string B002006 { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        [Display(Name = "启用状态")]
        public string B002019 { get; set; }
    }
}
