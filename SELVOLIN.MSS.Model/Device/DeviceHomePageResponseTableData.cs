using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备管理平台-服务器维护-设备状态检测-首页列表
    /// 请求数据
    /// </summary>
    public class DeviceHomePageResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// 数据 
        /// </summary>
        public DeviceHomePageResponseTableData data { get; set; }
    }

    /// <summary>
    /// 请求数据
    /// </summary>
    public class DeviceHomePageResponseTableData 
    {
        /// <summary>
        /// 设备数量
        /// </summary>
        [Display(Name = "设备数量")]
        public int EquipmentCount { get; set; }

        /// <summary>
        /// 在线数量
        /// </summary>
        [Display(Name = "在线数量")]
        public int OnlineCount { get; set; }

        /// <summary>
        /// 离线数量
        /// </summary>
        [Display(Name = "离线数量")]
        public int OfflineCount { get; set; }

        /// <summary>
        /// 考勤点数量
        /// </summary>
        [Display(Name = "考勤点数量")]
        public int PointCount { get; set; }

        /// <summary>
        /// 全员考勤点
        /// </summary>
        [Display(Name = "全员考勤点")]
        public int AllStaffCount { get; set; }

        /// <summary>
        /// 全考勤点员工
        /// </summary>
        [Display(Name = "全考勤点员工")]
        public int StaffCount { get; set; }

        /// <summary>
        /// 授权考勤点
        /// </summary>
        [Display(Name = "授权考勤点")]
        public int AuthorizedCount { get; set; }


        /// <summary>
        /// 权限限定员工
        /// </summary>
        [Display(Name = "权限限定员工")]
        public int RestrictedCount { get; set; }

        /// <summary>
        /// 待执行指令
        /// </summary>
        [Display(Name = "待执行指令")]
        public int TobeExecutedCount { get; set; }

        /// <summary>
        /// 失败指令
        /// </summary>
        [Display(Name = "失败指令")]
        public int ExecutionFailedCount { get; set; }

        /// <summary>
        /// 权限差异数
        /// </summary>
        [Display(Name = "权限差异数")]
        public int DifferenceCount { get; set; }

        /// <summary>
        /// 人数
        /// </summary>
        [Display(Name = "人数")]
        public int Number { get; set; }


        /// <summary>
        /// 刷卡笔数
        /// </summary>
        [Display(Name = "刷卡笔数")]
        public int SwipeCount { get; set; }


    }
}
