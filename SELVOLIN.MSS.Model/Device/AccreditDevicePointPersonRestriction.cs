/*
 * Holds the models for the restricted-people list: a single delete body, a paged filter request,
 * the row shape it returns, and the wrapper model for an export request. The filter extends
 * BaseTableRequestModel and sends every field as a string, including status, type, and the start
 * and end times. Response rows type those same values as int or DateTime?. Each row pairs a person
 * and department with one device point, given by its code and name.
 */
using SELVOLIN.MSS.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 授权名单-单个删除-实体类
    /// </summary>
    public class DeleteAccreditPersonRestrictionRequestData
    {
        /// <summary>
        /// A delete is keyed on the person and type B023001, mirroring the delete body of the full
        /// list, which uses B022001 instead.
        /// </summary>
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "类型")]
        public int B023001 { get; set; }
    }

    //员工授权-授权名单-受限人员-表格展示 20220706
    //请求模型
    public class AccreditPersonRestrictionRequestTableModel : BaseRequestModel
    {
        public AccreditPersonRestrictionRequestTableData data { get; set; }
    }

    //请求体模型
    public class AccreditPersonRestrictionRequestTableData : BaseTableRequestModel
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
        public string C003001 { get; set; }

        /// <summary>
        /// The filter's type B023001 has no matching field in the row, which reports the
        /// restriction type B023005 and the status B023006 instead.
        /// </summary>
        [Display(Name = "类型")]
        public string B023001 { get; set; }

        [Display(Name = "限权类型")]
        public string B023005 { get; set; }

        [Display(Name = "设备点编号")]
        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]
        public string B016002 { get; set; }

        /// <summary>
        /// The start and end times are strings in the filter and DateTime? in the row.
        /// </summary>
        [Display(Name = "开始时间")]
        public string B023002 { get; set; }

        [Display(Name = "结束时间")]
        public string B023003 { get; set; }
    }

    //响应模型
    public class AccreditPersonRestrictionResponseTableModel : BaseTableResponseModel
    {
        public List<AccreditPersonRestrictionResponseTableData> data { get; set; }
    }

    //响应体模型
    public class AccreditPersonRestrictionResponseTableData : BaseResponseDataID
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

        [Display(Name = "限权类型")]
        public int B023005 { get; set; }

        [Display(Name = "设备点编号")]
        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]
        public string B016002 { get; set; }

        [Display(Name = "开始时间")]
        public DateTime? B023002 { get; set; }

        [Display(Name = "结束时间")]
        public DateTime? B023003 { get; set; }
        /// <summary>
        /// The status is a plain int, so every row carries one, 0 when nothing sets it.
        /// </summary>
        [Display(Name = "状态")]
        public int B023006 { get; set; }
    }

    //员工授权-授权名单-受限人员-导出 20220706
    //请求模型
    public class AccreditPersonRestrictionRequestExportModel : BaseRequestModel
    {
        public AccreditPersonRestrictionRequestExportData data { get; set; }
    }
}
