using SELVOLIN.MSS.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// C004 卡片信息 列表 返回model
    /// </summary>
    public class CardInfoResponseTableData : BaseResponseDataID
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
        /// 入职日期
        /// </summary>
        [Display(Name = "入职日期")]
        public DateTime? C003004 { get; set; }

        /// <summary>
        /// 职位
        /// </summary>
        [Display(Name = "职位")]
        public string C003012 { get; set; }

        /// <summary>
        /// 直属部门
        /// </summary>
        [Display(Name = "直属部门编号")]
        public string C003015 { get; set; }

        /// <summary>
        /// 直属部门
        /// </summary>
        [Display(Name = "直属部门名称")]
        public string C003016 { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        [Display(Name = "卡号")]
        public string C005002 { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]
        public string C005003 { get; set; }

        /// <summary>
        /// 标准卡号
        /// </summary>
        [Display(Name = "标准卡号")]
        public string C005004 { get; set; }

        /// <summary>
        /// 发卡时间
        /// </summary>
        [Display(Name = "发卡时间")]
        public DateTime? C005005 { get; set; }

        /// <summary>
        /// 注销时间
        /// </summary>
        [Display(Name = "注销时间")]
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>
        [Display(Name = "创建者")]
        public string Creator { get; set; }
    }
    /// <summary>
    /// C004 卡片信息 导出 model
    /// </summary>
    public class CardInfoRequestExportModel : BaseRequestModel
    {
        /// <summary>
        /// The new keyword hides the base class data member, so code that sees this object as
        /// BaseRequestModel reads the base member, not this one; export field filters come from
        /// BaseRequestDataExportFields.
        /// </summary>
        public new CardInfoRequestExportData data { get; set; }
    }
    /// <summary>
    /// C004 卡片信息 导出 data
    /// </summary>
    public class CardInfoRequestExportData : BaseRequestDataExportFields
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
        /// 直属部门名称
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

        /// <summary>
        /// 卡号
        /// </summary>
        [Display(Name = "卡号")]
        public string C005002 { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]
        public string C005003 { get; set; }

        /// <summary>
        /// 发卡日期
        /// </summary>
        [Display(Name = "发卡时间")]
        public string C005005 { get; set; }
    }
}
