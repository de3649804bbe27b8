/*
 * Carries export filters for card swipe records. The outer model wraps one
 * CardRecordDataRequestExportData in data, which adds person, department, time, card and
 * device-point columns to BaseRequestDataExportFields.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class CardRecordDataRequestExportModel : BaseRequestModel
    {
        /// <summary>
        /// 数据
        /// </summary>
        public CardRecordDataRequestExportData data { set; get; }
    }

    public class CardRecordDataRequestExportData : BaseRequestDataExportFields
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
        /// Upload and swipe times are strings here, while the response rows type them as DateTime.
        /// </summary>
        [Display(Name = "上传时间")]

        public string CreateTime { get; set; }

        [Display(Name = "刷卡时间")]

        public string B010005 { get; set; }

        [Display(Name = "卡号")]

        public string B010006 { get; set; }

        [Display(Name = "公司/厂区")]

        public string B016011 { get; set; }

        /// <summary>
        /// The device point number and name use B002001 and B002002 here, while response rows carry
        /// them as B016001 and B016002.
        /// </summary>
        [Display(Name = "设备点编号")]

        public string B002001 { get; set; }

        [Display(Name = "设备点名称")]

        public string B002002 { get; set; }

        [Display(Name = "序列号")]

        public string B010001 { get; set; }

    }
}
