/*
 * Holds the envelope for paged table replies: status and message, preset to the same values as
 * BaseResponseModel, plus page counters. It does not derive from BaseResponseModel.
 */
using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model
{
    /// <summary>
    /// @description：共用机制-基类-表格数据返回模型
    /// </summary>
    public class BaseTableResponseModel
    {
        public BaseTableResponseModel() {
             status= 0;
             message = "00000003";
        }

        public int status { get; set; }

        public string message { get; set; }

        public int pageIndex { get; set; }

        public int totalPage { get; set; }

        public int totalRecords { get; set; }     
    }


}
