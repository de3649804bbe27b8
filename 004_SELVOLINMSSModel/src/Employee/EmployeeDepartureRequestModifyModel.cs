using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.Employee
{
    /// <summary>
    /// Its data type is not defined among the shapes here.
    /// </summary>
    public class EmployeeDepartureRequestModifyModel:BaseRequestModel
    {
        public EmployeeDepartureRequestModifyData data { get; set; }
    }
}
