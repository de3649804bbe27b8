using System.Security.Cryptography;
using System.Text;

namespace SELVOLIN.MSS.Common.Security
{
    /// <summary>
    /// 密码：SHA-256 的十六进制文本
    /// </summary>
    public static class SHAHelper
    {
        /// <summary>
        /// 密码加密
        /// </summary>
        public static string EncryptPassword(string password)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return MD5Helper.ToHex(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? "")));
            }
        }

        /// <summary>
        /// 校验密码与加密后的密码是否一致
        /// </summary>
        public static bool CheckPasswordMatch(string password, string encrypted)
        {
            return EncryptPassword(password) == encrypted;
        }
    }
}
