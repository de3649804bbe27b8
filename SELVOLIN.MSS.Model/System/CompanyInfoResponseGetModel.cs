using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.System
{
    #region -- 列表数据表格形式 响应参数 --

    /// <summary>
    /// 企业信息 列表数据表格形式 响应参数
    /// </summary>
    public class CompanyInfoResponseGetModel : BaseResponseModel
    {
        /// <summary>
        /// This is a single company record, not a list. It also carries A010007 and A010008, which
        /// the save request type has no fields for.
        /// </summary>
        public CompanyInfoResponseGetData data { get; set; }
    }

    /// <summary>
    /// 企业信息 列表数据表格形式 响应参数
    /// </summary>
    public class CompanyInfoResponseGetData : BaseResponseDataID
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

        /// <summary>
        /// 服务器唯一码
        /// 
        /// </summary>
        [Display(Name = "服务器唯一码")]
        public string A010007 { get; set; }

        /// <summary>
        /// 系统授权码
        /// 
        /// </summary>
        [Display(Name = "系统授权码")]
        public string A010008 { get; set; }
    }

    #endregion
}
