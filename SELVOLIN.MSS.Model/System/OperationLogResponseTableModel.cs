/*
 * Shapes one page of operation log rows for a table view. The wrapper's data list holds one
 * OperationLogResponseTableData per entry. Each entry records the time, the acting account, the
 * module, page and button used, the item operated on, the content before and after the change,
 * route data, the interface path, the client IP and a remark. Display attributes supply each
 * column's label. CreateTime is nullable, so a row can lack a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    public class OperationLogResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// Rows come in the order the producer filled them; nothing here sorts them.
        /// </summary>
        public List<OperationLogResponseTableData> data { get; set; }
    }
    /// <summary>
    /// The identifier comes from BaseResponseDataID. Every A006 column is a string, so before and
    /// after content stay as text.
    /// </summary>
    public class OperationLogResponseTableData : BaseResponseDataID
    {
          /// <summary>
          /// 操作时间
          /// </summary>
          [Display(Name = "操作时间")]
          public DateTime? CreateTime { get; set; }

          /// <summary>
          /// 操作账号
          /// </summary>
          [Display(Name = "操作账号")]
          public string A004001 { get; set; }

          /// <summary>
          /// 功能模块
          /// </summary>
          [Display(Name = "功能模块")]
          public string A006001 { get; set; }

          /// <summary>
          /// 功能页面
          /// </summary>
          [Display(Name = "功能页面")]
          public string A006002 { get; set; }

          /// <summary>
          /// 功能按钮
          /// </summary>
          [Display(Name = "功能按钮")]
          public string A006003 { get; set; }

          /// <summary>
          /// 操作项目
          /// </summary>
          [Display(Name = "操作项目")]
          public string A006004 { get; set; }

          /// <summary>
          /// 原始内容
          /// </summary>
          [Display(Name = "原始内容")]
          public string A006005 { get; set; }

          /// <summary>
          /// 变更后内容
          /// </summary>
          [Display(Name = "变更后内容")]
          public string A006006 { get; set; }

          /// <summary>
          /// 路由数据
          /// </summary>
          [Display(Name = "路由数据")]
          public string A006007 { get; set; }

          /// <summary>
          /// 接口路径
          /// </summary>
          [Display(Name = "接口路径")]
          public string A006008 { get; set; }

          /// <summary>
          /// 操作电脑IP
          /// </summary>
          [Display(Name = "操作电脑IP")]
          public string A006009 { get; set; }

          /// <summary>
          /// 备注
          /// </summary>
          [Display(Name = "备注")]
          public string A006010 { get; set; }
    }
}
