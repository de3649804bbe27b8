using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 公共字典表 列表数据表格形式 请求参数
    /// </summary>
    public class DictionaryDataRequestModifyModel : BaseRequestModel
    {
        /// <summary>
        /// The entry key comes from BaseRequestDataById. The template, codes, number and parent are
        /// not part of this type, so an edit cannot change them.
        /// </summary>
        public DictionaryDataRequestModifyData data { get; set; }
    }

    /// <summary>
    /// 公共字典表 列表数据表格形式 请求参数
    /// </summary>
    public class DictionaryDataRequestModifyData : BaseRequestDataById
    {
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
    }
}
