namespace SELVOLIN.MSS.IService.Personnel
{
    public interface IWorkPermitMakeService
    {
    }
}
