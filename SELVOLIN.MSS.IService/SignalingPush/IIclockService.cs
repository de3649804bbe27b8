namespace SELVOLIN.MSS.IService.SignalingPush
{
    public interface IIclockService
    {
    }
}
