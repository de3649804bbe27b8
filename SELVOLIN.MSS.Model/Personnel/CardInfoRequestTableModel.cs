using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// CardInfoRequestTableModel
    /// </summary>
    public class CardInfoRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// data
        /// </summary>
        public CardInfoRequestTableData data { get; set; }
    }

    /// <summary>
    /// CardInfoRequestTableData
    /// </summary>
    public class CardInfoRequestTableData: BaseTableRequestModel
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
        /// 发卡时间
        /// </summary>
        [Display(Name = "发卡时间")]
        public string C005005 { get; set; }

    }

    /// <summary>
    /// CardInfoResponseTableModel
    /// </summary>
    public class CardInfoResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// data
        /// </summary>
        public List<CardInfoResponseTableData> data { get; set; }
    }
}
