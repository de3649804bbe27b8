/*
 * Defines the employee list of the authorization permit view: a paged filter on person and
 * department codes and names, the row returned for each person, and an export request. The export
 * body has the same four string filters as the table body but extends BaseRequestDataExportFields,
 * so one set of filter values fits both requests.
 */
using SELVOLIN.MSS.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    //员工授权-授权许可-员工-表格展示 20220714
    //请求模型
    public class AccreditPersonRequestTableModel : BaseRequestModel
    {
        public AccreditPersonRequestTableData data { get; set; }
    }

    //请求体模型
    public class AccreditPersonRequestTableData : BaseTableRequestModel
    {
        [Display(Name = "人员编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }
    }

    //响应模型
    public class AccreditPersonResponseTableModel : BaseTableResponseModel
    {
        public List<AccreditPersonResponseTableData> data { get; set; }
    }

    //响应体模型
    public class AccreditPersonResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// Rows add the post C003011 and the int status C003001 to the four fields the filter uses.
        /// </summary>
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
    }

    //员工授权-授权许可-员工-下载明细 20220714
    //请求模型
    public class AccreditPersonRequestExportModel : BaseRequestModel
    {
        public AccreditPersonRequestExportData data { get; set; }
    }

    //请求体模型
    public class AccreditPersonRequestExportData : BaseRequestDataExportFields
    {
        /// <summary>
        /// These match the table filter's fields one for one, so filter values copied from the
        /// table request need no change.
        /// </summary>
        [Display(Name = "人员编号")]
        public string C002001 { get; set; }

        [Display(Name = "姓名")]
        public string C002002 { get; set; }

        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        [Display(Name = "部门名称")]
        public string C001002 { get; set; }
    }
}
