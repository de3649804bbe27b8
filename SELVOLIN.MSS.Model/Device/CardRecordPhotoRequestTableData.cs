/*
 * Carries the swipe photo query. The outer model wraps one CardRecordPhotoRequestTableData in
 * data, which adds string criteria to BaseTableRequestModel.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 刷卡记录功能，查询卡片记录
    /// 请求条件
    /// </summary>
    public class CardRecordPhotoRequestTableModel : BaseRequestModel
    {


        /// <summary>
        ///请求数据
        /// </summary>
        public CardRecordPhotoRequestTableData data { get; set; }

    }

    /// <summary>
    /// Shares the record filters of the card record query, but has no upload time, card number or
    /// company criteria.
    /// </summary>
    public class CardRecordPhotoRequestTableData : BaseTableRequestModel
    {
        [Display(Name = "人员编号")]

        public string C002001 { get; set; }

        [Display(Name = "姓名")]

        public string C002002 { get; set; }

        [Display(Name = "部门编号")]

        public string C001001 { get; set; }

        [Display(Name = "部门名称")]

        public string C001002 { get; set; }

        [Display(Name = "刷卡时间")]

        public string B010005 { get; set; }

        [Display(Name = "设备点编号")]

        public string B002001 { get; set; }

        [Display(Name = "设备点名称")]

        public string B002002 { get; set; }

        [Display(Name = "序列号")]

        public string B010001 { get; set; }

        /// <summary>
        /// Status is a string here, whereas the photo export filter types it as int.
        /// </summary>
        [Display(Name = "记录状态")]

        public string B010009 { get; set; }

        [Display(Name = "数据类型")]

        public string B010011 { get; set; }

    }
}
