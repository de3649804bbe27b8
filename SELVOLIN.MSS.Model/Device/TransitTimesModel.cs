using SELVOLIN.MSS.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Device
{
    /// <summary>
    /// 时段配置相关实体
    /// </summary>
    public class TransitTimesRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// 请求的实体
        /// </summary>
        public new TransitTimesRequestTableData data { get; set; }
    }

    /// <summary>
    /// 时段配置相关实体
    /// </summary>
    public class TransitTimesRequestTableData : BaseTableRequestModel
    {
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
    }

    /// <summary>
    /// 时段配置相关实体
    /// </summary>
    public class TransitTimesResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// 返回的实体
        /// </summary>
        public new List<TransitTimesResponseTableData> data { get; set; }
    }

    /// <summary>
    /// 时段配置相关实体
    /// </summary>
    public class TransitTimesResponseTableData : BaseResponseDataID
    {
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
        /// 开始时间
        /// </summary>
        [Display(Name = "开始时间")]
        public DateTime B001003 { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        public DateTime B001004 { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        [Display(Name = "设备类型")]
        public int B001005 { get; set; }
        /// <summary>
        /// 设备型号
        /// </summary>
        [Display(Name = "设备型号")]
        public int B001006 { get; set; }
        /// <summary>
        /// 设备时段
        /// </summary>
        [Display(Name = "设备时段")]
        public string B001007 { get; set; }
        /// <summary>
        /// 下载Add值
        /// </summary>
        [Display(Name = "下载Add值")]
        public int B001008 { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string B001009 { get; set; }
    }

    /// <summary>
    /// 通过ID获取时段配置相关实体
    /// </summary>
    public class TransitTimesResponseByIdModel : BaseResponseModel
    {
        /// <summary>
        /// 返回的实体
        /// </summary>
        public new TransitTimesResponseByIdData data { get; set; }
    }

    /// <summary>
    /// 时段配置相关实体
    /// </summary>
    public class TransitTimesResponseByIdData
    {
        /// <summary>
        /// 时段编号
        /// </summary>
        [Display(Name = "时段编号")]
        public string B001001 { get; set; }
        /// <summary>
        /// 时段名称
        /// </summary>
        [Display(Name = "时段名称")]
        [IsRequired(true)]
        public string B001002 { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        [Display(Name = "开始时间")]
        public DateTime B001003 { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        public DateTime B001004 { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        [Display(Name = "设备类型")]
        public int B001005 { get; set; }
        /// <summary>
        /// 设备型号
        /// </summary>
        [Display(Name = "设备型号")]
        public int B001006 { get; set; }
        /// <summary>
        /// 设备时段
        /// </summary>
        [Display(Name = "设备时段")]
        public string B001007 { get; set; }
        /// <summary>
        /// 下载Add值
        /// </summary>
        [Display(Name = "下载Add值")]
        public int B001008 { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string B001009 { get; set; }
    }

    /// <summary>
    /// 导出时段配置相关实体
    /// </summary>
    public class TransitTimesDataRequestExportModel : BaseRequestModel
    {
        /// <summary>
        /// 请求的实体
        /// </summary>
        public new TransitTimesDataRequestExportData data { get; set; }
    }

    /// <summary>
    /// 导出时段配置相关实体
    /// </summary>
    public class TransitTimesDataRequestExportData : BaseRequestDataExportFields
    {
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
    }


    /// <summary>
    /// 添加时段配置相关模型
    /// </summary>
    public class TransitTimesDataRequestAddModel : BaseRequestModel
    {
        /// <summary>
        /// 请求的实体
        /// </summary>
        public new TransitTimesDataRequestAddData data { get; set; }
    }

    /// <summary>
    /// 添加时段配置相关实体
    /// </summary>
    public class TransitTimesDataRequestAddData
    {
        /// <summary>
        /// 时段编号
        /// </summary>
        [Display(Name = "时段编号")]
        public string B001001 { get; set; }
        /// <summary>
        /// 时段名称
        /// </summary>
        [Display(Name = "时段名称")]
        [IsRequired(true)]
        public string B001002 { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        [Display(Name = "开始时间")]
        public DateTime B001003 { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        public DateTime B001004 { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        [Display(Name = "设备类型")]
        public int B001005 { get; set; }
        /// <summary>
        /// 设备型号
        /// </summary>
        [Display(Name = "设备型号")]
        public int B001006 { get; set; }
        /// <summary>
        /// 设备时段
        /// </summary>
        [Display(Name = "设备时段")]
        public string B001007 { get; set; }
        /// <summary>
        /// 下载Add值
        /// </summary>
        [Display(Name = "下载Add值")]
        public int B001008 { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string B001009 { get; set; }
    }


    /// <summary>
    /// 修改时段配置相关模型
    /// </summary>
    public class TransitTimesDataRequestModifyModel : BaseRequestModel
    {
        /// <summary>
        /// 请求的实体
        /// </summary>
        public new TransitTimesDataRequestModifyData data { get; set; }
    }

    /// <summary>
    /// 修改时段配置相关实体
    /// </summary>
    public class TransitTimesDataRequestModifyData : BaseRequestDataById
    {
        /// <summary>
        /// 时段编号
        /// </summary>
        [Display(Name = "时段编号")]
        public string B001001 { get; set; }
        /// <summary>
        /// 时段名称
        /// </summary>
        [Display(Name = "时段名称")]
        [IsRequired(true)]
        public string B001002 { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        [Display(Name = "设备类型")]
        public int B001005 { get; set; }
        /// <summary>
        /// 设备型号
        /// </summary>
        [Display(Name = "设备型号")]
        public int B001006 { get; set; }
        /// <summary>
        /// 设备时段
        /// </summary>
        [Display(Name = "设备时段")]
        public string B001007 { get; set; }
        /// <summary>
        /// 下载Add值
        /// </summary>
        [Display(Name = "下载Add值")]
        public int B001008 { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string B001009 { get; set; }
    }
}
