namespace SELVOLIN.MSS.Model.Device
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 设备点授权人员表格返回主题
    /// </summary>
    public class AccreditDevicePointPersonResponseTableModel : BaseTableResponseModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public List<AccreditDevicePointPersonResponseTableData> data { get; set; }
    }

    /// <summary>
    /// 设备点授权部门表格返回-数据
    /// </summary>
    public class AccreditDevicePointPersonResponseTableData : BaseResponseDataID
    {
        /// <summary>
        /// 人员编号
        /// </summary>
        [Display(Name = "人员编号")]
        
        public string C002001 { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [Display(Name = "姓名")]
        
        public string C002002 { get; set; }

        /// <summary>
        /// 部门ID
        /// </summary>
        [Display(Name = "部门编号")]
        
        public string C001001 { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "部门名称")]
        
        public string C001002 { get; set; }

        /// <summary>
        /// 职位
        /// </summary>
        [Display(Name = "职位")]
        
        public string C003012 { get; set; }

        /// <summary>
        /// 入职日期
        /// </summary>
        [Display(Name = "入职日期")]
        
        public DateTime? C003004 { get; set; }

        /// <summary>
        /// 离职日期
        /// </summary>
        [Display(Name = "离职日期")]
        
        public DateTime? C003005 { get; set; }
    }
}
