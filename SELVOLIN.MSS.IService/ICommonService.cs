namespace SELVOLIN.MSS.IService
{
    public interface ICommonService
    {
    }
}
