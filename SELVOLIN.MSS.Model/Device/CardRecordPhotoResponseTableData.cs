/*
 * Describes the swipe photo reply: a list of rows in data beside BaseTableResponseModel. Each row
 * pairs the person's original photo with the swipe photo, plus record status, times and device
 * point, on top of BaseResponseDataID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 刷卡照片查询，返回数据
    /// </summary>
    public class CardRecordPhotoResponseTableModel : BaseTableResponseModel
    {

        /// <summary>
        /// 请求数据 
        /// </summary>
        public List<CardRecordPhotoResponseTableData> data { get; set; }
    }
    /// <summary>
    /// 请求数据
    /// </summary>
    public class CardRecordPhotoResponseTableData : BaseResponseDataID
    {
        [Display(Name = "人员编号")]

        public string C002001 { get; set; }

        [Display(Name = "姓名")]

        public string C002002 { get; set; }

        /// <summary>
        /// The original photo and the swipe photo are both strings; what the text holds depends on
        /// the code that fills them.
        /// </summary>
        [Display(Name = "原始照片")]

        public string C002027 { get; set; }

        [Display(Name = "部门编号")]

        public string C001001 { get; set; }

        [Display(Name = "部门名称")]

        public string C001002 { get; set; }

        /// <summary>
        /// Times are non-nullable DateTime and read DateTime.MinValue when not set, and status is
        /// an int that reads 0.
        /// </summary>
        [Display(Name = "上传时间")]

        public DateTime CreateTime { get; set; }

        [Display(Name = "记录状态")]

        public int B010009 { get; set; }


        [Display(Name = "刷卡照片")]

        public string B010010 { get; set; }

        [Display(Name = "刷卡时间")]

        public DateTime B010005 { get; set; }

        [Display(Name = "设备点编号")]

        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]

        public string B016002 { get; set; }

        [Display(Name = "序列号")]

        public string B010001 { get; set; }


    }
}
