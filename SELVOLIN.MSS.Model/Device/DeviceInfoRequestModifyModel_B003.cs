using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 设备信息修改B003模型
    /// </summary>
    public class DeviceInfoRequestModifyModel_B003: BaseRequestModel
    {
        /// <summary>
        /// 数据
        /// </summary>
        public DeviceInfoRequestModifyData_B003 data { get; set; }
    }

    /// <summary>
    /// 设备信息修改B003数据
    /// </summary>
    public class DeviceInfoRequestModifyData_B003
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        /// <summary>
        /// 刷卡方式
        /// </summary>
        [Display(Name = "刷卡方式")]
        public int B003001 { get; set; }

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
        /// 下载有效名单
        /// </summary>
        [Display(Name = "下载有效名单")]
        public int B003005 { get; set; }

        /// <summary>
        /// 同步时间/分
        /// </summary>
        [Display(Name = "同步时间/分")]
        public int B003006 { get; set; }

        /// <summary>
        /// 参数重传
        /// </summary>
        [Display(Name = "参数重传")]
        public int B003007 { get; set; }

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
        /// 实时设备标志
        /// </summary>
        [Display(Name = "实时设备标志")]
        public int B003013 { get; set; }

        /// <summary>
        /// 正常联网间隔
        /// /s
        /// </summary>
        [Display(Name = "正常联网间隔")]
        public int B003014 { get; set; }

        /// <summary>
        /// 失败重连间隔
        /// /s
        /// </summary>
        [Display(Name = "失败重连间隔")]
        public int B003015 { get; set; }

        /// <summary>
        /// 检查并传送数据间隔
        /// /s
        /// </summary>
        [Display(Name = "检查并传送数据间隔")]
        public int B003016 { get; set; }

        /// <summary>
        /// 是否实时传输
        /// 1.是 2.否
        /// </summary>
        [Display(Name = "是否实时传输")]
        public int B003019 { get; set; }

        /// <summary>
        /// 人脸采集设备
        /// 1.是 2.否
        /// </summary>
        [Display(Name = "人脸采集设备")]
        public int B003023 { get; set; }

        /// <summary>
        /// 人脸入模状态
        /// 1.未使用 2.已使用
        /// </summary>
        [Display(Name = "人脸入模状态")]
        public int B003024 { get; set; }

        /// <summary>
        /// 修改增长值
        /// </summary>
        [Display(Name = "修改增长值")]
        public int B003025 { get; set; }

        /// <summary>
        /// 设备传回的名单add值
        /// </summary>
        [Display(Name = "设备传回的名单add值")]
        public int B003026 { get; set; }

        /// <summary>
        /// 设备传回的门禁参数add值
        /// </summary>
        [Display(Name = "设备传回的门禁参数add值")]
        public int B003027 { get; set; }

        /// <summary>
        /// 设备传回的控制器参数add值
        /// </summary>
        [Display(Name = "设备传回的控制器参数add值")]
        public int B003028 { get; set; }

        /// <summary>
        /// 设备传回的门禁机组add值
        /// </summary>
        [Display(Name = "设备传回的门禁机组add值")]
        public int B003029 { get; set; }

        /// <summary>
        /// 设备传回的时间段add值
        /// </summary>
        [Display(Name = "设备传回的时间段add值")]
        public int B003030 { get; set; }

        /// <summary>
        /// 设备传回的假期add值
        /// </summary>
        [Display(Name = "设备传回的假期add值")]
        public int B003031 { get; set; }

        /// <summary>
        /// 设备传回的名单del值
        /// </summary>
        [Display(Name = "设备传回的名单del值")]
        public int B003032 { get; set; }

        /// <summary>
        /// 设备传回的门禁参数del值
        /// </summary>
        [Display(Name = "设备传回的门禁参数del值")]
        public int B003033 { get; set; }

        /// <summary>
        /// 设备传回的控制器参数del值
        /// </summary>
        [Display(Name = "设备传回的控制器参数del值")]
        public int B003034 { get; set; }

        /// <summary>
        /// 设备传回的门禁机组del值
        /// </summary>
        [Display(Name = "设备传回的门禁机组del值")]
        public int B003035 { get; set; }

        /// <summary>
        /// 设备传回的时间段del值
        /// </summary>
        [Display(Name = "设备传回的时间段del值")]
        public int B003036 { get; set; }

        /// <summary>
        /// 设备传回的假期del值
        /// </summary>
        [Display(Name = "设备传回的假期del值")]
        public int B003037 { get; set; }

        /// <summary>
        /// 名单授权增加add值
        /// </summary>
        [Display(Name = "名单授权增加add值")]
        public int B003038 { get; set; }

        /// <summary>
        /// 名单授权删除del值
        /// </summary>
        [Display(Name = "名单授权删除del值")]
        public int B003039 { get; set; }
        /// <summary>
        /// 进出标志
        /// </summary>
        [Display(Name = "进出标志")]
        public int B003040 { get; set; }
    }
}
