using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// DepartInfoRequestModel
    /// </summary>
    public class DepartInfoRequestModel : BaseRequestModel
    {
        /// <summary>
        /// data
        /// </summary>
        public DepartInfoRequestData data { get; set; }
    }

    /// <summary>
    /// DepartInfoRequestData
    /// </summary>
    public class DepartInfoRequestData : BaseTableRequestModel
    {
        /// <summary>
        /// 上级部门编号
        /// </summary>
        [Display(Name = "上级部门编号")]      
        public string C001004 { get; set; }
    }

    /// <summary>
    /// DepartTreeInfoRequestModel
    /// </summary>
    public class DepartTreeInfoRequestModel : BaseRequestModel
    {
        /// <summary>
        /// data
        /// </summary>
        public DepartTreeInfoRequestData data { get; set; }
    }

    /// <summary>
    /// DepartTreeInfoRequestData
    /// </summary>
    public class DepartTreeInfoRequestData : BaseTableRequestModel
    {
        /// <summary>
        /// 上级部门编号
        /// </summary>
        [Display(Name = "上级部门编号")]        
        public string C001004 { get; set; }
    }
}
