namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System.Collections.Generic;
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 工作证模板表格返回数据
    /// </summary>
    public class WorkPermitResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public List<WorkPermitResponseTableData> data { get; set; }
    }

    /// <summary>
    /// 工作证模板表格-数据
    /// </summary>
    public class WorkPermitResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// 模板编号
        /// </summary>
        [Display(Name = "模板编号")]
        
        public string C025001 { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        [Display(Name = "模板名称")]
        
        public string C025002 { get; set; }

        /// <summary>
        /// 模板说明
        /// </summary>
        [Display(Name = "模板说明")]
        
        public string C025003 { get; set; }

        /// <summary>
        /// 模板数据
        /// </summary>
        [Display(Name = "模板数据")]
        
        public string C025004 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        
        public string C025005 { get; set; }
    }
}
