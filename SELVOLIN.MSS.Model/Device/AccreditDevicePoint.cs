/*
 * Declares request and response shapes for linking employees to device points from the employee
 * detail view. It covers a paged table of linked people, a batch link request, a single status
 * change, and a get and modify pair for a period number. Each outer model inherits a base request
 * or response model and carries its payload in one property named data. That property is a list
 * for the table and a single object everywhere else. Codes recur across types; for example,
 * B024001 appears in the table row and in both link request bodies.
 */
using SELVOLIN.MSS.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    #region 员工详情-关联设备点-表格接口数据结构 20220722

    public class AccreditDevicePointRelatedPersonResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// Holds the rows of one page, each extending BaseResponseDataID; being a reference type,
        /// it stays null unless something assigns it.
        /// </summary>
        public List<AccreditDevicePointRelatedPersonResponseTableData> data { get; set; }
    }

    //新增实体类
    public class AccreditDevicePointRelatedPersonResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// The period fields here are strings, while the get and modify models below carry the
        /// period number B024002 as an int.
        /// </summary>
        [Display(Name = "时段编号")]
        public string B001001 { get; set; }
        [Display(Name = "时段名称")]
        public string B001002 { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "人员编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        [Display(Name = "职位")]
        public string C003012 { get; set; }

        /// <summary>
        /// Both dates are nullable, so a row with no hire or leave date holds null rather than a
        /// default date.
        /// </summary>
        [Display(Name = "入职日期")]
        public DateTime? C003004 { get; set; }

        [Display(Name = "离职日期")]
        public DateTime? C003005 { get; set; }


        /// <summary>
        /// The link status is a non-nullable int, so every row carries a value, 0 when nothing sets
        /// it.
        /// </summary>
        [Display(Name = "关联状态")]
        public int B024001 { get; set; }
    }
    #endregion

    #region 员工详情-关联设备点-批量关联设备请求接受模型 20220724
    //请求模型
    /// <summary>
    /// 请求模型
    /// </summary>
    public class AccreditDevicePointRelatedPersonsRequestModel : BaseRequestModel
    {
        public AccreditDevicePointRelatedPersonsRequestData data { get; set; }
    }

    //请求体模型
    public class AccreditDevicePointRelatedPersonsRequestData : BaseRequestDataById
    {

        /// <summary>
        /// 请求体模型,实体类
        /// </summary>
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }

        /// <summary>
        /// Both IDs are plain ints, so an ID left out of the request keeps the int default of 0
        /// rather than becoming null.
        /// </summary>
        [Display(Name = "员工ID")]
        public int C002ID { get; set; }

        [Display(Name = "关联状态")]
        public int B024001 { get; set; }

    }
    #endregion
    #region 员工详情关联设备点-取消关联设备点第一次接口 20220725
    //请求模型
    /// <summary>
    /// 请求模型
    /// </summary>
    public class AccreditDevicePointRelatedPersonRequestModel : BaseRequestModel
    {
        public AccreditDevicePointRelatedPersonRequestData data { get; set; }
    }

    //请求体模型
    public class AccreditDevicePointRelatedPersonRequestData : BaseRequestDataById
    {
        /// <summary>
        /// The body adds only the link status to what BaseRequestDataById declares.
        /// </summary>
        [Display(Name = "关联状态")]
        public int B024001 { get; set; }
    }
    #endregion

    #region 员工详情关联设备点-获取授权设备点工时列表 20220725
    /// <summary>
    /// 工时获取模型
    /// </summary>
    public class DevicePointPersonInfoTimesResponseGetModel  : BaseResponseModel
    {
        public DevicePointPersonInfoTimesResponseGetData data { get; set; }
    }
    /// <summary>
    /// 工时获取实体类
    /// </summary>
    public class DevicePointPersonInfoTimesResponseGetData : BaseResponseDataID
    {
        /// <summary>
        /// The period number is an int, with the same code and type that the modify request sends
        /// back, so a value read here can be posted there unchanged.
        /// </summary>
        [Display(Name = "时段编号")]
        public int B024002 { get; set; }
    }
    #endregion
    #region 员工详情关联设备点-修改设备点工时 20220725
    /// <summary>
    /// 修改工时请求模型
    /// </summary>
    public class DevicePointPersonInfoTimesRequestModifyModel : BaseRequestModel
    {
        public DevicePointPersonInfoTimesRequestModifyData data { get; set;}
    }
    /// <summary>
    /// 请求体模型
    /// </summary>
    public class DevicePointPersonInfoTimesRequestModifyData : BaseRequestDataById
    {
        [Display(Name = "时段编号")]
        [IsRequired(true)]
        public int B024002 { get; set; }

    }
    #endregion
}
