/*
 * Paged search over command records that takes the same filters as the command table request,
 * minus content, result and remark. All filters are strings, and paging comes from the
 * table-request base.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class DeviceInfoCommandSearchRequestTableModel: BaseRequestModel
    {
        public DeviceInfoCommandSearchRequestTableData data { get; set; }
    }

    /// <summary>
    /// Also derives from BaseTableRequestModel, so the paging settings travel inside data.
    /// </summary>
    public class DeviceInfoCommandSearchRequestTableData: BaseTableRequestModel
    {
        [Display(Name = "设备表ID")]
        public string B002ID { get; set; }

        /// <summary>
        /// The execution flag is text here, though the response carries it as an int.
        /// </summary>
        [Display(Name = "执行标志")]
        public string B008002 { get; set; }

        [Display(Name = "任务类型")]
        public string B008003 { get; set; }

        /// <summary>
        /// Employee and department filters use both code and name.
        /// </summary>
        [Display(Name = "员工编号")]
        public string C002001 { get; set; }

        [Display(Name = "员工姓名")]
        public string C002002 { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }
    }
}
