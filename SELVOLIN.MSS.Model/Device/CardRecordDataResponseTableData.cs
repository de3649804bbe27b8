/*
 * Describes the card swipe record reply: a list of rows in data beside BaseTableResponseModel.
 * Each row joins person, department and hire date with the swipe time, card, location and
 * device-point columns, on top of BaseResponseDataID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 刷卡记录功能，查询卡片记录列表
    /// 返回数据
    /// </summary>
    public class CardRecordDataResponseTableModel : BaseTableResponseModel
    {

        /// <summary>
        /// 请求数据 
        /// </summary>
        public List<CardRecordDataResponseTableData> data { get; set; }
    }
    /// <summary>
    /// 请求数据
    /// </summary>
    public class CardRecordDataResponseTableData : BaseResponseDataID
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
        /// Hire date is nullable, so a person without one yields null.
        /// </summary>
        [Display(Name = "入职日期")]

        public DateTime? C003004 { get; set; }

        /// <summary>
        /// Upload and swipe times are non-nullable, so a row without them reads DateTime.MinValue.
        /// </summary>
        [Display(Name = "上传时间")]

        public DateTime CreateTime { get; set; }

        [Display(Name = "刷卡时间")]

        public DateTime B010005 { get; set; }

        [Display(Name = "卡号")]

        public string B010006 { get; set; }

        /// <summary>
        /// Location is split into company, building and floor, from B016012 to B016014.
        /// </summary>
        [Display(Name = "公司/厂区")]

        public string B016012 { get; set; }

        [Display(Name = "建筑")]

        public string B016013 { get; set; }

        [Display(Name = "楼层")]

        public string B016014 { get; set; }

        [Display(Name = "设备点编号")]

        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]

        public string B016002 { get; set; }

        [Display(Name = "序列号")]

        public string B010001 { get; set; }

        /// <summary>
        /// The direction and legality flags are ints, so a flag that is not set reads 0.
        /// </summary>
        [Display(Name = "进出标志")]

        public int B010007 { get; set; }

        [Display(Name = "合法标志")]

        public int B010009 { get; set; }


    }
}
