    using global::System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 企业信息 列表数据表格形式 请求参数
    /// </summary>
    public class CompanyInfoRequestSaveModel : BaseRequestModel
    {
        /// <summary>
        /// A010001 to A010003 are required. A010007 and A010008 are not part of this type, so a
        /// save cannot set them.
        /// </summary>
        public CompanyInfoRequestSaveData data { get; set; }
    }

    /// <summary>
    /// 企业信息 列表数据表格形式 请求参数
    /// </summary>
    public class CompanyInfoRequestSaveData : BaseRequestDataID
    {
        /// <summary>
        /// 企业名称
        /// 
        /// </summary>
        [Display(Name = "企业名称")]
        [IsRequired]
        public string A010001 { get; set; }

        /// <summary>
        /// 企业地址
        /// 
        /// </summary>
        [Display(Name = "企业地址")]
        [IsRequired]
        public string A010002 { get; set; }

        /// <summary>
        /// 企业电话
        /// 
        /// </summary>
        [Display(Name = "企业电话")]
        [IsRequired]
        public string A010003 { get; set; }

        /// <summary>
        /// 联系人
        /// 
        /// </summary>
        [Display(Name = "联系人")]
        public string A010004 { get; set; }

        /// <summary>
        /// 联系人电话
        /// 
        /// </summary>
        [Display(Name = "联系人电话")]
        public string A010005 { get; set; }

        /// <summary>
        /// 联系人邮箱
        /// 
        /// </summary>
        [Display(Name = "联系人邮箱")]
        public string A010006 { get; set; }
    }
}
