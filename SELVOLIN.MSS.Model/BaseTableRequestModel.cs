/*
 * Holds paging and sorting input for table queries. Paging defaults to the first page of ten rows.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model
{
    /// <summary>
    /// @description：共用机制-基类-表格数据请求模型
    /// </summary>
    public class BaseTableRequestModel
    {
        public int pageIndex { get; set; } = 1;

        public int pageSize { get; set; } = 10;

        public string sortField { get; set; }

        /// <summary>
        /// The note lists ASC and DESC, but the property accepts any string or null.
        /// </summary>
        public string sortType { get; set; }  //ASC,DESC

    }
}
