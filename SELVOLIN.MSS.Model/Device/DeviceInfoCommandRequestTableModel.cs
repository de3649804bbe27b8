/*
 * Paged query for a device's command records. The filter payload extends the table-request base,
 * so paging settings travel with the filters. Every filter here is a string, including the device
 * id and the execution flag.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class DeviceInfoCommandRequestTableModel : BaseRequestModel
    {
        public DeviceInfoCommandRequestTableData data { get; set; }
    }

    /// <summary>
    /// Derives from BaseTableRequestModel, not from a request-data base, so the paging fields sit
    /// inside data.
    /// </summary>
    public class DeviceInfoCommandRequestTableData : BaseTableRequestModel
    {
        [Display(Name = "设备表ID")]
        public string B002ID { get; set;}

        [Display(Name = "执行标志")]
        public string B008002 { get; set;}

        [Display(Name = "任务类型")]
        public string B008003 { get; set; }

        /// <summary>
        /// Lets the query filter on the command content, which the search variant does not offer.
        /// </summary>
        [Display(Name = "指令内容")]
        public string B008008 { get; set; }

        [Display(Name = "员工编号")]
        public string C002001 { get; set; }

        [Display(Name = "员工姓名")]
        public string C002002 { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        /// <summary>
        /// Filters on the execution result text.
        /// </summary>
        [Display(Name = "执行结果")]
        public string B008013 { get; set; }

        [Display(Name = "备注")]
        public string B008016 { get; set; }

    }
}
