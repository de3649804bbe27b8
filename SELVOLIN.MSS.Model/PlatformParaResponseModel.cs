/*
 * Describes the platform-information reply as a BaseResponseModel envelope. Its data holds strings
 * for the platform name, logo, links, language, version and company. It also holds the integer
 * settings cardType, cardSector and unionFlag, with unionWebUrl alongside.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model
{
    /// <summary>
    /// @description：登录-平台信息-返回模型
    /// </summary>
    public class PlatformParaResponseModel: BaseResponseModel
    {
         public PlatformParaResponseData data { get; set; }

     }


    public class PlatformParaResponseData
    {
        public string platformName { get; set; }
        public string platformLogo { get; set; }
        public string officialUrl { get; set; }
        public string helpUrl{ get; set; }
        public string language { get; set; }
        public string version { get; set; }
        public string companyName { get; set; }
        public int cardType { get; set; }
        public int cardSector { get; set; }
        public int unionFlag { get; set; }
        public string unionWebUrl { get; set; }
    }
}
