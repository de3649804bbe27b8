/*
 * Wraps an operation log modify request; the payload adds nothing to BaseRequestDataID.
 */
namespace SELVOLIN.MSS.Model.System
{
    public class OperationLogRequestModifyModel:BaseRequestModel
    {
        public OperationLogRequestModifyData data { get; set; }
    }

    public  class OperationLogRequestModifyData: BaseRequestDataID
    {

    }
}
