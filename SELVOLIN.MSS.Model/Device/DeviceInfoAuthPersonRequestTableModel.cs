using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备授权名单列表请求模型
    /// </summary>
    public class DeviceInfoAuthPersonRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// 数据表单模型
        /// </summary>
        public DeviceInfoAuthPersonRequestTableData data { get; set; }
    }

    /// <summary>
    /// 设备授权名单列表请求参数
    /// </summary>
    public class DeviceInfoAuthPersonRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// 设备表ID
        /// </summary>
        [Display(Name = "设备表ID")]
        public string B002ID { get; set; }

        /// <summary>
        /// 员工编号
        /// </summary>
        [Display(Name = "员工编号")]
        public string C002001 { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        /// <summary>
        /// 部门编号
        /// </summary>
        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        /// <summary>
        /// 员工状态
        /// </summary>
        [Display(Name = "员工状态")]
        public string C003001 { get; set; }
    }
}
