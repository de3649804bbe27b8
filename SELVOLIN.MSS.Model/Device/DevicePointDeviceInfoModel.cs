using SELVOLIN.MSS.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备点设备关联显示数据
    /// </summary>
    public class DevicePointDeviceInfoResponseTableData: BaseResponseDataID
    {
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
        /// 设备系列
        /// </summary>
        [Display(Name = "设备系列")]
        public int B002022 { get; set; }
        /// <summary>
        /// 设备型号
        /// </summary>
        [Display(Name = "设备型号")]
        public int B002023 { get; set; }
        /// <summary>
        /// 刷卡方式
        /// </summary>
        [Display(Name = "刷卡方式")]
        public int B003001 { get; set; }
        /// <summary>
        /// 脱机记录方式
        /// </summary>
        [Display(Name = "脱机记录方式")]
        public int B003008 { get; set; }
        /// <summary>
        /// 数据发送方式
        /// </summary>
        [Display(Name = "数据发送方式")]
        public int B003009 { get; set; }
        /// <summary>
        /// 开门检查
        /// </summary>
        [Display(Name = "开门检查")]
        public int B003010 { get; set; }
        /// <summary>
        /// 验证方式
        /// </summary>
        [Display(Name = "验证方式")]
        public int B003011 { get; set; }
        /// <summary>
        /// 读卡方式
        /// </summary>
        [Display(Name = "读卡方式")]
        public int B003012 { get; set; }
        /// <summary>
        /// 实时设备标志
        /// </summary>
        [Display(Name = "实时设备标志")]
        public int B003013 { get; set; }
        /// <summary>
        /// 进出标志
        /// </summary>
        [Display(Name = "进出标志")]
        public int B003040 { get; set; }
    }
    /// <summary>
    /// 设备点设备 删除或者是激活
    /// </summary>
    public class DevicePointDeviceInfoRequestRelatedModel : BaseRequestModel
    {
        /// <summary>
        /// 请求的实体
        /// </summary>
        public new DevicePointDeviceInfoRequestRelatedData data { get; set; }
    }
    /// <summary>
    /// 设备点设备 删除或者是激活
    /// </summary>
    public class DevicePointDeviceInfoRequestRelatedData : BaseRequestDataDeleteByIds
    {
        /// <summary>
        /// 设备点ID
        /// </summary>
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }
    }

    /// <summary>
    /// 绑定设备点设备
    /// </summary>
    public class DevicePointDeviceInfoBindRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// 请求的实体
        /// </summary>
        public new DevicePointDeviceInfoBindRequestTableData data { get; set; }
    }
    /// <summary>
    /// 绑定设备点设备
    /// </summary>
    public class DevicePointDeviceInfoBindRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// 设备点ID
        /// </summary>
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }
    }
    /// <summary>
    /// 绑定设备点设备
    /// </summary>
    public class DevicePointDeviceInfoBindResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// 返回的实体
        /// </summary>
        public new List<DevicePointDeviceInfoBindResponseTableData> data { get; set; }
    }
    /// <summary>
    /// 绑定设备点设备
    /// </summary>
    public class DevicePointDeviceInfoBindResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// B002ID
        /// </summary>
        [Display(Name = "B002ID")]
        public int B002ID { get; set; }
        /// <summary>
        /// 时段编号
        /// </summary>
        [Display(Name = "时段编号")]
        public string B001001 { get; set; }
        /// <summary>
        /// 时段名称
        /// </summary>
        [Display(Name = "时段名称")]
        public string B001002 { get; set; }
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
        /// 待处理任务
        /// </summary>
        [Display(Name = "待处理任务")]
        public int PendingTask { get; set; }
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
        /// 刷卡方式
        /// </summary>
        [Display(Name = "刷卡方式")]
        public int B003001 { get; set; }
        /// <summary>
        /// 脱机记录方式
        /// </summary>
        [Display(Name = "脱机记录方式")]
        public int B003008 { get; set; }
        /// <summary>
        /// 数据发送方式
        /// </summary>
        [Display(Name = "数据发送方式")]
        public int B003009 { get; set; }
        /// <summary>
        /// 开门检查
        /// </summary>
        [Display(Name = "开门检查")]
        public int B003010 { get; set; }
        /// <summary>
        /// 验证方式
        /// </summary>
        [Display(Name = "验证方式")]
        public int B003011 { get; set; }
        /// <summary>
        /// 读卡方式
        /// </summary>
        [Display(Name = "读卡方式")]
        public int B003012 { get; set; }
        /// <summary>
        /// 实时设备标志
        /// </summary>
        [Display(Name = "实时设备标志")]
        public int B003013 { get; set; }
        /// <summary>
        /// 进出标志
        /// </summary>
        [Display(Name = "进出标志")]
        public int B003040 { get; set; }
    }

    /// <summary>
    /// 获取设备点授权的人员信息
    /// </summary>
    public class DevicePointAuthPersonRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// 请求的实体
        /// </summary>
        public new DevicePointAuthPersonRequestTableData data { get; set; }
    }
    /// <summary>
    /// 获取设备点授权的人员信息
    /// </summary>
    public class DevicePointAuthPersonRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }
    }

    /// <summary>
    /// Request wrapper for removing one device from a device point's bindings. The data property
    /// hides the base member with new rather than overriding it. Code that holds this object as a
    /// BaseRequestModel reads the base data, not this typed one. Binding or serialization must
    /// therefore target this class directly for the B016ID and B002ID pair to be read.
    /// </summary>
    public class DevicePointDeviceInfoBindRequestDeleteModel : BaseRequestModel
    {
        /// <summary>
        /// 请求的实体
        /// </summary>
        public new DevicePointDeviceInfoBindRequestDeleteData data { get; set; }
    }
    /// <summary>
    /// Payload for removing a binding, naming the device point by B016ID and the device by B002ID.
    /// Both ids together pick out the one link to remove. It derives from BaseTableRequestModel,
    /// like the bind and lookup requests, rather than from BaseRequestDataDeleteByIds, which the
    /// related request uses. So it carries whatever that base adds, not a list of ids. Neither id
    /// is marked IsRequired, and both are plain ints. An id the caller leaves out arrives as 0, not
    /// null, so a missing id cannot be told apart from an explicit 0 here.
    /// </summary>
    public class DevicePointDeviceInfoBindRequestDeleteData : BaseTableRequestModel
    {
        /// <summary>
        /// 设备点ID
        /// </summary>
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }
        /// <summary>
        /// 设备ID
        /// </summary>
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }
    }

    /// <summary>
    /// 绑定设备点部门-设备点部门-人员-设备授权表获取设备点授权的人员
    /// </summary>
    public class DevicePointAuthModel
    {
        /// <summary>
        /// 设备点ID
        /// </summary>
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }
        /// <summary>
        /// 部门ID
        /// </summary>
        [Display(Name = "部门ID")]
        public int C001ID { get; set; }
        /// <summary>
        /// 人员ID
        /// </summary>
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }
        /// <summary>
        /// 设备ID
        /// </summary>
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }
        /// <summary>
        /// 序列号
        /// </summary>
        [Display(Name = "序列号")]
        public string B002004 { get; set; }
        /// <summary>
        /// 时段编号
        /// </summary>
        [Display(Name = "时段编号")]
        public int B001001 { get; set; }
    }

    /// <summary>
    /// 修改设备时段
    /// </summary>
    public class DevicePointDeviceInfoTimesRequestModifyModel : BaseRequestModel
    {
        /// <summary>
        /// 请求的实体
        /// </summary>
        public new DevicePointDeviceInfoTimesRequestModifyData data { get; set; }
    }
    /// <summary>
    /// 修改设备时段
    /// </summary>
    public class DevicePointDeviceInfoTimesRequestModifyData : BaseRequestDataById
    {
        /// <summary>
        /// 时段编号
        /// </summary>
        [Display(Name = "时段编号")]
        [IsRequired(true)]
        public int B002024 { get; set; }
    }
}
