/*
 * Wraps one AccreditPersonRestrictionResponseByIdData in data beside what BaseResponseModel
 * supplies.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class AccreditPersonRestrictionResponseByIdModel : BaseResponseModel
    {
        /// <summary>
        /// 数据
        /// </summary>
        public AccreditPersonRestrictionResponseByIdData data { get; set; }
    }
}
