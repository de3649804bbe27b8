using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    /// <summary>
    /// C025-工作证样式表
    /// </summary>
    public class C025 : EntityBase
    {
        /// <summary>
        /// 模板编号
        /// </summary>
        [Display(Name = "模板编号")]
        public string C025001 { get; set; }


        /// <summary>
        /// 模板名称
        /// </summary>
        [Display(Name = "模板名称")]
        public string C025002 { get; set; }

        /// <summary>
        /// 模板说明
        /// </summary>
        [Display(Name = "模板说明")]
        public string C025003 { get; set; }


        /// <summary>
        /// 模板数据
        /// </summary>
        [Display(Name = "模板数据")]
        public string C025004 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string C025005 { get; set; }

        /// <summary>
        /// Parameterless constructor. The template data C025004 is held as a single string, so
        /// whatever layout it encodes is parsed elsewhere. Nothing here makes the template number
        /// unique.
        /// </summary>
        public C025()
        { }
    }
}
