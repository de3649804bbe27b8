/*
 * Holds one device's full record in a single flat object. B002 fields give its identity, its
 * network settings (IPs, mask, gateway, ports, MAC), its area and its enable and network state.
 * B003 fields give its card reading, screen text, sync, offline and transfer behaviour, plus a set
 * of counters the device reports back. Every field is a plain settable property and the class has
 * no logic, so keeping paired fields consistent is up to whoever fills it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    public class DevicecdataModel : BaseResponseDataID
    {
        [Display(Name = "设备编号")]
        public string B002001 { get; set; }
        [Display(Name = "设备名称")]
        public string B002002 { get; set; }
        [Display(Name = "设备描述")]
        public string B002003 { get; set; }
        [Display(Name = "序列号")]
        public string B002004 { get; set; }
        [Display(Name = "授权码")]
        public string B002005 { get; set; }
        [Display(Name = "功能类型")]
        public int B002006 { get; set; }
        [Display(Name = "联网模式")]
        public int B002007 { get; set; }
        [Display(Name = "设备IP")]
        public string B002008 { get; set; }
        [Display(Name = "服务器IP")]
        public string B002009 { get; set; }
        [Display(Name = "子网掩码")]
        public string B002010 { get; set; }
        [Display(Name = "网关地址")]
        public string B002011 { get; set; }
        [Display(Name = "WEB端口")]
        public int B002012 { get; set; }
        [Display(Name = "MAC地址")]
        public string B002013 { get; set; }
        [Display(Name = "通讯密码")]
        public string B002014 { get; set; }
        [Display(Name = "SOCKET端口")]
        public int B002015 { get; set; }
        [Display(Name = "所属区域")]
        public string B002016 { get; set; }
        [Display(Name = "交换机位置")]
        public string B002017 { get; set; }
        [Display(Name = "备注")]
        public string B002018 { get; set; }
        [Display(Name = "启用状态")]
        public int B002019 { get; set; }
        /// <summary>
        /// Nullable, so a device that has never connected can report no last-connection time.
        /// </summary>
        [Display(Name = "最后连接时间")]
        public DateTime? B002020 { get; set; }
        [Display(Name = "网络状态")]
        public int B002021 { get; set; }
        [Display(Name = "设备系列")]
        public int B002022 { get; set; }
        [Display(Name = "设备型号")]
        public int B002023 { get; set; }
        [Display(Name = "刷卡方式")]
        public int B003001 { get; set; }
        [Display(Name = "屏幕标题")]
        public string B003002 { get; set; }
        [Display(Name = "屏幕提示1")]
        public string B003003 { get; set; }
        [Display(Name = "屏幕提示2")]
        public string B003004 { get; set; }
        [Display(Name = "下载有效名单")]
        public int B003005 { get; set; }
        /// <summary>
        /// Stored as an int count of minutes, as its label says.
        /// </summary>
        [Display(Name = "同步时间/分")]
        public int B003006 { get; set; }
        [Display(Name = "参数重传")]
        public int B003007 { get; set; }
        [Display(Name = "脱机记录方式")]
        public int B003008 { get; set; }
        [Display(Name = "数据发送方式")]
        public int B003009 { get; set; }
        [Display(Name = "开门检查")]
        public int B003010 { get; set; }
        [Display(Name = "验证方式")]
        public int B003011 { get; set; }
        [Display(Name = "读卡方式")]
        public int B003012 { get; set; }
        [Display(Name = "实时设备标志")]
        public int B003013 { get; set; }
        /// <summary>
        /// The three intervals are ints with no unit given here, and each holds 0 when unset.
        /// </summary>
        [Display(Name = "正常联网间隔")]
        public int B003014 { get; set; }
        [Display(Name = "失败重连间隔")]
        public int B003015 { get; set; }
        [Display(Name = "检查并传送数据间隔")]
        public int B003016 { get; set; }
        /// <summary>
        /// The scheduled transfer time is kept as a string, not a DateTime, so its format is
        /// whatever the sender writes.
        /// </summary>
        [Display(Name = "定时传输数据时间")]
        public string B003017 { get; set; }
        [Display(Name = "新数据标志")]
        public string B003018 { get; set; }
        [Display(Name = "是否实时传输")]
        public int B003019 { get; set; }
        /// <summary>
        /// The three data timestamps are also strings, so comparing them requires knowing their
        /// text format, because nothing here parses them.
        /// </summary>
        [Display(Name = "刷卡数据时间戳")]
        public string B003020 { get; set; }
        [Display(Name = "日志记录时间戳")]
        public string B003021 { get; set; }
        [Display(Name = "照片数据时间戳")]
        public string B003022 { get; set; }
        [Display(Name = "人脸采集设备")]
        public int B003023 { get; set; }
        [Display(Name = "人脸入模状态")]
        public int B003024 { get; set; }
        [Display(Name = "修改增长值")]
        public int B003025 { get; set; }
        /// <summary>
        /// B003026 to B003031 are the add counts the device sends back for six categories: list,
        /// door parameters, controller parameters, door groups, time periods and holidays. B003032
        /// to B003037 repeat the same six categories in the same order for deletions. Each add
        /// field therefore pairs with the field six numbers later, for example B003026 with
        /// B003032.
        /// </summary>
        [Display(Name = "设备传回的名单add值")]
        public int B003026 { get; set; }
        [Display(Name = "设备传回的门禁参数add值")]
        public int B003027 { get; set; }
        [Display(Name = "设备传回的控制器参数add值")]
        public int B003028 { get; set; }
        [Display(Name = "设备传回的门禁机组add值")]
        public int B003029 { get; set; }
        [Display(Name = "设备传回的时间段add值")]
        public int B003030 { get; set; }
        [Display(Name = "设备传回的假期add值")]
        public int B003031 { get; set; }
        [Display(Name = "设备传回的名单del值")]
        public int B003032 { get; set; }
        [Display(Name = "设备传回的门禁参数del值")]
        public int B003033 { get; set; }
        [Display(Name = "设备传回的控制器参数del值")]
        public int B003034 { get; set; }
        [Display(Name = "设备传回的门禁机组del值")]
        public int B003035 { get; set; }
        [Display(Name = "设备传回的时间段del值")]
        public int B003036 { get; set; }
        [Display(Name = "设备传回的假期del值")]
        public int B003037 { get; set; }
        /// <summary>
        /// These two authorization counters stand apart from the device-reported pairs above and
        /// hold list authorization adds and deletions.
        /// </summary>
        [Display(Name = "名单授权增加add值")]
        public int B003038 { get; set; }
        [Display(Name = "名单授权删除del值")]
        public int B003039 { get; set; }
        /// <summary>
        /// The entry/exit flag is an int, and this class defines no values for it.
        /// </summary>
        [Display(Name = "进出标志")]
        public int B003040 { get; set; }
    }
}
