using SELVOLIN.MSS.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel 
{
    /// <summary>
    /// 卡片信息 列表 请求model
    /// </summary>
    public class MediumInfoRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// Hides the base data member with the table search data; paging and sorting fields come
        /// from BaseTableRequestModel, and the search fields here are all strings, so empty or null
        /// values reach the query as they are.
        /// </summary>
        public new MediumInfoRequestTableData data { get; set; }
    }

    /// <summary>
    /// 卡片信息 列表 请求data
    /// </summary>
    public class MediumInfoRequestTableData : BaseTableRequestModel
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
        /// 直属部门编号
        /// </summary>
        [Display(Name = "直属部门编号")]
        public string C003015 { get; set; }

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
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]
        public string C005003 { get; set; }

        #endregion

    }

    /// <summary>
    /// 卡片信息 列表 返回model
    /// </summary>
    public class MediumInfoResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// Hides the base data member with a list of rows; a caller holding the base type sees the
        /// base member instead, so serialisation depends on the declared type.
        /// </summary>
        public new List<MediumInfoResponseTableData> data { get; set; }
    }

    /// <summary>
    /// 卡片信息 列表 返回data
    /// </summary>
    public class MediumInfoResponseTableData : BaseResponseDataID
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
        /// 直属部门编号
        /// </summary>
        [Display(Name = "直属部门编号")]
        public string C003015 { get; set; }

        /// <summary>
        /// 直属部门名称
        /// </summary>
        [Display(Name = "直属部门名称")]
        public string C003016 { get; set; }

        /// <summary>
        /// 人员状态
        /// </summary>
        [Display(Name = "人员状态")]
        public int C003001 { get; set; }

        /// <summary>
        /// 入职日期
        /// </summary>
        [Display(Name = "入职日期")]
        public DateTime? C003004 { get; set; }

        /// <summary>
        /// 离职日期
        /// </summary>
        [Display(Name = "离职日期")]
        public DateTime? C003005 { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]
        public string C005003 { get; set; }

        /// <summary>
        /// 扇区
        /// </summary>
        [Display(Name = "扇区")]
        public int? C005001 { get; set; }

        /// <summary>
        /// 卡状态
        /// </summary>
        [Display(Name = "状态")]
        public int? C005006 { get; set; }

        /// <summary>
        /// ZK管理员
        /// </summary>
        [Display(Name = "ZK管理员")]
        public int? C005007 { get; set; }

        /// <summary>
        /// ZK指纹卡
        /// </summary>
        [Display(Name = "ZK指纹卡")]
        public int? C005008 { get; set; }

        /// <summary>
        /// 指纹数
        /// </summary>
        [Display(Name = "指纹数")]
        public int? C005009 { get; set; }

        /// <summary>
        /// ZK人脸模板
        /// </summary>
        [Display(Name = "ZK人脸模板")]
        public int? C005010 { get; set; }

        #endregion

    }


    /// <summary>
    /// C005 卡片信息 导出 model
    /// </summary>
    public class MediumInfoRequestExportModel : BaseRequestModel
    {
        /// <summary>
        /// Hides the base data member; this export filters only on person number and name, unlike
        /// the list request, which also filters by department, hire date and serial number.
        /// </summary>
        public new MediumInfoRequestExportData data { get; set; }
    }
    /// <summary>
    /// c005 卡片信息 导出 data
    /// </summary>
    public class MediumInfoRequestExportData : BaseRequestDataExportFields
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

        #endregion

    }

    /// <summary>
    /// 卡片历史记录 列表 请求model
    /// </summary>
    public class MediumInfoHistoryRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// Hides the base data member; the history query is keyed by person ID, which is int and so
        /// defaults to 0 when absent, and IsRequired is the only check that can reject that.
        /// </summary>
        public new MediumInfoHistoryRequestTableData data { get; set; }
    }

    /// <summary>
    /// 卡片历史记录 列表 请求data
    /// </summary>
    public class MediumInfoHistoryRequestTableData : BaseTableRequestModel
    {
        #region 列表检索请求

        /// <summary>
        /// 人员ID
        /// </summary>
        [Display(Name = "人员ID")]
        [IsRequired]
        public int C002ID { get; set; }

        #endregion

    }

    /// <summary>
    /// 卡片信息 详情 返回model
    /// </summary>
    public class MediumInfoResponseGetModel : BaseResponseModel
    {
        /// <summary>
        /// Hides the base data member with the detail data for one card, which includes the card ID
        /// and the validity window.
        /// </summary>
        public new MediumInfoResponseGetData data { get; set; }
    }

    /// <summary>
    /// 卡片信息 详情 返回data
    /// </summary>
    public class MediumInfoResponseGetData : BaseResponseDataID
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
        /// 工作证图片
        /// </summary>
        [Display(Name = "工作证图片")]
        public string C002027 { get; set; }

        /// <summary>
        /// 人员状态
        /// </summary>
        [Display(Name = "人员状态")]
        public int C003001 { get; set; }

        /// <summary>
        /// 入职日期
        /// </summary>
        [Display(Name = "入职日期")]
        public DateTime? C003004 { get; set; }

        /// <summary>
        /// 直属部门名称
        /// </summary>
        [Display(Name = "直属部门名称")]
        public string C001002 { get; set; }

        /// <summary>
        /// 扇区
        /// </summary>
        [Display(Name = "扇区")]
        public int? C005001 { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]
        public string C005003 { get; set; }
        
        /// <summary>
        /// 卡状态
        /// </summary>
        [Display(Name = "卡状态")]
        public int? C005006 { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [Display(Name = "开始时间")]
        public DateTime? C005013 { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        public DateTime? C005014 { get; set; }

        /// <summary>
        /// 卡片ID
        /// </summary>
        [Display(Name = "卡片ID")]
        public int? C005ID { get; set; }

        #endregion

    }


    /// <summary>
    /// 卡片信息 列表 返回model
    /// </summary>
    public class MediumInfoHistoryResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// Hides the base data member with a list of history rows; these rows carry C006 card
        /// number and time fields rather than the C005 fields used by the current card list.
        /// </summary>
        public new List<MediumInfoHistoryResponseTableData> data { get; set; }
    }

    /// <summary>
    /// 卡片信息 列表 返回data
    /// </summary>
    public class MediumInfoHistoryResponseTableData : BaseResponseDataID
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
        /// 直属部门名称
        /// </summary>
        [Display(Name = "直属部门名称")]
        public string C003016 { get; set; }

        /// <summary>
        /// 人员状态
        /// </summary>
        [Display(Name = "人员状态")]
        public int? C003001 { get; set; }

        /// <summary>
        /// 入职日期
        /// </summary>
        [Display(Name = "入职日期")]
        public DateTime? C003004 { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        [Display(Name = "卡号")]
        public string C006002 { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [Display(Name = "开始时间")]
        public DateTime? C006005 { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        public DateTime? C006006 { get; set; }

        #endregion

    }

    /// <summary>
    /// 卡片信息 挂失操作 请求model
    /// </summary>
    public class PersonnelCardRequestSetLossModel : BaseRequestModel
    {
        /// <summary>
        /// Hides the base data member with the loss request data, which carries the user password
        /// and the operation type, both marked IsRequired.
        /// </summary>
        public new PersonnelCardRequestSetLossData data { get; set; }
    }

    /// <summary>
    /// 卡片信息 挂失操作 请求data
    /// </summary>
    public class PersonnelCardRequestSetLossData : BaseRequestDataID
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        /// <summary>
        /// 用户密码
        /// </summary>
        [Display(Name = "用户密码")]
        [IsRequired]
        public string A004003 { get; set; }

        /// <summary>
        /// 操作类型
        /// </summary>
        [Display(Name = "操作类型")]
        [IsRequired]
        public int C007001 { get; set; }

        /// <summary>
        /// 原因
        /// </summary>
        [Display(Name = "原因")]
        public string C007004 { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        [Display(Name = "操作时间")]
        public DateTime C007003 { get; set; } = DateTime.Now;

    }
    /// <summary>
    /// 卡片信息 校验序列号 请求model
    /// </summary>
    public class PersonnelCardRequestCheckModel : BaseRequestModel
    {
        /// <summary>
        /// Hides the base data member; the check data class derives from no base class, so it
        /// carries no ID and only the serial number and status are sent.
        /// </summary>
        public new PersonnelCardRequestCheckData data { get; set; }
    }
    /// <summary>
    /// 卡片信息 校验序列号 请求data
    /// </summary>
    public class PersonnelCardRequestCheckData
    {
        /// <summary>
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]
        public string C005003 { get; set; }
        /// <summary>
        /// 卡状态
        /// </summary>
        [Display(Name = "状态")]
        public int C005006 { get; set; }
    }

    /// <summary>
    /// 卡片信息 校验序列号 返回model
    /// </summary>
    public class PersonnelCardResponseCheckModel : BaseResponseModel
    {
        /// <summary>
        /// Hides the base data member; the validity times and CreateTime here are non-nullable
        /// DateTime, so a missing value shows as DateTime.MinValue rather than null.
        /// </summary>
        public new PersonnelCardResponseCheckData data { get; set; }
    }
    /// <summary>
    /// 卡片信息 校验序列号 返回data
    /// </summary>
    public class PersonnelCardResponseCheckData : BaseResponseDataID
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
        /// 卡状态
        /// </summary>
        [Display(Name = "卡状态")]
        public int C005006 { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        [Display(Name = "开始时间")]
        public DateTime C005013 { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        public DateTime C005014 { get; set; }
        /// <summary>
        /// 创建者
        /// </summary>
        [Display(Name = "创建者")]
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Display(Name = "创建时间")]
        public DateTime CreateTime { get; set; }
    }
}
