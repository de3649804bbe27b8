using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备指令异常信息        权差异员工
    /// 返回数据
    /// </summary>
    public class DeviceInfoDifferenceResponseTableModel : BaseTableResponseModel
    {

        /// <summary>
        /// 请求数据 
        /// </summary>
        public List<DeviceInfoDifferenceResponseTableData> data { get; set; }
    }
    /// <summary>
    /// 请求数据
    /// </summary>
    public class DeviceInfoDifferenceResponseTableData : BaseResponseDataID
    {

        /// <summary>
        /// 员工编号
        /// </summary>
        [Display(Name = "员工编号")]

        public string C002001 { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [Display(Name = "姓名")]

        public string C002002 { get; set; }


        /// <summary>
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]

        public string B002004 { get; set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        [Display(Name = "设备编号")]

        public string B002001 { get; set; }


        /// <summary>
        /// 设备名称
        /// </summary>
        [Display(Name = "设备名称")]

        public string B002002 { get; set; }


    }
}
