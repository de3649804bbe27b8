/*
 * Carries the card swipe record query. The outer model wraps one CardRecordDataRequestTableData in
 * data, which adds string criteria to BaseTableRequestModel.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 刷卡记录功能，查询卡片记录
    /// 请求条件
    /// </summary>
    public class CardRecordDataRequestTableModel : BaseRequestModel
    {


        /// <summary>
        ///请求数据
        /// </summary>
        public CardRecordDataRequestTableData data { get; set; }

    }

    /// <summary>
    /// Matches the export filter column for column and adds record status and data type.
    /// </summary>
    public class CardRecordDataRequestTableData : BaseTableRequestModel
    {
        [Display(Name = "人员编号")]

        public string C002001 { get; set; }

        [Display(Name = "姓名")]

        public string C002002 { get; set; }

        [Display(Name = "部门编号")]

        public string C001001 { get; set; }

        [Display(Name = "部门名称")]

        public string C001002 { get; set; }

        /// <summary>
        /// Times arrive as strings, so any date format or range is left to the code that reads
        /// them.
        /// </summary>
        [Display(Name = "上传时间")]

        public string CreateTime { get; set; }

        [Display(Name = "刷卡时间")]

        public string B010005 { get; set; }

        [Display(Name = "卡号")]

        public string B010006 { get; set; }

        /// <summary>
        /// The company criterion is B016011, while response rows carry the company as B016012.
        /// </summary>
        [Display(Name = "公司/厂区")]

        public string B016011 { get; set; }

        [Display(Name = "设备点编号")]

        public string B002001 { get; set; }

        [Display(Name = "设备点名称")]

        public string B002002 { get; set; }

        [Display(Name = "序列号")]

        public string B010001 { get; set; }

        [Display(Name = "记录状态")]

        public string B010009 { get; set; }

        [Display(Name = "数据类型")]

        public string B010011 { get; set; }

    }
}
