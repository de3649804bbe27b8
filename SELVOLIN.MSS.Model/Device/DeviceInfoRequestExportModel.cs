using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备信息请求模型
    /// </summary>
    public class DeviceInfoRequestExportModel: BaseRequestModel
    {
        /// <summary>
        /// 数据表单模型
        /// </summary>
        public DeviceInfoRequestExportData data { get; set; }
    }
}
