/*
 * Carries export filters for swipe photo records. The outer model wraps one
 * CardRecordPhotoRequestExportData in data, adding person, time, status and device-point columns
 * to BaseRequestDataExportFields.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class CardRecordPhotoRequestExportModel : BaseRequestModel
    {
        /// <summary>
        /// 数据
        /// </summary>
        public CardRecordPhotoRequestExportData data { set; get; }
    }

    public class CardRecordPhotoRequestExportData : BaseRequestDataExportFields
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

        /// <summary>
        /// Unlike the other columns, and unlike the table query's string status, this is an int, so
        /// a status that is not set reads 0 rather than null.
        /// </summary>
        [Display(Name = "记录状态")]

        public int B010009 { get; set; }

        [Display(Name = "设备点编号")]

        public string B002001 { get; set; }

        [Display(Name = "设备点名称")]

        public string B002002 { get; set; }

        [Display(Name = "序列号")]

        public string B010001 { get; set; }


    }
}
