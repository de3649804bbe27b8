using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 授权限权功能，直接限权管理用保存数据
    /// 请求数据
    /// </summary>
    public class AccreditPersonRestrictionRequestSaveModel : BaseRequestModel
    {

        /// <summary>
        /// 请求数据
        /// </summary>
        public AccreditPersonRestrictionRequestSaveData data { get; set; }
    }

    /// <summary>
    /// Bulk grant or restrict request: every selected person is paired with every selected device
    /// point.
    /// </summary>
    public class AccreditPersonRestrictionRequestSaveData
    {

        /// <summary>
        /// 选中人员ID
        /// </summary>
        [Display(Name = "选中人员ID")]
        public string ids { set; get; }

        /// <summary>
        /// 选中设备点ID
        /// </summary>
        [Display(Name = "选中设备点ID")]
        public string ids1 { set; get; }


        /// <summary>
        /// 类型
        /// </summary>
        [Display(Name = "类型")]
        public int B023001 { get; set; }

        /// <summary>
        /// 限权类型
        /// </summary>
        [Display(Name = "限定类型")]
        public int B023005 { get; set; }


    }

    /// <summary>
    /// 事件授权限权管理，保存数据
    /// </summary>
    public class AccreditPersonRestrictionTriggerRequestSaveData
    {
        /// <summary>
        /// 设备点ID
        /// </summary>
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }

        /// <summary>
        /// 员工ID
        /// </summary>
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }
    }
}
