/*
 * Describes the person lookup reply: the outer model holds a list of rows in data beside what
 * BaseTableResponseModel supplies, and each row adds person, department and status columns to
 * BaseResponseDataID.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 授权限权功能，直接授权至员工
    /// 人员查询返回数据
    /// </summary>
    public class AccreditPersonRestrictionPersonResponseTableModel : BaseTableResponseModel
    {

        /// <summary>
        /// 请求数据 
        /// </summary>
        public List<AccreditPersonRestrictionPersonResponseTableData> data { get; set; }
    }
    /// <summary>
    /// 请求数据
    /// </summary>
    public class AccreditPersonRestrictionPersonResponseTableData : BaseResponseDataID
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
        /// Status is an int here, so a row without it reads 0, while the export filter carries the
        /// same column as a string.
        /// </summary>
        [Display(Name = "员工状态")]

        public int C003001 { get; set; }

        /// <summary>
        /// 限制开始、结束时间：由服务填写，是字段而非属性，所以不在 GetModeColumns 生成的查询列中
        /// </summary>
        [Display(Name = "开始时间")]
        public string B023009;

        [Display(Name = "结束时间")]
        public string B023010;
    }
}
