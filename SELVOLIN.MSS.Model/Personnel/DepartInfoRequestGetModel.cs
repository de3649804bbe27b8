using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// DepartInfoRequestGetModel
    /// </summary>
    public class DepartInfoRequestGetModel: BaseRequestModel
    {
        /// <summary>
        /// data
        /// </summary>
        public DepartInfoRequestGetData data { get; set; }
    }

    /// <summary>
    /// DepartInfoRequestGetData
    /// </summary>
    public class DepartInfoRequestGetData
    {
        /// <summary>
        /// ID
        /// </summary>
        [Display(Name = "ID")]
        public int ID { get; set; }

    }
}
