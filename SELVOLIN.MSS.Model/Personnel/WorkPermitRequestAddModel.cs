using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// 工作证模板添加接口
    /// </summary>
    public class WorkPermitRequestAddModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public WorkPermitRequestAddData data { get; set; }
    }

    /// <summary>
    /// 工作证模板添加接口-数据
    /// </summary>
    public class WorkPermitRequestAddData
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
        [IsRequired(true)]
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
