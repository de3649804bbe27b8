using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// DepartInfoRequestDeleteModel
    /// </summary>
    public class DepartInfoRequestDeleteModel: BaseRequestModel
    {
        /// <summary>
        /// data
        /// </summary>
        public DepartInfoRequestDeleteData data { get; set; }
    }

    /// <summary>
    /// DepartInfoRequestDeleteData
    /// </summary>
    public class DepartInfoRequestDeleteData
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Ids { get; set; }

    }
}
