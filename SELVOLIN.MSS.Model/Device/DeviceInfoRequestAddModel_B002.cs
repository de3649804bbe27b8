using System;
using SELVOLIN.MSS.Common;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备信息B002添加模型
    /// </summary>
    public class DeviceInfoRequestAddModel_B002:BaseRequestModel
    {
        /// <summary>
        /// 设备新增数据B002
        /// </summary>
        public DeviceInfoRequestAddData_B002 data { get; set; }
    }

    /// <summary>
    /// 设备新增数据B002
    /// </summary>
    public class DeviceInfoRequestAddData_B002
    {
        /// <summary>
        /// 设备系列
        /// </summary>
        [Display(Name = "设备系列")]
        [IsRequired(true)]
        public int B002022 { get; set; }

        /// <summary>
        /// 设备型号
        /// </summary>
        [Display(Name = "设备型号")]
        [IsRequired(true)]
        public int B002023 { get; set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        [Display(Name = "设备编号")]
        public string B002001 { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        [Display(Name = "设备名称")]
        [IsRequired(true)]
        public string B002002 { get; set; }

        /// <summary>
        /// 设备描述
        /// </summary>
        [Display(Name = "设备描述")]
        public string B002003 { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]
        public string B002004 { get; set; }

        /// <summary>
        /// 授权码
        /// </summary>
        [Display(Name = "授权码")]
        public string B002005 { get; set; }

        /// <summary>
        /// 功能类型
        /// </summary>
        [Display(Name = "功能类型")]
        public int B002006 { get; set; }

        /// <summary>
        /// 联网模式
        /// </summary>
        [Display(Name = "联网模式")]
        public int B002007 { get; set; }

        /// <summary>
        /// 设备IP
        /// </summary>
        [Display(Name = "设备IP")]
        [IsRequired(true)]
        public string B002008 { get; set; }

        /// <summary>
        /// 服务器IP
        /// </summary>
        [Display(Name = "服务器IP")]
        public string B002009 { get; set; }

        /// <summary>
        /// 子网掩码
        /// </summary>
        [Display(Name = "子网掩码")]
        public string B002010 { get; set; }

        /// <summary>
        /// 网关地址
        /// </summary>
        [Display(Name = "网关地址")]
        public string B002011 { get; set; }

        /// <summary>
        /// WEB端口
        /// </summary>
        [Display(Name = "WEB端口")]
        public int B002012 { get; set; }

        /// <summary>
        /// MAC地址
        /// </summary>
        [Display(Name = "MAC地址")]
        public string B002013 { get; set; }

        /// <summary>
        /// 通讯密码
        /// </summary>
        [Display(Name = "通讯密码")]
        public string B002014 { get; set; }

        /// <summary>
        /// SOCKET端口
        /// </summary>
        [Display(Name = "SOCKET端口")]
        public int B002015 { get; set; }

        /// <summary>
        /// 所属区域
        /// </summary>
        [Display(Name = "所属区域")]
        public string B002016 { get; set; }

        /// <summary>
        /// 交换机位置
        /// </summary>
        [Display(Name = "交换机位置")]
        public string B002017 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string B002018 { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        [Display(Name = "启用状态")]
        public int B002019 { get; set; }

        /// <summary>
        /// 最后连接时间
        /// </summary>
        [Display(Name = "最后连接时间")]
        public DateTime? B002020 { get; set; }

        /// <summary>
        /// 网络状态
        /// </summary>
        [Display(Name = "网络状态")]
        public int B002021 { get; set; }

        /// <summary>
        /// 时段编号
        /// </summary>
        [Display(Name = "时段编号")]
        public int B002024 { get; set; }

        /// <summary>
        /// 权限认证
        /// </summary>
        [Display(Name = "权限认证")]
        public int B002025 { get; set; }
        /// <summary>
        /// 是否用于考勤
        /// </summary>
        [Display(Name = "是否用于考勤")]
        public int  IsForAttendance{ get; set; }
    }
}
