/*
 * OperatorInfoAuditDepartRequestSaveData pairs A004ID with a comma-separated Ids string. The
 * wrapper's data property is typed OperatorInfoMenRequestSaveData.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    public class OperatorInfoAuditDepartRequestSaveModel : BaseRequestModel
    {
        public OperatorInfoMenRequestSaveData data { get; set; }
    }

    public class OperatorInfoAuditDepartRequestSaveData:BaseRequestDataID
    {
        public   int A004ID { get; set; }
        /// <summary>
        /// 用逗号分隔
        /// </summary>
        public string Ids { get; set; }
    }
}
