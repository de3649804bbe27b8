/*
 * Carries one fingerprint record: the person's id (C002ID) and code, the finger index, the
 * template text, a status and a remark. Only Display names are set, with no IsRequired checks, so
 * null or empty values are kept as given.
 */
using SELVOLIN.MSS.Common;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// Unlike the request models, it has no BaseRequestModel base and no data wrapper.
    /// </summary>
    public class FingerDtoParameter
    {
        /// <summary>
        /// 人员id
        /// </summary>
        [Display(Name = "人员ID")]       
        public int C002ID { get; set; }

        /// <summary>
        /// 人员编号
        /// </summary>
        [Display(Name = "人员编号")]        
        public string B004001 { get; set; }
        /// <summary>
        /// 手指序号
        /// </summary>
        [Display(Name = "手指序号")]
        public int B004002 { get; set; }
        /// <summary>
        /// ZK指纹模版
        /// </summary>
        [Display(Name = "ZK指纹模版")]
        public string B004003 { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        [Display(Name = "状态")]
        public int B004004 { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string B004005 { get; set; }
    }
}
