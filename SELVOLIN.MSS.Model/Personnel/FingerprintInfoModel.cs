using SELVOLIN.MSS.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// 登记信息 管理 获取model
    /// </summary>
    public class MediumInfoFingerResponseGetModel : BaseResponseModel
    {
        /// <summary>
        /// Hides the base data member with the person and card summary, while the finger list sits
        /// beside it in C008List, outside data.
        /// </summary>
        public new MediumInfoFingerResponseGetData data { get; set; }
        /// <summary>
        /// Finger records sit beside data rather than inside it, so a client reads them from the
        /// model root; the list stays null unless it is set.
        /// </summary>
        public List<MediumInfoFingerData> C008List { get; set; }
    }
    /// <summary>
    /// 登记信息 管理 获取data
    /// </summary>
    public class MediumInfoFingerResponseGetData : BaseResponseDataID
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
        /// 工作证图片
        /// </summary>
        [Display(Name = "工作证图片")]
        public string C002027 { get; set; }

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
        public int C005009 { get; set; }
    }
    /// <summary>
    /// 登记信息 管理 获取data
    /// </summary>
    public class MediumInfoFingerData
    {
        /// <summary>
        /// 手指ID
        /// </summary>
        [Display(Name = "手指ID")]
        public int ID { get; set; }
        /// <summary>
        /// 手指序号
        /// </summary>
        [Display(Name = "手指序号")]
        public int C008001 { get; set; }
        /// <summary>
        /// ZK指纹模版
        /// </summary>
        [Display(Name = "ZK指纹模版")]
        public string C008002 { get; set; }
    }

    /// <summary>
    /// 卡片信息 手指登记 请求model
    /// </summary>
    public class PersonnelFingerRequestSetModel : BaseRequestModel
    {
        /// <summary>
        /// Hides the base data member; the finger number here is a string, though the read models
        /// hold it as int, so the value has to be converted between them.
        /// </summary>
        public new PersonnelFingerRequestSetData data { get; set; }
    }
    /// <summary>
    /// 卡片信息 手指登记 请求data
    /// </summary>
    public class PersonnelFingerRequestSetData
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        [Display(Name = "人员ID")]
        [IsRequired]
        public int C002ID { get; set; }
        /// <summary>
        /// 手指序号
        /// </summary>
        [Display(Name = "手指序号")]
        [IsRequired]
        public string C008001 { get; set; }
        /// <summary>
        /// ZK指纹模版
        /// </summary>
        [Display(Name = "ZK指纹模版")]
        [IsRequired]
        public string C008002 { get; set; }
    }
    /// <summary>
    /// 卡片信息 手指删除 请求model
    /// </summary>
    public class PersonnelFingerRequestDeleteModel : BaseRequestModel
    {
        /// <summary>
        /// Hides the base data member; deletion is by fingerprint record ID alone, and an int that
        /// is missing arrives as 0.
        /// </summary>
        public new PersonnelFingerRequestDeleteData data { get; set; }
    }
    /// <summary>
    /// 卡片信息 手指删除 请求data
    /// </summary>
    public class PersonnelFingerRequestDeleteData
    {
        /// <summary>
        /// 指纹ID
        /// </summary>
        [Display(Name = "指纹ID")]
        [IsRequired]
        public int ID { get; set; }
    }
    /// <summary>
    /// 卡片信息 获取指纹列表 返回model
    /// </summary>
    public class FingerprintInfoResponseModel : BaseResponseModel
    {
        /// <summary>
        /// Hides the base data member with a plain list, not a table response, so this result
        /// carries no paging fields.
        /// </summary>
        public new List<FingerprintInfoResponseData> data { get; set; }
    }
    /// <summary>
    /// 卡片信息 获取指纹列表 返回data
    /// </summary>
    public class FingerprintInfoResponseData: BaseResponseDataID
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
        /// 手指序号
        /// </summary>
        [Display(Name = "手指序号")]
        public int C008001 { get; set; }
        /// <summary>
        /// ZK指纹模版
        /// </summary>
        [Display(Name = "ZK指纹模版")]
        public string C008002 { get; set; }
    }
}
