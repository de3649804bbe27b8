/*
 * Request that removes authorized administrators, using the shared delete-by-ids payload
 * unchanged.
 */
namespace SELVOLIN.MSS.Model.Device
{
    public class DeviceInfoAuthPersonAdminRequestDeleteModel: BaseRequestModel
    {
        public BaseRequestDataDeleteByIds data { get; set; }
    }
}
