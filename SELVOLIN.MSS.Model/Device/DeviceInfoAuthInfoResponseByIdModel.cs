/*
 * Response envelope for a single authorization record, whose payload adds nothing to the shared
 * id-bearing response data.
 */
namespace SELVOLIN.MSS.Model.Device
{
    public class DeviceInfoAuthInfoResponseByIdModel : BaseResponseModel
    {
        /// <summary>
        /// Stays null unless the call filled it in.
        /// </summary>
        public DeviceInfoAuthInfoResponseByIdData data { get; set; }
    }

    /// <summary>
    /// 成功时返回的数据
    /// </summary>
    public class DeviceInfoAuthInfoResponseByIdData : BaseResponseDataID
    {
    }
}
