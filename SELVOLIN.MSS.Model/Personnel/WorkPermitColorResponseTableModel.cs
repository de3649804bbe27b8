namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System.Collections.Generic;
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 工作证颜色表格返回数据
    /// </summary>
    public class WorkPermitColorResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public List<WorkPermitColorResponseTableData> data { get; set; }
    }

    /// <summary>
    /// 工作证颜色表格-数据
    /// </summary>
    public class WorkPermitColorResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// 颜色编号
        /// </summary>
        [Display(Name = "颜色编号")]
        
        public string C026001 { get; set; }

        /// <summary>
        /// 颜色名称
        /// </summary>
        [Display(Name = "颜色名称")]
        
        public string C026002 { get; set; }

        /// <summary>
        /// R
        /// </summary>
        [Display(Name = "R值")]
        
        public string C026003 { get; set; }

        /// <summary>
        /// G
        /// </summary>
        [Display(Name = "G值")]
        
        public string C026004 { get; set; }

        /// <summary>
        /// B
        /// </summary>
        [Display(Name = "B值")]
        
        public string C026005 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        
        public string C026006 { get; set; }
    }
}
