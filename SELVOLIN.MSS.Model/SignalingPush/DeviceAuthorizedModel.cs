/*
 * Describes one authorized device row: the C001 fields are labelled as model data, the B002 fields
 * as device data, and number holds the authorized headcount.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    public class DeviceAuthorizedModel
    {

        [Display(Name = "型号ID")]
        public int C001ID { get; set; }
        [Display(Name = "型号编号")]
        public string C001001 { get; set; }
        [Display(Name = "型号名称")]
        public string C001002 { get; set; }
        [Display(Name = "设备编号")]
        public string B002001 { get; set; }
        [Display(Name = "设备名称")]
        public string B002002 { get; set; }
        [Display(Name = "设备描述")]
        public string B002003 { get; set; }
        [Display(Name = "序列号")]
        public string B002004 { get; set; }
        /// <summary>
        /// Unlike the coded fields around it, this count is a plain int, so an unset value reads as
        /// 0.
        /// </summary>
        [Display(Name = "授权人数")]
        public int number { get; set; }
        [Display(Name = "备注")]
        public string B002018 { get; set; }
    }
}
