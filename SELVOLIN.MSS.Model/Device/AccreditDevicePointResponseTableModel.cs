namespace SELVOLIN.MSS.Model.Device
{
    using global::System.Collections.Generic;
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权部门表格返回主题
    /// </summary>
    public class AccreditDevicePointResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public List<AccreditDevicePointResponseTableData> data { get; set; }
    }

    /// <summary>
    /// 设备点授权部门表格返回-数据
    /// </summary>
    public class AccreditDevicePointResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// 设备点编号
        /// </summary>
        [Display(Name = "设备点编号")]
        
        public string B016001 { get; set; }

        /// <summary>
        /// 设备点名称
        /// </summary>
        [Display(Name = "设备点名称")]
        
        public string B016002 { get; set; }

        /// <summary>
        /// 设备点类型
        /// </summary>
        [Display(Name = "设备点类型")]
        
        public int B016003 { get; set; }

        /// <summary>
        /// 设备点类别
        /// </summary>
        [Display(Name = "设备点类别")]
        
        public int B016004 { get; set; }

        /// <summary>
        /// 区域信息ID
        /// </summary>
        [Display(Name = "区域信息ID")]
        
        public int B016005 { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        [Display(Name = "状态")]
        
        public int B016006 { get; set; }

        /// <summary>
        /// 授权人数
        /// </summary>
        [Display(Name = "授权人数")]
        
        public int B016007 { get; set; }

        /// <summary>
        /// 设备数
        /// </summary>
        [Display(Name = "绑定设备数")]
        
        public int DeviceCount { get; set; }

        /// <summary>
        /// 已下载人数
        /// </summary>
        [Display(Name = "已下载人数")]
        
        public int B016008 { get; set; }

        /// <summary>
        /// 未下载人数
        /// </summary>
        [Display(Name = "未下载人数")]
        
        public int B016009 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        
        public string B016010 { get; set; }

        /// <summary>
        /// 行政区域
        /// </summary>
        [Display(Name = "行政区域")]
        
        public string B016011 { get; set; }

        /// <summary>
        /// 厂区公司
        /// </summary>
        [Display(Name = "厂区/公司")]
        
        public string B016012 { get; set; }

        /// <summary>
        /// 建筑
        /// </summary>
        [Display(Name = "建筑")]
        
        public string B016013 { get; set; }

        /// <summary>
        /// 楼层
        /// </summary>
        [Display(Name = "楼层")]
        
        public string B016014 { get; set; }

        /// <summary>
        /// 管控方式
        /// </summary>
        [Display(Name = "管控方式")]
        
        public int B016015 { get; set; }

        /// <summary>
        /// 权限认证
        /// </summary>
        [Display(Name = "权限认证")]
        
        public int B002025 { get; set; }

        /// <summary>
        /// 全员标记
        /// </summary>
        [Display(Name = "全员标记")]
        
        public int B016016 { get; set; }
    }
}
