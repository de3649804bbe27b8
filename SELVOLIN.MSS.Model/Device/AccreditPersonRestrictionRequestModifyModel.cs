/*
 * Wraps one AccreditPersonRestrictionRequestModifyData in data to form a modify request.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class AccreditPersonRestrictionRequestModifyModel : BaseRequestModel
    {
        /// <summary>
        /// 数据
        /// </summary>
        public AccreditPersonRestrictionRequestModifyData data { get; set; }
    }
}
