/*
 * Wraps login input in the appKey, apiVersion and sign envelope: a user code and password, plus
 * image and SMS verification code strings.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model
{
    /// <summary>
    /// @description：登录-身份验证-请求模型
    /// </summary>
    public class UserLoginRequestModel: BaseRequestModel
    {
         public UserLoginRequestData data { get; set; }

     }

    public class UserLoginRequestData
    {
        public string userCode { get; set; }

        public string userPwd { get; set; }
        /// <summary>
        /// Both verification fields are plain strings that stay null when they are never set.
        /// </summary>
        public string VerifyCodeImg { get; set; }
        public string VerifyCodeSMS { get; set; }
    }
}
