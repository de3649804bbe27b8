using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Model;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Personnel
{
    /// <summary>
    /// DepartDataInfoRequestModel
    /// </summary>
    public class DepartDataInfoRequestModel : BaseRequestModel
    {
        /// <summary>
        /// data
        /// </summary>
        public DepartDataInfoRequestData data { get; set; }
    }

    /// <summary>
    /// DepartDataInfoRequestData
    /// </summary>
    public class DepartDataInfoRequestData
    {
        /// <summary>
        /// 部门编号
        /// </summary>
        [Display(Name = "部门编号")]
        public string C001001 { get; set; }
    }

    /// <summary>
    /// DepartInfoPlaceNumberResponseModel
    /// </summary>
    public class DepartInfoPlaceNumberResponseModel : BaseTableResponseModel
    {
        /// <summary>
        /// data
        /// </summary>
        public List<DepartInfoPlaceNumberResponseData> data { get; set; }
    }


    /// <summary>
    /// 部门人数按籍贯统计
    /// </summary>
    public class DepartInfoPlaceNumberResponseData
    {
        /// <summary>
        /// 籍贯
        /// </summary>
        [Display(Name = "籍贯")]
        public string A008003 { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [Display(Name = "人数")]
        public int Count { get; set; }
    }

    /// <summary>
    /// DepartInfoEducationNumberResponseModel
    /// </summary>
    public class DepartInfoEducationNumberResponseModel : BaseTableResponseModel
    {
        /// <summary>
        /// data
        /// </summary>
        public List<DepartInfoEducationNumberResponseData> data { get; set; }
    }


    /// <summary>
    /// 部门人数按学历统计DepartInfoEducationNumberResponseData
    /// </summary>
    public class DepartInfoEducationNumberResponseData
    {
        /// <summary>
        /// 学历
        /// </summary>
        [Display(Name = "学历")]
        public string Education { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [Display(Name = "人数")]
        public int Count { get; set; }
    }

    /// <summary>
    /// DepartInfoSexNumberResponseModel 
    /// </summary>
    public class DepartInfoSexNumberResponseModel : BaseTableResponseModel
    {
        /// <summary>
        /// data
        /// </summary>
        public List<DepartInfoSexNumberResponseData> data { get; set; }
    }


    /// <summary>
    /// 部门人数按性别统计
    /// </summary>
    public class DepartInfoSexNumberResponseData
    {
        /// <summary>
        /// 男
        /// </summary>
        [Display(Name = "男")]
        public int Male { get; set; }

        /// <summary>
        /// 女
        /// </summary>
        [Display(Name = "女")]
        public int Female { get; set; }

        /// <summary>
        /// 其他
        /// </summary>
        [Display(Name = "其他")]
        public int Other { get; set; }
    }

    /// <summary>
    /// 部门人数按年龄统计
    /// </summary>
    public class DepartInfoAgeNumberResponseModel : BaseTableResponseModel
    {
        /// <summary>
        /// data
        /// </summary>
        public List<DepartInfoAgeNumberResponseData> data { get; set; }
    }


    /// <summary>
    /// 部门人数按年龄统计DepartInfoAgeNumberResponseData
    /// </summary>
    public class DepartInfoAgeNumberResponseData
    {
        /// <summary>
        /// 年龄段
        /// </summary>
        [Display(Name = "年龄段")]
        public string AgePeriod { get; set; }

        /// <summary>
        /// 男
        /// </summary>
        [Display(Name = "男")]
        public int Male { get; set; }

        /// <summary>
        /// 女
        /// </summary>
        [Display(Name = "女")]
        public int Female { get; set; }
    }
}
