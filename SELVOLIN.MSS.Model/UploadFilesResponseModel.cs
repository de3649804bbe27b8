/*
 * Returns upload results as a list of fileUrl strings inside a BaseResponseModel envelope, one
 * entry per UploadFilesResponseData.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Model;

namespace SELVOLIN.MSS.Model
{
    /// <summary>
    /// @description：上传文件-返回模型
    /// </summary>
    public class UploadFilesResponseModel : BaseResponseModel
    {
        public List<UploadFilesResponseData> data { get; set; }

    }

    public class UploadFilesResponseData
    {
        public string fileUrl { get; set; }
    }
}
