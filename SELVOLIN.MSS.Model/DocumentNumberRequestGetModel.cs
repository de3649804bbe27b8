/*
 * Groups the document-number request and reply. DocumentNumberRequestGetModel carries a type
 * string in data, and DocumentNumberResponseGetData holds a single A022003 string.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model
{
    /// <summary>
    /// @description：获取单据编号-请求模型
    /// </summary>
    public class DocumentNumberRequestGetModel : BaseResponseModel
    {
        /// <summary>
        /// The envelope derives from BaseResponseModel, so it carries status and message with their
        /// constructor defaults rather than appKey and sign.
        /// </summary>
        public DocumentNumberRequestGetData data { get; set; }
    }

    /// <summary>
    /// @description：获取单据编号-请求数据
    /// </summary>
    public class DocumentNumberRequestGetData
    {
        public string type { get; set; }
    }
    /// <summary>
    /// @description：获取单据编号-响应数据
    /// </summary>
    public class DocumentNumberResponseGetData
    {
        public string A022003 { get; set; }
    }
}
