/*
 * Request that deletes device points by the ids in the shared delete payload.
 */
namespace SELVOLIN.MSS.Model.Device
{
    public class DevicePointRequestDeleteModel: BaseRequestModel
    {
        public BaseRequestDataDeleteByIds data { get; set; }
    }
}
