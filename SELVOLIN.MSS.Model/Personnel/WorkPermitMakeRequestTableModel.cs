namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 工作证制作表格返回数据
    /// </summary>
    public class WorkPermitMakeRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public WorkPermitMakeRequestTableData data { get; set; }
    }

    /// <summary>
    /// 工作证制作表格-数据
    /// </summary>
    public class WorkPermitMakeRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// 人员编号
        /// </summary>
        [Display(Name = "人员编号")]
        
        public string C002001 { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [Display(Name = "姓名")]
        
        public string C002002 { get; set; }

        /// <summary>
        /// 部门ID
        /// </summary>
        [Display(Name = "直属部门编号")]
        
        public string C003015 { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "直属部门名称")]
        
        public string C003016 { get; set; }

        /// <summary>
        /// 入职日期
        /// </summary>
        [Display(Name = "入职日期")]
        
        public string C003004 { get; set; }

        /// <summary>
        /// 职位
        /// </summary>
        [Display(Name = "职位")]
        
        public string C003012 { get; set; }
    }
}
