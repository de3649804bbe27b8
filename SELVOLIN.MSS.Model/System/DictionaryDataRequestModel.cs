using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 公共字典表 列表请求参数
    /// </summary>
    public class DictionaryDataRequestModel : BaseRequestModel
    {
        /// <summary>
        /// Both filters are ints, so a filter that is left out arrives as 0 rather than null.
        /// </summary>
        public DictionaryDataRequestData data { get; set; }
    }

    /// <summary>
    /// 公共字典表 列表请求参数
    /// </summary>
    public class DictionaryDataRequestData
    {
        /// <summary>
        /// 所属模板
        /// 
        /// </summary>
        [Display(Name = "所属模板")]
        public int A008001 { get; set; }

        /// <summary>
        /// 上级节点编号
        /// 
        /// </summary>
        [Display(Name = "上级节点编号")]
        public int A008010 { get; set; }
    }
}
