/*
 * Heartbeat request whose only payload is a device serial number in data.sn.
 */
namespace SELVOLIN.MSS.Model.SignalingPush
{
    public class HeartbeatRequestModel : BaseRequestModel
    {
        public HeartbeatRequestData data { get; set; }
    }
    public class HeartbeatRequestData
    {
        public string sn { get; set; }
    }
}
