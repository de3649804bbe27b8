using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 公共字典表 列表数据表格形式 请求参数
    /// </summary>
    public class DictionaryDataRequestAddModel : BaseRequestModel
    {
        /// <summary>
        /// A008001, A008004, A008007 and A008010 are int fields marked required, but an int cannot
        /// be null, so one that is left out arrives as 0. A008007 follows 0 delete, 1 enabled, 2
        /// disabled.
        /// </summary>
        public DictionaryDataRequestAddData data { get; set; }
    }

    /// <summary>
    /// 公共字典表 列表数据表格形式 请求参数
    /// </summary>
    public class DictionaryDataRequestAddData
    {
        /// <summary>
        /// 所属模板
        /// 
        /// </summary>
        [Display(Name = "所属模板")]
        [IsRequired]
        public int A008001 { get; set; }

        /// <summary>
        /// 字典数据库值
        /// 
        /// </summary>
        [Display(Name = "字典数据库值")]
        [IsRequired]
        public string A008002 { get; set; }

        /// <summary>
        /// 字典显示中文名称
        /// 
        /// </summary>
        [Display(Name = "字典显示中文名称")]
        [IsRequired]
        public string A008003 { get; set; }

        /// <summary>
        /// 字典显示英文名称
        /// 
        /// </summary>
        [Display(Name = "字典显示英文名称")]
        public string A008003_EN { get; set; }

        /// <summary>
        /// 字典显示繁体名称
        /// 
        /// </summary>
        [Display(Name = "字典显示繁体名称")]
        public string A008003_ZH_TW { get; set; }

        /// <summary>
        /// 显示序号
        /// 排序按照正序
        /// </summary>
        [Display(Name = "显示序号")]
        [IsRequired]
        public int A008004 { get; set; }

        /// <summary>
        /// 字典识别码
        /// 
        /// </summary>
        [Display(Name = "字典识别码")]
        public string A008005 { get; set; }

        /// <summary>
        /// 树形结构识别码
        /// 
        /// </summary>
        [Display(Name = "树形结构识别码")]
        public string A008006 { get; set; }

        /// <summary>
        /// 有效标志
        /// 0-删除 1-启用 2-停用
        /// </summary>
        [Display(Name = "有效标志")]
        [IsRequired]
        public int A008007 { get; set; }

        /// <summary>
        /// 备注
        /// 
        /// </summary>
        [Display(Name = "备注")]
        public string A008008 { get; set; }

        /// <summary>
        /// 字典编号
        /// 字典(最末级字典)有效
        /// </summary>
        [Display(Name = "字典编号")]
        public int A008009 { get; set; }

        /// <summary>
        /// 上级字典编号
        /// 
        /// </summary>
        [Display(Name = "上级字典编号")]
        [IsRequired]
        public int A008010 { get; set; }

        /// <summary>
        /// 初始数据
        /// </summary>
        [Display(Name = "初始数据")]
        public int A008011 { get; set; }
    }
}
