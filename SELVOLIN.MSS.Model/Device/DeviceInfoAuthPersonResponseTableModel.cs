using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备授权名单信息列表模型
    /// </summary>
    public class DeviceInfoAuthPersonResponseTableModel : BaseTableResponseModel
    {      
        /// <summary>
        /// 设备授权名单信息列表数据
        /// </summary>
        public List<DeviceInfoAuthPersonResponseTableData> data { get; set; }
    }
}
