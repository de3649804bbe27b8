using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Common;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 设备序列号
    /// </summary>
   public class SerialModel
    {

        /// <summary>
        /// ID
        /// </summary>
        [Display(Name = "ID")]
        public string ID { get; set; }
        /// <summary>
        /// 设备序列号
        /// </summary>
        [Display(Name = "设备序列号")]
        public string C002004 { get; set; }
    }
}
