/*
 * Wraps an operation log delete request; its data payload declares no members.
 */
namespace SELVOLIN.MSS.Model.System
{
    public class OperationLogRequestDeleteModel:BaseRequestModel
    {
        public OperationLogRequestDeleteData data { get; set; }
    }

    public  class OperationLogRequestDeleteData
    {

    }
}
