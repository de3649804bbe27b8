using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 公共字典表 列表数据导出 请求参数
    /// </summary>
    public class DictionaryDataRequestExportModel : BaseRequestModel
    {
        /// <summary>
        /// Every filter here is a string, including A008001, A008009 and A008010, which are ints in
        /// the request and response types.
        /// </summary>
        public DictionaryDataRequestExportData data { get; set; }
    }

    /// <summary>
    /// 公共字典表 列表数据导出 请求参数
    /// </summary>
    public class DictionaryDataRequestExportData : BaseRequestDataExportFields
    {
        /// <summary>
        /// 所属模板
        /// 
        /// </summary>
        [Display(Name = "所属模板")]
        public string A008001 { get; set; }

        /// <summary>
        /// 字典显示中文名称
        /// 
        /// </summary>
        [Display(Name = "字典显示中文名称")]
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
        /// 字典编号
        /// 
        /// </summary>
        [Display(Name = "字典编号")]
        public string A008009 { get; set; }

        /// <summary>
        /// 上级字典编号
        /// 
        /// </summary>
        [Display(Name = "上级字典编号")]
        public string A008010 { get; set; }
    }
}
