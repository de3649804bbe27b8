/*
 * Operation log entry. It records the A004 operator, the C002 person acted on, the module, page,
 * button and item involved, the content before and after the change, route data, interface path,
 * client IP and a remark.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.System
{
    public class A006 : EntityBase
    {
        [Display(Name = "操作员ID")]
        public int A004ID { get; set; }

        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        [Display(Name = "功能模块")]
        public string A006001 { get; set; }

        [Display(Name = "功能页面")]
        public string A006002 { get; set; }

        [Display(Name = "功能按钮")]
        public string A006003 { get; set; }

        [Display(Name = "操作项目")]
        public string A006004 { get; set; }

        /// <summary>
        /// Before and after content are plain strings, so any structured data must be serialized by
        /// whoever writes the log.
        /// </summary>
        [Display(Name = "原始内容")]
        public string A006005 { get; set; }

        [Display(Name = "变更后内容")]
        public string A006006 { get; set; }

        [Display(Name = "路由数据")]
        public string A006007 { get; set; }

        [Display(Name = "接口路径")]
        public string A006008 { get; set; }

        [Display(Name = "操作电脑IP")]
        public string A006009 { get; set; }

        [Display(Name = "备注")]
        public string A006010 { get; set; }
    }
}
