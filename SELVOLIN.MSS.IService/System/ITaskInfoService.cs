namespace SELVOLIN.MSS.IService.System
{
    public interface ITaskInfoService
    {
    }
}
