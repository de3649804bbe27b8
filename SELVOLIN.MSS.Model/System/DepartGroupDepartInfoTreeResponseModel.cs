/*
 * Response shapes for a department tree tied to department groups. The model returns a list of
 * root nodes, and each node carries department fields plus a nested list of child nodes of its own
 * type. Item2 holds the same fields and IsCheck flag but has no children, so it is a flat form.
 */
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.System
{
    #region -- 字典树形数据形式 响应参数 --

    /// <summary>
    /// 部门组-部门表 字典树形数据形式 响应参数
    /// </summary>
    public class DepartGroupDepartInfoTreeResponseModel : BaseResponseModel
    {
        public List<DepartGroupDepartInfoTreeResponseData> data { get; set; }
    }

/// <summary>
    /// 部门组-部门表 字典树形数据形式 响应参数(响应数据内容)
    /// </summary>
    public class DepartGroupDepartInfoTreeResponseData : DepartGroupDepartInfoTreeResponseItem
    {
        /// <summary>
        /// Nodes nest to any depth; the list has no initializer, so it stays null until filled.
        /// </summary>
        public List<DepartGroupDepartInfoTreeResponseData> children { get; set; }
        /// <summary>
        /// Integer flag; no range is enforced here.
        /// </summary>
        public int IsCheck { get; set; }
    }
    /// <summary>
    /// 部门表 字典树形数据形式 响应参数(响应数据内容)
    /// </summary>
    public class DepartGroupDepartInfoTreeResponseItem : BaseResponseDataID
    {
        /// <summary>
        /// 部门编号
        /// 
        /// </summary>
        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        /// <summary>
        /// 部门名称
        ///  
        /// </summary>
        [Display(Name = "部门名称")]
        public string label { get; set; }

        /// <summary>
        /// 上级部门编号
        /// 
        /// </summary>
        [Display(Name = "上级部门编号")]
        public string C001004 { get; set; }

        /// <summary>
        /// 有效标志
        /// 
        /// </summary>
        [Display(Name = "有效标志")]
        public int C001005 { get; set; }
    }

    public class DepartGroupDepartInfoTreeResponseItem2: DepartGroupDepartInfoTreeResponseItem
    {
        /// <summary>
        /// This property is separate from the tree node's IsCheck, so a change to one type does not
        /// affect the other.
        /// </summary>
        public int IsCheck { get; set; }
    }

    #endregion
}
