/*
 * Holds the editable parts of one restriction record, addressed through BaseRequestDataById: the
 * restriction type plus a start and an end date, either of which may be left null.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    public class AccreditPersonRestrictionRequestModifyData : BaseRequestDataById
    {

        /// <summary>
        /// 限权类型
        /// </summary>
        [Display(Name = "限权类型")]
        public int B023005 { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        [Display(Name = "开始日期")]
        public DateTime? B023002 { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        [Display(Name = "结束日期")]
        public DateTime? B023003 { get; set; }


        

    }
}
