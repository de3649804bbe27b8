namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 同步人员表格表格返回数据
    /// </summary>
    public class RsPictureTableModel : BaseRequestDataID
    {
        /// <summary>
        /// data数据
        /// </summary>
        public RsPictureRequestData data { get; set; }
    }

    /// <summary>
    /// 同步人员列表请求数据
    /// </summary>
    public class RsPictureRequestData
    {
        /// <summary>
        /// 帐套账户
        /// </summary>
        public string account { get; set; }

        /// <summary>
        /// 帐套密码
        /// </summary>
        public string pwd { get; set; }

        /// <summary>
        /// Base64 字符串 图片类型关键路径传空
        /// </summary>
        public string imgBase64 { get; set; }

        /// <summary>
        /// 员工工号
        /// </summary>
        public string jobNum { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string identityNumber { get; set; }

        /// <summary>
        /// 最大ID
        /// </summary>
        public int maxId { get; set; }

        /// <summary>
        /// 需要人数
        /// </summary>
        public int rSize { get; set; } = 10;
    }

    /// <summary>
    /// 同步人员列表返回数据
    /// </summary>
    public class RsPictureModel
    {
        /// <summary>
        /// 工号
        /// </summary>
        [Display(Name = "工号")]
        
        public string jobNum { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        [Display(Name = "用户名")]
        
        public string userName { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        [Display(Name = "卡号")]
        
        public string cardNum { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        [Display(Name = "身份证号")]
        
        public string identityNumber { get; set; }

        /// <summary>
        /// 用户头像
        /// </summary>
        [Display(Name = "员工头像")]
        
        public string imgPath { get; set; }
    }
}
