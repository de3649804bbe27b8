/*
 * Models the department tree assigned to one operator. The request sends only A004ID. The response
 * is a list of OperatorInfoDepartInfoTreeResponseData nodes, each inheriting the label form of a
 * department plus nested children of the same type and an IsCheck value.
 * OperatorInfoDepartInfoTreeResponseItem is the flat row form, with the name in C001002.
 * OperatorInfoDepartInfoTreeResponseItemLabel holds the same fields but puts the name in label.
 * C001004 holds the parent department number as a string, the same kind of value as C001001.
 * C001009 is 1 for audit units and 2 for ordinary units, per its comment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace SELVOLIN.MSS.Model.System
{
    public class OperatorInfoDepartInfoTreeModel : BaseRequestModel
    {
        public OperatorInfoDepartInfoTreeRequestData data { get; set; }
    }
    /// <summary>
    /// A004ID is declared as Int32, the same type as int.
    /// </summary>
    public class OperatorInfoDepartInfoTreeRequestData
    {
        public   Int32 A004ID { get; set; }
      
    }
    public class OperatorInfoDepartInfoTreeResponseModel : BaseResponseModel
    {
        public List<OperatorInfoDepartInfoTreeResponseData> data { get; set; }
    }
    /// <summary>
    /// Recursive node: the label fields plus children and a check state.
    /// </summary>
    public class OperatorInfoDepartInfoTreeResponseData:OperatorInfoDepartInfoTreeResponseItemLabel
    {
        /// <summary>
        /// Null until assigned, as it has no initializer.
        /// </summary>
        public List<OperatorInfoDepartInfoTreeResponseData> children { get; set; }
        public int IsCheck { get; set; }
    }
    /// <summary>
    /// Adds IsCheck to the flat row, so a flat row can carry the same check state as a tree node.
    /// </summary>
    public class OperatorInfoDepartInfoTreeResponseItem2: OperatorInfoDepartInfoTreeResponseItem { 
        public int IsCheck { get; set; }
    }
    /// <summary>
    ///  部门信息
    /// </summary>
    public class OperatorInfoDepartInfoTreeResponseItem : BaseResponseDataID
    {
        /// <summary>
        /// Stored as a string, not an int, so comparisons against C001004 are text comparisons.
        /// </summary>
        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "部门名称")]
        public string C001002 { get; set; }
        /// <summary>
        /// 部门等级
        /// </summary>
        [Display(Name = "部门等级")]
        public int C001003 { get; set; }
        /// <summary>
        /// 上级部门
        /// </summary>
        [Display(Name = "上级部门编号")]
        public string  C001004 { get; set; }

        /// <summary>
        /// An int flag whose allowed values are not fixed by this type.
        /// </summary>
        [Display(Name = "有效标志")]
        public int C001005 { get; set; }
        /// <summary>
        /// 部门属性（1、审计单位-内部人员 2、普通单位-普通人员）
        /// </summary>
        [Display(Name = "部门属性")]
        public int C001009 { get; set; }
    }
    /// <summary>
    ///  部门信息
    /// </summary>
    public class OperatorInfoDepartInfoTreeResponseItemLabel : BaseResponseDataID
    {
        /// <summary>
        /// Same field as in the flat item; among the shared fields, only the name property differs
        /// between the two forms.
        /// </summary>
        [Display(Name = "部门编号")]
        public string C001001 { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "部门名称")]
        public string label { get; set; }
        /// <summary>
        /// 部门等级
        /// </summary>
        [Display(Name = "部门等级")]
        public int C001003 { get; set; }
        /// <summary>
        /// 上级部门
        /// </summary>
        [Display(Name = "上级部门编号")]
        public string  C001004 { get; set; }

        /// <summary>
        /// Carried through unchanged from the flat form, with the same display name.
        /// </summary>
        [Display(Name = "有效标志")]
        public int C001005 { get; set; }
        /// <summary>
        /// 部门属性（1、审计单位-内部人员 2、普通单位-普通人员）
        /// </summary>
        [Display(Name = "部门属性")]
        public int C001009 { get; set; }
    }
}
