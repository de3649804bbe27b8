using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备管理平台-服务器维护-设备状态检测-首页列表
    /// 返回数据
    /// </summary>
    public class DeviceHomePageTaskResponseTableModel : BaseTableResponseModel
    {

        /// <summary>
        /// 数据 
        /// </summary>
        public List<DeviceHomePageTaskResponseTableData> data { get; set; }
    }

    /// <summary>
    /// 请求数据
    /// </summary>
    public class DeviceHomePageTaskResponseTableData
    {
        /// <summary>
        /// 分钟
        /// </summary>
        [Display(Name = "分钟")]
        public int Tminute { get; set; }

        /// <summary>
        /// 成功数量
        /// </summary>
        [Display(Name = "成功数量")]
        public int? SuccessCount { get; set; }


        /// <summary>
        /// 错误数量
        /// </summary>
        [Display(Name = "错误数量")]
        public int? ErrorCount { get; set; }
    }
}
