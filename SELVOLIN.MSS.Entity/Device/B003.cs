using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// B003-设备进出参数
    /// </summary>
    public class B003 : EntityBase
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
        /// 屏幕标题
        /// </summary>
        [Display(Name = "屏幕标题")]
        public string B003002 { get; set; }

        /// <summary>
        /// 屏幕提示1
        /// </summary>
        [Display(Name = "屏幕提示1")]
        public string B003003 { get; set; }

        /// <summary>
        /// 屏幕提示2
        /// </summary>
        [Display(Name = "屏幕提示2")]
        public string B003004 { get; set; }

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
        /// 正常联网间隔
        /// </summary>
        [Display(Name = "正常联网间隔")]
        public int B003014 { get; set; }

        /// <summary>
        /// 失败重连间隔
        /// </summary>
        [Display(Name = "失败重连间隔")]
        public int B003015 { get; set; }

        /// <summary>
        /// 检查并传送数据间隔
        /// </summary>
        [Display(Name = "检查并传送数据间隔")]
        public int B003016 { get; set; }

        /// <summary>
        /// 定时传输数据时间
        /// </summary>
        [Display(Name = "定时传输数据时间")]
        public string B003017 { get; set; }

        /// <summary>
        /// 新数据标志
        /// </summary>
        [Display(Name = "新数据标志")]
        public string B003018 { get; set; }

        /// <summary>
        /// 是否实时传输
        /// </summary>
        [Display(Name = "是否实时传输")]
        public int B003019 { get; set; }

        /// <summary>
        /// 刷卡数据时间戳
        /// </summary>
        [Display(Name = "刷卡数据时间戳")]
        public string B003020 { get; set; }

        /// <summary>
        /// 日志记录时间戳
        /// </summary>
        [Display(Name = "日志记录时间戳")]
        public string B003021 { get; set; }

        /// <summary>
        /// 照片数据时间戳
        /// </summary>
        [Display(Name = "照片数据时间戳")]
        public string B003022 { get; set; }

        /// <summary>
        /// 人脸采集设备
        /// </summary>
        [Display(Name = "人脸采集设备")]
        public int B003023 { get; set; }

        /// <summary>
        /// 人脸入模状态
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

        /// <summary>
        /// Parameterless constructor. All flags, intervals and counters start at 0. The fields
        /// B003026 to B003037 hold the add and del values the device reports for each data kind:
        /// roster, door parameters, controller parameters, door groups, time slots and holidays.
        /// B003038 and B003039 hold the add and del values for roster authorisation. These are
        /// plain ints with no ordering or overflow handling here, so any comparison against
        /// server-side values is done by the caller. The three timestamps B003020 to B003022 and
        /// the scheduled transfer time B003017 are strings whose format is set elsewhere. The sync
        /// time B003006 is in minutes, as its label says. No unit is shown for the connection
        /// intervals B003014 to B003016.
        /// </summary>
        public B003()
        { }

    }
}
