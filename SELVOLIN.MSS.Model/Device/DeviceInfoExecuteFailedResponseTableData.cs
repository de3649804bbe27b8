using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备指令异常信息        执行失败
    /// 返回数据
    /// </summary>
    public class DeviceInfoExecuteFailedResponseTableModel : BaseTableResponseModel
    {

        /// <summary>
        /// 请求数据 
        /// </summary>
        public List<DeviceInfoExecuteFailedResponseTableData> data { get; set; }
    }
    /// <summary>
    /// 请求数据
    /// </summary>
    public class DeviceInfoExecuteFailedResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// 设备名称
        /// </summary>
        [Display(Name = "设备名称")]

        public string B002002 { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]

        public string B002004 { get; set; }


        /// <summary>
        /// 设备IP
        /// </summary>
        [Display(Name = "设备IP")]

        public string B002008 { get; set; }


        /// <summary>
        /// 员工编号
        /// </summary>
        [Display(Name = "员工编号")]

        public string B008001 { get; set; }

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
        /// 指令类别
        /// </summary>
        [Display(Name = "指令类别")]

        public string B008003 { get; set; }


        /// <summary>
        /// 执行内容
        /// </summary>
        [Display(Name = "执行内容")]

        public string B008008 { get; set; }

        /// <summary>
        /// 执行标志
        /// </summary>
        [Display(Name = "执行标志")]

        public int B008002 { get; set; }


        /// <summary>
        /// 执行状态
        /// </summary>
        [Display(Name = "执行状态")]

        public int B008012 { get; set; }

        /// <summary>
        /// 执行时间
        /// </summary>
        [Display(Name = "执行时间")]

        public DateTime? B008010 { get; set; }

        /// <summary>
        /// 返回结果
        /// </summary>
        [Display(Name = "返回结果")]

        public string B008013 { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [Display(Name = "创建时间")]

        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]

        public string B008016 { get; set; }


    }
}
