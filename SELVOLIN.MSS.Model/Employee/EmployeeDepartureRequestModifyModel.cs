/*
 * Request envelope for modifying an employee departure, adding a departure data payload to the
 * shared request base.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Model.Personnel;

namespace SELVOLIN.MSS.Model.Employee
{
    /// <summary>
    /// 离职请求，数据类型在 SELVOLIN.MSS.Model.Personnel
    /// </summary>
    public class EmployeeDepartureRequestModifyModel:BaseRequestModel
    {
        public EmployeeDepartureRequestModifyData data { get; set; }
    }
}
