using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备指令异常信息列表返回数据
    /// </summary>
    public class DeviceInfoResponseTableModel : BaseTableResponseModel
    {

        /// <summary>
        /// 数据 
        /// </summary>
        public List<DeviceInfoResponseTableData> data { get; set; }
    }
}
