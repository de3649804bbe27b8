using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备指令异常信息        执行失败请求条件
    /// </summary>
    public class DeviceInfoExecuteFailedRequestTableModel : BaseRequestModel
    {


        /// <summary>
        ///请求数据
        /// </summary>
        public DeviceInfoExecuteFailedRequestTableData data { get; set; }

    }

    /// <summary>
    /// Failed command filter; execution time is nullable so the filter can be left open.
    /// </summary>
    public class DeviceInfoExecuteFailedRequestTableData : BaseTableRequestModel
    {

        /// <summary>
        /// 设备功能
        /// </summary>
        [Display(Name = "功能类型")]
        public string B002006 { get; set; }

        /// <summary>
        /// 员工编号
        /// </summary>
        [Display(Name = "员工编号")]
        public string C002001 { get; set; }

        /// <summary>
        /// 员工姓名
        /// </summary>
        [Display(Name = "员工姓名")]
        public string C002002 { get; set; }

        /// <summary>
        /// 序列
        /// </summary>
        [Display(Name = "序列号")]
        public string B002004 { get; set; }

        /// <summary>
        /// 执行时间
        /// </summary>
        [Display(Name = "执行时间")]
        public DateTime? B008010 { get; set; }
    }
}
