using System.Security.Cryptography;
using System.Text;

namespace SELVOLIN.MSS.Common.Security
{
    /// <summary>
    /// MD5：UTF-8 文本的摘要，32 位大写十六进制
    /// </summary>
    public static class MD5Helper
    {
        /// <summary>
        /// 计算 MD5
        /// </summary>
        public static string MD5(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        internal static string ToHex(byte[] bytes)
        {
            StringBuilder hex = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                hex.Append(b.ToString("X2"));
            }
            return hex.ToString();
        }
    }
}
