using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Model;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// VideoSourceRouteInfoResponseModel
    /// </summary>
    public class VideoSourceRouteInfoResponseModel : BaseTableResponseModel
    {
        /// <summary>
        /// data
        /// </summary>
        public List<VideoSourceRouteInfoResponseData> data { get; set; }
    }

    /// <summary>
    /// VideoSourceRouteInfoResponseData
    /// </summary>
    public class VideoSourceRouteInfoResponseData : BaseResponseDataID
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        [Display(Name = "设备ID")]
        public int B002ID { get; set; }

        /// <summary>
        /// 设备品牌
        /// </summary>
        [Display(Name = "设备品牌")]
        public int B027001 { get; set; }

        /// <summary>
        /// 应用类型
        /// </summary>
        [Display(Name = "应用类型")]
        public int B027002 { get; set; }

        /// <summary>
        /// 设备IP
        /// </summary>
        [Display(Name = "设备IP")]
        public string B027003 { get; set; }

        /// <summary>
        /// 设备端口
        /// </summary>
        [Display(Name = "设备端口")]
        public int B027004 { get; set; }

        /// <summary>
        /// 账户号
        /// </summary>
        [Display(Name = "账户号")]
        public string B027005 { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        [Display(Name = "密码")]
        public string B027006 { get; set; }

        /// <summary>
        /// IP通道
        /// </summary>
        [Display(Name = "IP通道")]
        public string B027007 { get; set; }

        /// <summary>
        /// 分享端口
        /// </summary>
        [Display(Name = "分享端口")]
        public int B027008 { get; set; }

        /// <summary>
        /// 回调刷卡前
        /// </summary>
        [Display(Name = "回调刷卡前")]
        public int B027009 { get; set; }

        /// <summary>
        /// 回调刷卡后
        /// </summary>
        [Display(Name = "回调刷卡后")]
        public int B027010 { get; set; }

        /// <summary>
        /// 通道数
        /// </summary>
        [Display(Name = "通道数")]
        public int B027013 { get; set; }
    }
}
