/*
 * Defines the models behind the full authorization list. They cover filter requests for a paged
 * table and for an export, a picker table for adding people, a batch save, a fetch by id, and an
 * edit of the start and end dates. Requests wrap their body in a data property; filter bodies
 * extend BaseTableRequestModel or BaseRequestDataExportFields, while result rows extend
 * BaseResponseDataID. Filters send every field as a string, even the hire date, while responses
 * type that date as DateTime? and status as int. The type code B022001 runs through the list,
 * export and picker filters, the save body and both plain bodies.
 */
using SELVOLIN.MSS.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    //员工授权-授权名单(新增、修改、导出公用-请求体模型) 20220706
    /// <summary>
    /// 全部授权设备点-授权名单-实体类
    /// </summary>
    public class AccreditFullPointPersonRequestData
    {
        /// <summary>
        /// This body has no base class and no wrapper model, and its status and type are ints,
        /// unlike the string type code in the table and export filters.
        /// </summary>
        [Display(Name = "状态")]
        public int B022005 { get; set; }

        [Display(Name = "类型")]
        public int B022001 { get; set; }
    }

    /// <summary>
    /// 授权名单-单个删除-实体类
    /// </summary>
    public class DeleteAccreditFullPointPersonRequestData
    {
        /// <summary>
        /// A delete names both the person and the type code; neither one alone is carried.
        /// </summary>
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "类型")]
        public int B022001 { get; set; }
    }

    //员工授权-授权名单-全部授权人员-表格展示 20220706
    //请求模型
    public class AccreditFullPointPersonRequestTableModel : BaseRequestModel
    {
        public AccreditFullPointPersonRequestTableData data { get; set; }
    }

    //请求体模型 
    public class AccreditFullPointPersonRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// The type arrives as a string here, though the save and delete bodies use an int for the
        /// same code.
        /// </summary>
        [Display(Name = "类型")]
        public string B022001 { get; set; }

        [Display(Name = "人员编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        /// <summary>
        /// The hire date is text in the filter; the response row gives the same field as DateTime?.
        /// </summary>
        [Display(Name = "入职日期")]
        public string C003004 { get; set; }
    }

    //响应模型
    public class AccreditFullPointPersonResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// Holds one page of rows; being a reference-type list, it stays null if nothing assigns
        /// it.
        /// </summary>
        public List<AccreditFullPointPersonResponseTableData> data { get; set; }
    }

    //响应体模型
    public class AccreditFullPointPersonResponseTableData : BaseResponseDataID
    {
        [Display(Name = "人员编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        [Display(Name = "职务")]
        public string C003011 { get; set; }

        [Display(Name = "员工状态")]
        public int C003001 { get; set; }

        [Display(Name = "入职日期")]
        public DateTime? C003004 { get; set; }

        /// <summary>
        /// The start and end times are nullable, so a row without them holds null.
        /// </summary>
        [Display(Name = "开始时间")]
        public DateTime? B022002 { get; set; }

        [Display(Name = "结束时间")]
        public DateTime? B022003 { get; set; }

        /// <summary>
        /// Status B022005 has the same code and int type as in the body at the top of this file, so
        /// values pass between the two without conversion.
        /// </summary>
        [Display(Name = "状态")]
        public int B022005 { get; set; }
    }

    //员工授权-授权名单-下载明细 20220706
    //请求模型
    public class AccreditFullPointPersonRequestExportModel : BaseRequestModel
    {
        public AccreditFullPointPersonRequestExportData data { get; set; }
    }

    //请求体模型
    public class AccreditFullPointPersonRequestExportData : BaseRequestDataExportFields
    {
        /// <summary>
        /// Repeats the table filter's six fields with the same string types, but extends
        /// BaseRequestDataExportFields instead of BaseTableRequestModel.
        /// </summary>
        [Display(Name = "类型")]
        public string B022001 { get; set; }

        [Display(Name = "人员编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        [Display(Name = "入职日期")]
        public string C003004 { get; set; }
    }

    //员工授权-授权名单-全部授权人员-添加人员-表格展示 20220706
    //请求模型
    public class AccreditFullPointPersonSelectRequestTableModel : BaseRequestModel
    {
        public AccreditFullPointPersonSelectRequestTableData data { get; set; }
    }

    //请求体模型
    public class AccreditFullPointPersonSelectRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// The picker filter replaces the hire date with the post code C003011 and otherwise
        /// matches the table filter field for field.
        /// </summary>
        [Display(Name = "类型")]
        public string B022001 { get; set; }

        [Display(Name = "人员编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        [Display(Name = "职务")]
        public string C003011 { get; set; }
    }

    //响应模型
    public class AccreditFullPointPersonSelectResponseTableModel : BaseTableResponseModel
    {
        public List<AccreditFullPointPersonSelectResponseTableData> data { get; set; }
    }

    //响应体模型
    public class AccreditFullPointPersonSelectResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// Picker rows leave out the post, the start and end times, and the status that list rows
        /// carry.
        /// </summary>
        [Display(Name = "人员编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        [Display(Name = "员工状态")]
        public int C003001 { get; set; }

        [Display(Name = "入职日期")]
        public DateTime? C003004 { get; set; }
    }

    //员工授权-授权名单-全部授权人员-添加人员-保存 20220706
    //请求模型
    public class AccreditFullPointPersonRequestSaveModel : BaseRequestModel
    {
        public AccreditFullPointPersonRequestSaveData data { get; set; }
    }

    //请求体模型
    public class AccreditFullPointPersonRequestSaveData : BaseRequestDataDeleteByIds
    {
        /// <summary>
        /// The type code is one int for the whole request, not one value per entry.
        /// </summary>
        [Display(Name = "类型")]
        public int B022001 { get; set; }
    }

    //员工授权-授权名单-全部授权人员-根据id获取明细接口 20220707
    //响应模型
    public class AccreditFullPointPersonResponseByIdModel : BaseResponseModel
    {
        public AccreditFullPointPersonResponseByIdData data { get; set; }
    }

    //响应体模型
    public class AccreditFullPointPersonResponseByIdData : BaseResponseDataID
    {
        /// <summary>
        /// Carries the same fields as a list row, minus the post C003011 and the status B022005.
        /// </summary>
        [Display(Name = "人员编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }

        [Display(Name = "员工状态")]
        public int C003001 { get; set; }

        [Display(Name = "入职日期")]
        public DateTime? C003004 { get; set; }

        [Display(Name = "开始时间")]
        public DateTime? B022002 { get; set; }

        [Display(Name = "结束时间")]
        public DateTime? B022003 { get; set; }
    }

    //员工授权-授权名单-全部授权人员-明细-保存 20220707
    //请求模型
    public class AccreditFullPointPersonRequestModifyModel : BaseRequestModel
    {
        public AccreditFullPointPersonRequestModifyData data { get; set; }
    }

    //请求体模型
    public class AccreditFullPointPersonRequestModifyData : BaseRequestDataById
    {
        /// <summary>
        /// Only the two dates are sent. The labels here say date where the responses say time, but
        /// the codes B022002 and B022003 and the DateTime? type match.
        /// </summary>
        [Display(Name = "开始日期")]
        public DateTime? B022002 { get; set; }

        [Display(Name = "结束日期")]
        public DateTime? B022003 { get; set; }
    }
}
