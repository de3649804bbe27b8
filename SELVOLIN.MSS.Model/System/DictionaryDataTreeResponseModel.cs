using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.System
{
    #region -- 字典树形数据形式 响应参数 --

    /// <summary>
    /// 公共字典表 字典树形数据形式 响应参数
    /// </summary>
    public class DictionaryDataTreeResponseModel : BaseResponseModel
    {
        /// <summary>
        /// These are the top-level dictionary nodes. Each node derives from the label item, not
        /// DictionaryDataTreeResponseItem.
        /// </summary>
        public List<DictionaryDataTreeResponseData> data { get; set; }
    }

/// <summary>
    /// 公共字典表 字典树形数据形式 响应参数(响应数据内容)
    /// </summary>
    public class DictionaryDataTreeResponseData : DictionaryDataTreeResponseItemLabel
    {
        /// <summary>
        /// Children use the same type as their parent, so the tree can nest to any depth. Each
        /// child's A008010 holds its parent's A008009.
        /// </summary>
        public List<DictionaryDataTreeResponseData> children { get; set; }
    }
/// <summary>
    /// 公共字典表 字典树形数据形式 响应参数(响应数据内容)
    /// </summary>
    public class DictionaryDataTreeResponseItem : BaseResponseDataID
    {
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

/// <summary>
    /// 公共字典表 字典树形数据形式 响应参数(响应数据内容)
    /// </summary>
    public class DictionaryDataTreeResponseItemLabel : BaseResponseDataID
    {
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
        /// 字典显示中文名称
        /// 
        /// </summary>
        [Display(Name = "字典显示中文名称")]
        public string label { get; set; }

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
