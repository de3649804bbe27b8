namespace SELVOLIN.MSS.Model.Personnel
{
    using global::System;
    using global::System.ComponentModel.DataAnnotations;

    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 人员信息编辑接口
    /// </summary>
    public class PersonnelInfoRequestModifyData : BaseRequestDataById
    {
        /// <summary>
        /// 入职日期
        /// </summary>
        [Display(Name = "入职日期")]
        [IsRequired(true)]
        public DateTime? C003004 { get; set; }

        /// <summary>
        /// 部门ID
        /// </summary>
        [Display(Name = "部门ID")]
        [IsRequired(true)]
        public int C001ID { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [Display(Name = "姓名")]
        [IsRequired(true)]
        public string C002002 { get; set; } = "";

        /// <summary>
        /// 性别
        /// </summary>
        [Display(Name = "性别")]
        
        public string C002003 { get; set; } = "";

        /// <summary>
        /// 员工类别
        /// </summary>
        [Display(Name = "员工类别")]
        [IsRequired(true)]
        public string C003006 { get; set; } = "";

        /// <summary>
        /// 工作证照片
        /// </summary>
        [Display(Name = "工作证件照")]
        
        public string C002027 { get; set; } = "";

        /// <summary>
        /// 证件照图片
        /// </summary>
        [Display(Name = "证件照")]
        
        public string C002028 { get; set; } = "";
    }
}
