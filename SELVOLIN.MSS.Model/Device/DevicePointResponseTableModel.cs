/*
 * Paged list of device points. Each row has the same fields as the single-point response except
 * the administrator.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class DevicePointResponseTableModel: BaseTableResponseModel
    {
        /// <summary>
        /// A list of rows for the current page.
        /// </summary>
        public List<DevicePointResponseTableData> data { get; set; }
    }

    /// <summary>
    /// Each row takes its id from BaseResponseDataID so the UI can open or edit that point.
    /// </summary>
    public class DevicePointResponseTableData : BaseResponseDataID
    {
        [Display(Name = "设备点编号")]
        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]
        public string B016002 { get; set; }

        /// <summary>
        /// The type and category are int codes.
        /// </summary>
        [Display(Name = "设备点类型")]
        public int B016003 { get; set; }

        [Display(Name = "设备点类别")]
        public int B016004 { get; set; }

        [Display(Name = "区域信息ID")]
        public int B016005 { get; set; }

        [Display(Name = "状态")]
        public int B016006 { get; set; }

        /// <summary>
        /// The authorized, downloaded and pending counts let the table show download progress per
        /// point.
        /// </summary>
        [Display(Name = "授权人数")]
        public int B016007 { get; set; }

        [Display(Name = "已下载人数")]
        public int B016008 { get; set; }

        [Display(Name = "未下载人数")]
        public int B016009 { get; set; }

        [Display(Name = "备注")]
        public string B016010 { get; set; }

        /// <summary>
        /// The location parts can be null, since nothing sets a default.
        /// </summary>
        [Display(Name = "行政区域")]
        public string B016011 { get; set; }

        [Display(Name = "厂区/公司")]
        public string B016012 { get; set; }

        [Display(Name = "建筑")]
        public string B016013 { get; set; }

        [Display(Name = "楼层")]
        public string B016014 { get; set; }

        [Display(Name = "管控方式")]
        public int B016015 { get; set; }

        /// <summary>
        /// The row ends at the all-staff flag and has no administrator field.
        /// </summary>
        [Display(Name = "全员标记")]
        public int B016016 { get; set; }
    }
}
