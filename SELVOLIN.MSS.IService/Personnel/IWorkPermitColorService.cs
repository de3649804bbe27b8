namespace SELVOLIN.MSS.IService.Personnel
{
    public interface IWorkPermitColorService
    {
    }
}
