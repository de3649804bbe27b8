using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备指令异常信息请求实体
    /// </summary>
    public class DeviceInfoRequestTableModel : BaseRequestModel
    {

        /// <summary>
        /// 数据
        /// </summary>
        public DeviceInfoRequestTableData data { set; get; }
    }


    /// <summary>
    /// Device list filter; all criteria are strings, so each may be left null to skip it.
    /// </summary>
    public class DeviceInfoRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// 设备系列
        /// </summary>
        [Display(Name = "设备系列")]
        public string B002022 { get; set; }

        /// <summary>
        /// 设备型号
        /// </summary>
        [Display(Name = "设备型号")]
        public string B002023 { get; set; }

        /// <summary>
        /// 序列列表
        /// </summary>
        [Display(Name = "序列号")]
        public string B002004 { get; set; }

        /// <summary>
        /// 设备功能
        /// </summary>
        [Display(Name = "功能类型")]
        public string B002006 { get; set; }

        /// <summary>
        /// 设备用途
        /// </summary>
        [Display(Name = "启用状态")]
        public string B002019 { get; set; }

        /// <summary>
        /// 网络状态
        /// </summary>
        [Display(Name = "网络状态")]
        public string B002021 { get; set; }
    }
}
