/*
 * Declares the request and response shapes for task records (A007 fields), grouped by operation:
 * table query, fetch by id, export, add and edit. Query and export requests carry only task
 * number, name and status as filters. Responses carry the full record, including last and previous
 * run times and statuses and the pending data count. Add and edit payloads leave out the run time
 * and run status fields, so those are never set through them. Each request payload sits in a data
 * property of a BaseRequestModel subclass.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.System
{
    //**********************GetTableType*******************************
    public class TaskInfoRequestTableModel : BaseRequestModel
    {
        public TaskInfoRequestTableData data { get; set; }
    }
    public class TaskInfoRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// The filter fields are strings, including status, so an unset filter is null rather than
        /// an empty or zero value.
        /// </summary>
        [Display(Name = "任务编号")]
        public string A007001 { get; set; }
        [Display(Name = "任务名称")]
        public string A007002 { get; set; }
        [Display(Name = "任务状态")]
        public string A007006 { get; set; }
    }
    public class TaskInfoResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// Rows come back as a list in data, alongside whatever BaseTableResponseModel adds.
        /// </summary>
        public List<TaskInfoResponseTableData> data { get; set; }
    }
    public class TaskInfoResponseTableData : BaseResponseDataID
    {
        [Display(Name = "任务编号")]
        public string A007001 { get; set; }
        [Display(Name = "任务名称")]
        public string A007002 { get; set; }
        [Display(Name = "脚本名称")]
        public string A007003 { get; set; }
        [Display(Name = "任务周期")]
        public string A007004 { get; set; }
        [Display(Name = "备注")]
        public string A007005 { get; set; }
        [Display(Name = "任务状态")]
        public string A007006 { get; set; }
        /// <summary>
        /// Run times are nullable, so a task that has never run can report none, and the matching
        /// run statuses are strings.
        /// </summary>
        [Display(Name = "任务最后运行时间")]
        public DateTime? A007007 { get; set; }
        [Display(Name = "任务最后运行状态")]
        public string A007008 { get; set; }
        [Display(Name = "任务上次运行时间")]
        public DateTime? A007009 { get; set; }
        [Display(Name = "任务上次运行状态")]
        public string A007010 { get; set; }
        /// <summary>
        /// Pending data is an int count and is 0 when unset.
        /// </summary>
        [Display(Name = "待处理数据")]
        public int A007011 { get; set; }
    }


    //******************GetModelById***********************************
    public class TaskInfoResponseByIdModel : BaseResponseModel
    {
        public TaskInfoResponseByIdData data { get; set; }
    }
    /// <summary>
    /// Unlike TaskInfoDataResponseByIdData further down, this by-id payload has no base class, so
    /// it holds only the fields declared here.
    /// </summary>
    public class TaskInfoResponseByIdData
    {
        [Display(Name = "任务编号")]
        public string A007001 { get; set; }
        [Display(Name = "任务名称")]
        public string A007002 { get; set; }
        [Display(Name = "脚本名称")]
        public string A007003 { get; set; }
        [Display(Name = "任务周期")]
        public string A007004 { get; set; }
        [Display(Name = "备注")]
        public string A007005 { get; set; }
        [Display(Name = "任务状态")]
        public string A007006 { get; set; }
        [Display(Name = "任务最后运行时间")]
        public DateTime? A007007 { get; set; }
        [Display(Name = "任务最后运行状态")]
        public string A007008 { get; set; }
        [Display(Name = "任务上次运行时间")]
        public DateTime? A007009 { get; set; }
        [Display(Name = "任务上次运行状态")]
        public string A007010 { get; set; }

        [Display(Name = "待处理数据")]
        public int A007011 { get; set; }
    }


    //******************GetExport***********************************
    public class TaskInfoDataRequestExportModel : BaseRequestModel
    {
        public TaskInfoDataRequestExportData data { get; set; }
    }
    /// <summary>
    /// The export filters are the same three as the table query, but they build on
    /// BaseRequestDataExportFields instead of BaseTableRequestModel.
    /// </summary>
    public class TaskInfoDataRequestExportData : BaseRequestDataExportFields
    {
        [Display(Name = "任务编号")]
        public string A007001 { get; set; }
        [Display(Name = "任务名称")]
        public string A007002 { get; set; }
        [Display(Name = "任务状态")]
        public string A007006 { get; set; }
    }
    //******************Add***********************************
    public class TaskInfoDataRequestAddModel : BaseRequestModel
    {
        public TaskInfoDataRequestAddData data { get; set; }
    }
    /// <summary>
    /// The add payload has no base class and no id. Number, name and period are marked
    /// IsRequired(true), while script, remark, status and pending count are not marked.
    /// </summary>
    public class TaskInfoDataRequestAddData
    {
        [Display(Name = "任务编号")]
        [IsRequired(true)]
        public string A007001 { get; set; }
        [Display(Name = "任务名称")]
        [IsRequired(true)]
        public string A007002 { get; set; }
        [Display(Name = "脚本名称")]
        public string A007003 { get; set; }
        [Display(Name = "任务周期")]
        [IsRequired(true)]
        public string A007004 { get; set; }
        [Display(Name = "备注")]
        public string A007005 { get; set; }
        [Display(Name = "任务状态")]
        public string A007006 { get; set; }

        [Display(Name = "待处理数据")]
        public int A007011 { get; set; }
    }


    //******************Edit***********************************
    public class TaskInfoDataRequestModifyModel : BaseRequestModel
    {
        public TaskInfoDataRequestModifyData data { get; set; }
    }
    /// <summary>
    /// The edit payload repeats the add fields and required marks but builds on
    /// BaseRequestDataById, which is the only difference between the two shapes.
    /// </summary>
    public class TaskInfoDataRequestModifyData : BaseRequestDataById
    {
        [Display(Name = "任务编号")]
        [IsRequired(true)]
        public string A007001 { get; set; }
        [Display(Name = "任务名称")]
        [IsRequired(true)]
        public string A007002 { get; set; }
        [Display(Name = "脚本名称")]
        public string A007003 { get; set; }
        [Display(Name = "任务周期")]
        [IsRequired(true)]
        public string A007004 { get; set; }
        [Display(Name = "备注")]
        public string A007005 { get; set; }
        [Display(Name = "任务状态")]
        public string A007006 { get; set; }

        [Display(Name = "待处理数据")]
        public int A007011 { get; set; }
    }


    //******************GetModelById***********************************
    public class TaskInfoDataResponseByIdModel : BaseResponseModel
    {
        public TaskInfoDataResponseByIdData data { get; set; }
    }
    /// <summary>
    /// Second by-id response: it builds on BaseResponseDataID and, unlike the by-id payload above,
    /// omits the run time and run status fields.
    /// </summary>
    public class TaskInfoDataResponseByIdData : BaseResponseDataID
    {
        [Display(Name = "任务编号")]
        public string A007001 { get; set; }
        [Display(Name = "任务名称")]
        public string A007002 { get; set; }
        [Display(Name = "脚本名称")]
        public string A007003 { get; set; }
        [Display(Name = "任务周期")]
        public string A007004 { get; set; }
        [Display(Name = "备注")]
        public string A007005 { get; set; }
        [Display(Name = "任务状态")]
        public string A007006 { get; set; }

        [Display(Name = "待处理数据")]
        public int A007011 { get; set; }
    }
}
