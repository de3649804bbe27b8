/*
 * Wraps an upload request in the appKey, apiVersion and sign envelope. Its data holds an rID, a
 * file name, and fDate as an int rather than a date type.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model
{
    /// <summary>
    /// @description：上传文件-请求模型
    /// </summary>
    public class UploadFilesRequestModel : BaseRequestModel
    {
        public UploadFilesRequestData data { get; set; }

    }

    public class UploadFilesRequestData
    {
        public int rID { get; set; }

        public string fName { get; set; }

        public int fDate { get; set; }
    }
}
