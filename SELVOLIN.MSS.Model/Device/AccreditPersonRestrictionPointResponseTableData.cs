/*
 * Describes the device-point lookup reply: a list of rows in data, each giving a point's number,
 * name and bound-device count on top of BaseResponseDataID.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 授权限权功能，直接授权至员工
    /// 设备点查询返回数据
    /// </summary>
    public class AccreditPersonRestrictionPointResponseTableModel : BaseTableResponseModel
    {

        /// <summary>
        /// 请求数据 
        /// </summary>
        public List<AccreditPersonRestrictionPointResponseTableData> data { get; set; }
    }
    /// <summary>
    /// 请求数据
    /// </summary>
    public class AccreditPersonRestrictionPointResponseTableData : BaseResponseDataID
    {
        [Display(Name = "设备点编号")]

        public string B016001 { get; set; }

        [Display(Name = "设备点名称")]
        public string B016002 { get; set; }

        /// <summary>
        /// This is an int, so a point with nothing bound, or a row where the count is not set,
        /// reads 0.
        /// </summary>
        [Display(Name = "绑定设备数")]
        public int DeviceCount { get; set; }


    }
}
