namespace SELVOLIN.MSS.IService.Device
{
    public interface ICardRecordDataService
    {
    }
}
