/*
 * Carries the device-point lookup filter: the outer model wraps one
 * AccreditPersonRestrictionPointRequestTableData in data.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 授权限权功能，直接授权至员工
    /// 设备点查询
    /// </summary>
    public class AccreditPersonRestrictionPointRequestTableModel : BaseRequestModel
    {


        /// <summary>
        ///请求数据
        /// </summary>
        public AccreditPersonRestrictionPointRequestTableData data { get; set; }

    }

    /// <summary>
    /// Adds area, status and point-type criteria to BaseTableRequestModel, all as strings that stay
    /// null when not set.
    /// </summary>
    public class AccreditPersonRestrictionPointRequestTableData : BaseTableRequestModel
    {
        [Display(Name = "区域信息ID")]
        public string B023001 { get; set; }

        [Display(Name = "状态")]
        public string B016005 { get; set; }

        [Display(Name = "设备点类型")]
        public string B016003 { get; set; }
    }
}
