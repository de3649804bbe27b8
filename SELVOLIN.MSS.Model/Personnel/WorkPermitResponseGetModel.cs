using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System.ComponentModel.DataAnnotations;

    /// <summary>
    /// 工作证模板详情返回数据
    /// </summary>
    public class WorkPermitResponseGetModel : BaseResponseModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public WorkPermitResponseGetData data { get; set; }
    }

    /// <summary>
    /// 工作证模板详情返回数据-数据
    /// </summary>
    public class WorkPermitResponseGetData : BaseResponseDataID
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
