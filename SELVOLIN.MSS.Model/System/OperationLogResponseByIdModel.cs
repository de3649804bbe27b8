/*
 * Response wrapper for one operation log entry; its data class declares no members.
 */
namespace SELVOLIN.MSS.Model.System
{
    public class OperationLogResponseByIdModel:BaseResponseModel
    {
        public OperationLogResponseByIdData data { get; set; }
    }

    public  class OperationLogResponseByIdData
    {

    }
}
