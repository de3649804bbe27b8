/*
 * Paged list of command records returned for a device. Each row holds the target serial, the
 * employee, the command type and content, execution flag and state, times, result and remarks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class DeviceInfoCommandResponseTableModel: BaseTableResponseModel
    {
        /// <summary>
        /// A list, so an empty page comes back as an empty or null collection rather than a single
        /// object.
        /// </summary>
        public List<DeviceInfoCommandResponseTableData> data { get; set;}
    }

    public class DeviceInfoCommandResponseTableData : BaseResponseDataID
    {
        [Display(Name = "设备序列号")]
        public string B008001 { get; set; }

        [Display(Name = "员工编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        [Display(Name = "指令类别")]
        public string B008003 { get; set; }

        [Display(Name = "执行内容")]
        public string B008008 { get; set; }

        /// <summary>
        /// An int here, while the request models carry the same flag as a string.
        /// </summary>
        [Display(Name = "执行标志")]
        public int B008002 { get; set; }

        /// <summary>
        /// Execution state is a separate int from the execution flag above.
        /// </summary>
        [Display(Name = "执行状态")]
        public int B008012 { get; set; }

        /// <summary>
        /// Nullable, since a command that has not run yet has no execution time.
        /// </summary>
        [Display(Name = "执行时间")]
        public DateTime? B008010 { get; set; }

        [Display(Name = "返回结果")]
        public string B008013 { get; set; }

        /// <summary>
        /// Also nullable, so rows can come back without a creation time.
        /// </summary>
        [Display(Name = "创建时间")]
        public DateTime? CreateTime { get; set; }

        [Display(Name = "备注")]
        public string B008016 { get; set; }
    }
}
