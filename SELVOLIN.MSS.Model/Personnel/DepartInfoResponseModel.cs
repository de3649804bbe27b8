using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// DepartInfoResponseModel
    /// </summary>
    public class DepartInfoResponseModel: BaseTableResponseModel
    {
        /// <summary>
        /// data
        /// </summary>
        public List<DepartInfoResponseData> data { get; set; }
    }

    /// <summary>
    /// DepartInfoResponseData
    /// </summary>
    public class DepartInfoResponseData : BaseResponseDataID
    {
        /// <summary>
        /// 部门编号
        /// </summary>
        [Display(Name = "部门编号")]       
        public string C001001 { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "部门名称")]       
        public string C001002 { get; set; }

        /// <summary>
        /// 实际人数
        /// </summary>
        [Display(Name = "实际人数")]       
        public int C001007 { get; set; }

        /// <summary>
        /// 上级部门编号
        /// </summary>
        [Display(Name = "上级部门编号")]       
        public string C001004 { get; set; }
    }

    /// <summary>
    /// DepartInfoTreeResponseModel
    /// </summary>
    public class DepartInfoTreeResponseModel : BaseResponseModel
    {
        /// <summary>
        /// data
        /// </summary>
        public List<DepartInfoTreeResponseData> data { get; set; }
    }

    /// <summary>
    /// DepartInfoTreeResponseData
    /// </summary>
    public class DepartInfoTreeResponseData : DepartInfoTreeResponseItem
    {
        /// <summary>
        /// children
        /// </summary>
        public List<DepartInfoTreeResponseData> children { get; set; }
        /// <summary>
        /// Tree node for a department. children has this same type, so nodes nest to any depth; a
        /// leaf leaves it null or empty. IsCheck is declared here and not on
        /// DepartInfoTreeResponseItem, so the base item type has no IsCheck.
        /// </summary>
        public int IsCheck { get; set; }
    }

    /// <summary>
    /// DepartInfoTreeResponseItem
    /// </summary>
    public class DepartInfoTreeResponseItem : BaseResponseDataID
    {
        /// <summary>
        /// 部门编号
        /// </summary>
        [Display(Name = "部门编号")]       
        public string C001001 { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "部门名称")]       
        public string C001002 { get; set; }

        /// <summary>
        /// 实际人数
        /// </summary>
        [Display(Name = "实际人数")]       
        public int C001007 { get; set; }

        /// <summary>
        /// 部门级别
        /// </summary>
        [Display(Name = "部门等级")]       
        public int C001003 { get; set; }

        /// <summary>
        /// 部门属性
        /// </summary>
        [Display(Name = "部门属性")]       
        public int C001009 { get; set; }

        /// <summary>
        /// 上级部门编号
        /// </summary>
        [Display(Name = "上级部门编号")]       
        public string C001004 { get; set; }
    }
    /// <summary>
    /// DepartInfoTreeResponseItem2
    /// </summary>
    public class DepartInfoTreeResponseItem2 : DepartInfoTreeResponseItem
    {
        /// <summary>
        /// Flat item with its own IsCheck and no children. It shares no base member with the
        /// IsCheck on DepartInfoTreeResponseData, so code that sets one does not set the other.
        /// </summary>
        public int IsCheck { get; set; }
    }
}
