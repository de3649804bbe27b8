namespace SELVOLIN.MSS.IService.Device
{
    public interface IDevicePointService
    {
    }
}
