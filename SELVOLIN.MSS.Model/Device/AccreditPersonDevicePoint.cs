/*
 * Describes device point models seen from an employee's detail view. They cover a paged table of
 * points filtered by employee ID, a second paged table without an employee filter, a single link
 * body, a batch link save, and a set request. Request bodies send codes and the employee ID as
 * strings, while response rows carry counts, status and type as ints. Both row types extend
 * BaseResponseDataID and share most B016 codes, but only the first row type carries four location
 * text fields.
 */
using SELVOLIN.MSS.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    //员工授权-授权许可-员工详情-授权设备点-表格展示-删除 20220720
    //请求模型
    public class AccreditPersonRelatedDevicePointRequestTableModel : BaseRequestModel
    {
        public AccreditPersonRelatedDevicePointRequestTableData data { get; set; }
    }

    //请求体模型
    public class AccreditPersonRelatedDevicePointRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// C002ID is a string in this filter but an int in the single link body below, so a caller
        /// filling both from one value must convert it.
        /// </summary>
        [Display(Name = "设备点类型")]
        public string B016003 { get; set; }

        [Display(Name = "员工ID")]
        public string C002ID { get; set; }

        [Display(Name = "设备点编号")]
        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]
        public string B016002 { get; set; }

        /// <summary>
        /// The all-staff flag is text here and the int B016016 in the rows.
        /// </summary>
        [Display(Name = "全员标志")]
        public string B016016 { get; set; }
    }

    //响应模型
    public class AccreditPersonRelatedDevicePointResponseTableModel : BaseTableResponseModel
    {
        public List<AccreditPersonRelatedDevicePointResponseTableData> data { get; set; }
    }

    //响应体模型
    public class AccreditPersonRelatedDevicePointResponseTableData : BaseResponseDataID
    {
        [Display(Name = "设备点编号")]
        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]
        public string B016002 { get; set; }

        [Display(Name = "设备点类型")]
        public int B016003 { get; set; }

        [Display(Name = "设备点类别")]
        public int B016004 { get; set; }

        [Display(Name = "区域信息ID")]
        public int B016005 { get; set; }

        [Display(Name = "状态")]
        public int B016006 { get; set; }

        /// <summary>
        /// The counts are non-nullable ints and are never null in a row; DeviceCount sits among
        /// them under a plain name instead of a code.
        /// </summary>
        [Display(Name = "授权人数")]
        public int B016007 { get; set; }

        /// <summary>
        /// 绑定设备数
        /// </summary>
        [Display(Name = "绑定设备数")]
        public int DeviceCount { get; set; }

        [Display(Name = "已下载人数")]
        public int B016008 { get; set; }

        [Display(Name = "未下载人数")]
        public int B016009 { get; set; }

        [Display(Name = "备注")]
        public string B016010 { get; set; }

        /// <summary>
        /// These four location strings appear only in this row type, not in the row of the second
        /// table below.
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

        [Display(Name = "全员标记")]
        public int B016016 { get; set; }
    }

    //员工授权-授权许可-员工详情-授权设备点-关联设备点 20220723
    //请求模型
    public class AccreditPersonDevicePointRequestRelatedModel : BaseRequestModel
    {
        public AccreditPersonDevicePointRequestRelatedData data { get; set; }
    }

    //请求体模型
    public class AccreditPersonDevicePointRequestRelatedData
    {

        /// <summary>
        /// Unlike the other bodies in this file, this one has no base class and uses int IDs for a
        /// single point and a single person.
        /// </summary>
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }
    }

    //员工授权-授权许可-员工详情-授权设备点-表格展示 20220723
    //请求模型
    public class AccreditPersonDevicePointRequestTableModel : BaseRequestModel
    {
        public AccreditPersonDevicePointRequestTableData data { get; set; }
    }

    //请求体模型
    public class AccreditPersonDevicePointRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// This filter has neither an employee ID nor a point type, unlike the filter of the first
        /// table above.
        /// </summary>
        [Display(Name = "设备点编号")]
        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]
        public string B016002 { get; set; }

        [Display(Name = "全员标志")]
        public string B016016 { get; set; }
    }

    //响应模型
    public class AccreditPersonDevicePointResponseTableModel : BaseTableResponseModel
    {
        public List<AccreditPersonDevicePointResponseTableData> data { get; set; }
    }

    //响应体模型
    public class AccreditPersonDevicePointResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// The same device point fields as the first row type, except the four location strings.
        /// </summary>
        [Display(Name = "设备点编号")]
        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]
        public string B016002 { get; set; }

        [Display(Name = "设备点类型")]
        public int B016003 { get; set; }

        [Display(Name = "设备点类别")]
        public int B016004 { get; set; }

        [Display(Name = "区域信息ID")]
        public int B016005 { get; set; }

        [Display(Name = "状态")]
        public int B016006 { get; set; }

        [Display(Name = "设备数")]
        public int DeviceCount { get; set; }

        [Display(Name = "授权人数")]
        public int B016007 { get; set; }

        [Display(Name = "已下载人数")]
        public int B016008 { get; set; }

        [Display(Name = "未下载人数")]
        public int B016009 { get; set; }

        [Display(Name = "备注")]
        public string B016010 { get; set; }

        [Display(Name = "管控方式")]
        public int B016015 { get; set; }

        [Display(Name = "全员标记")]
        public int B016016 { get; set; }
    }

    //员工授权-授权许可-员工详情-授权设备点-批量关联设备点（弹窗） 20220724
    //请求模型
    public class AccreditPersonDevicePointRequestRelatedSaveModel : BaseRequestModel
    {
        public AccreditPersonDevicePointRequestRelatedSaveData data { get; set; }
    }

    //请求体模型
    public class AccreditPersonDevicePointRequestRelatedSaveData : BaseRequestDataDeleteByIds
    {
        /// <summary>
        /// The type and person ID go as strings, with one of each for the whole batch.
        /// </summary>
        [Display(Name = "设备点类型")]
        public string B016003 { get; set; }

        [Display(Name = "人员表ID")]
        public string C002ID { get; set; }
    }

    public class SetAccreditPersonDevicePointRequestModel : BaseRequestModel
    {
        public SetAccreditPersonDevicePointRequestData data { get; set; }
    }

    /// <summary>
    /// It declares no members of its own, so its body is exactly what BaseRequestDataDeleteByIds
    /// defines.
    /// </summary>
    public class SetAccreditPersonDevicePointRequestData : BaseRequestDataDeleteByIds
    {

    }
}
