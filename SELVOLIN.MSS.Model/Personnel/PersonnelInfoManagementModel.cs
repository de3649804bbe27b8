using SELVOLIN.MSS.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// 卡片信息 新发卡操作 请求model
    /// </summary>
    public class PersonnelCardRequestSetModel : BaseRequestModel
    {
        /// <summary>
        /// Hides the base data member; the set data derives from BaseResponseDataID, so it carries
        /// that base's ID, and its DateTime fields default to DateTime.MinValue when absent, which
        /// IsRequired may not catch.
        /// </summary>
        public new PersonnelCardRequestSetData data { get; set; }
    }
    /// <summary>
    /// 卡片信息 新发卡操作 请求data
    /// </summary>
    public class PersonnelCardRequestSetData: BaseResponseDataID
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        [Display(Name = "人员ID")]
        [IsRequired]
        public int C002ID { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        [Display(Name = "卡号")]
        [IsRequired]
        public string C005002 { get; set; }

        /// <summary>
        /// 序列号 
        /// </summary>
        [Display(Name = "序列号")]
        [IsRequired]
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
        public DateTime C005005 { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        [Display(Name = "状态")]
        [IsRequired]
        public int C005006 { get; set; }

        /// <summary>
        /// ZK管理员
        /// </summary>
        [Display(Name = "ZK管理员")]
        public int C005007 { get; set; }

        /// <summary>
        /// ZK指纹卡
        /// </summary>
        [Display(Name = "ZK指纹卡")]
        public int C005008 { get; set; }

        /// <summary>
        /// 指纹数
        /// </summary>
        [Display(Name = "指纹数")]
        [IsRequired]
        public int C005009 { get; set; }

        /// <summary>
        /// ZK人脸模板
        /// </summary>
        [Display(Name = "ZK人脸模板")]
        public int C005010 { get; set; }

        /// <summary>
        /// FACE580人脸模板
        /// </summary>
        [Display(Name = "FACE580模板")]
        public int C005011 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string C005012 { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [Display(Name = "开始时间")]
        [IsRequired]
        public DateTime C005013 { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        [IsRequired]
        public DateTime C005014 { get; set; }
    }
    /// <summary>
    /// 人员编号 返回model
    /// </summary>
    public class PersonnelNumberResponseModel : BaseResponseModel
    {
        /// <summary>
        /// Hides the base data member with one person number plus the base ID.
        /// </summary>
        public new PersonnelNumberResponseData data { get; set; }
    }

    /// <summary>
    /// 人员编号 返回data
    /// </summary>
    public class PersonnelNumberResponseData : BaseResponseDataID
    {
        /// <summary>
        /// 人员编号
        /// </summary>
        [Display(Name = "人员编号")]
        public string C002001 { get; set; }
    }
    /// <summary>
    /// 人员信息 列表 请求model
    /// </summary>
    public class PersonnelInfoRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// Hides the base data member; person status is a string here but an int in the job info,
        /// so the filter value is text that gets compared or parsed.
        /// </summary>
        public new PersonnelInfoRequestTableData data { get; set; }
    }

    /// <summary>
    /// 人员信息 列表 请求data
    /// </summary>
    public class PersonnelInfoRequestTableData : BaseTableRequestModel
    {
        #region 列表检索请求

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
        /// 人员状态
        /// </summary>
        [Display(Name = "人员状态")]
        public string C003001 { get; set; }

        /// <summary>
        /// 员工类别
        /// </summary>
        [Display(Name = "员工类别")]
        public string C003006 { get; set; }

        /// <summary>
        /// 直间类别
        /// </summary>
        [Display(Name = "直间类别")]
        public string C003010 { get; set; }

        /// <summary>
        /// 部门编号
        /// </summary>
        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        #endregion

    }

    /// <summary>
    /// 人员信息 列表 返回model
    /// </summary>
    public class PersonnelInfoResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// Hides the base data member with a list of rows whose type is defined elsewhere in this
        /// namespace.
        /// </summary>
        public new List<PersonnelInfoResponseTableData> data { get; set; }
    }

}
