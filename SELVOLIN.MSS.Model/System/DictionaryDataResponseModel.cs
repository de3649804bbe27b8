using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.System
{
    #region -- 长列表查询接口 响应参数 --

    /// <summary>
    /// 公共字典表 长列表查询接口 响应参数
    /// </summary>
    public class DictionaryDataResponseModel : BaseResponseModel
    {
        /// <summary>
        /// This holds every matching dictionary entry in one list with no paging fields. A008010
        /// links an entry to its parent's A008009.
        /// </summary>
        public List<DictionaryDataResponseData> data { get; set; }
    }

    /// <summary>
    /// 公共字典表 长列表查询接口 响应参数
    /// </summary>
    public class DictionaryDataResponseData : BaseResponseDataID
    {
        /// <summary>
        /// 所属模板
        /// 
        /// </summary>
        [Display(Name = "所属模板")]
        public int A008001 { get; set; }

        /// <summary>
        /// 字典数据库值
        /// 
        /// </summary>
        [Display(Name = "字典数据库值")]
        public string A008002 { get; set; }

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
        /// 显示序号
        /// 
        /// </summary>
        [Display(Name = "显示序号")]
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
        /// 
        /// </summary>
        [Display(Name = "有效标志")]
        public int A008007 { get; set; }

        /// <summary>
        /// 备注
        /// 
        /// </summary>
        [Display(Name = "备注")]
        public string A008008 { get; set; }

        /// <summary>
        /// 字典编号
        /// 
        /// </summary>
        [Display(Name = "字典编号")]
        public int A008009 { get; set; }

        /// <summary>
        /// 上级字典编号
        /// 
        /// </summary>
        [Display(Name = "上级字典编号")]
        public int A008010 { get; set; }

    }
    #endregion
}
