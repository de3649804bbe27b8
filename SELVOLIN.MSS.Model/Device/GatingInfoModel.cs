using SELVOLIN.MSS.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 门控组相关实体
    /// </summary>
    public class GatingInfoRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// 请求的实体
        /// </summary>
        public new GatingInfoRequestTableData data { get; set; }
    }

    /// <summary>
    /// 门控组相关实体
    /// </summary>
    public class GatingInfoRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

    }

    /// <summary>
    /// 门控组相关实体
    /// </summary>
    public class GatingInfoResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// 返回的实体
        /// </summary>
        public new List<GatingInfoResponseTableData> data { get; set; }

    }

    /// <summary>
    /// 门控组相关实体
    /// </summary>
    public class GatingInfoResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }
        /// <summary>
        /// 门控组编号
        /// </summary>
        [Display(Name = "门控组编号")]
        public int B004001 { get; set; }
        /// <summary>
        /// 内置读头进出
        /// </summary>
        [Display(Name = "内置读头进出")]
        public string B004002 { get; set; }
        /// <summary>
        /// 外接读头进出
        /// </summary>
        [Display(Name = "外接读头进出")]
        public string B004003 { get; set; }
        /// <summary>
        /// 开门方式
        /// </summary>
        [Display(Name = "开门方式")]
        public string B004004 { get; set; }
        /// <summary>
        /// 锁驱动时长
        /// </summary>
        [Display(Name = "锁驱动时长")]
        public int B004005 { get; set; }
        /// <summary>
        /// 门磁类型
        /// </summary>
        [Display(Name = "门磁类型")]
        public string B004006 { get; set; }
        /// <summary>
        /// 超时报警
        /// </summary>
        [Display(Name = "超时报警")]
        public int B004007 { get; set; }
        /// <summary>
        /// 胁迫密码
        /// </summary>
        [Display(Name = "胁迫密码")]
        public string B004008 { get; set; }
        /// <summary>
        /// 常开时间段
        /// </summary>
        [Display(Name = "常开时间段")]
        public int B004009 { get; set; }
        /// <summary>
        /// 增长标志值
        /// </summary>
        [Display(Name = "增长标志值")]
        public int B004010 { get; set; }
    }


    /// <summary>
    /// 添加门控组相关模型
    /// </summary>
    public class GatingInfoRequestAddModel : BaseRequestModel
    {
        /// <summary>
        /// 请求的实体
        /// </summary>
        public new GatingInfoRequestAddData data { get; set; }
    }

    /// <summary>
    /// 添加门控组相关实体
    /// </summary>
    public class GatingInfoRequestAddData
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }
        /// <summary>
        /// 门控组
        /// </summary>
        public List<GatingInfoRequestAddDataDetails> Details { get; set; }
    }

    /// <summary>
    /// 门控组
    /// </summary>
    public class GatingInfoRequestAddDataDetails
    {
        /// <summary>
        /// 开门方式
        /// </summary>
        [Display(Name = "开门方式")]
        [IsRequired(true)]
        public string B004004 { get; set; }
        /// <summary>
        /// 锁驱动时长
        /// </summary>
        [Display(Name = "锁驱动时长")]
        public int B004005 { get; set; }
        /// <summary>
        /// 门磁类型
        /// </summary>
        [Display(Name = "门磁类型")]
        [IsRequired(true)]
        public string B004006 { get; set; }
        /// <summary>
        /// 超时报警
        /// </summary>
        [Display(Name = "超时报警")]
        public int B004007 { get; set; }
        /// <summary>
        /// 胁迫密码
        /// </summary>
        [Display(Name = "胁迫密码")]
        public string B004008 { get; set; }
        /// <summary>
        /// 常开时间段
        /// </summary>
        [Display(Name = "常开时间段")]
        public int B004009 { get; set; }
        /// <summary>
        /// 增长标志值
        /// </summary>
        [Display(Name = "增长标志值")]
        public int B004010 { get; set; }
    }
}
