using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备信息请求模型
    /// </summary>
    public class DeviceInfoRequestDeleteModel: BaseRequestModel
    {
        /// <summary>
        /// 数据表单模型
        /// </summary>
        public BaseRequestDataDeleteByIds data { get; set; }
    }
}
