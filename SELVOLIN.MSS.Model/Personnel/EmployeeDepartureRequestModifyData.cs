namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System;
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 人员离职修改接口
    /// </summary>
    public class EmployeeDepartureRequestModifyData : BaseRequestDataDeleteByIds
    {
        /// <summary>
        /// 离职日期
        /// </summary>
        [Display(Name = "离职日期")]
        
        public DateTime? C003005 { get; set; }

        /// <summary>
        /// 状态类型
        /// </summary>
        [Display(Name = "状态类型")]
        
        public string C003002 { get; set; } = "";

        /// <summary>
        /// 离职原因
        /// </summary>
        [Display(Name = "离职原因")]
        
        public string C003003 { get; set; } = "";
    }
}
