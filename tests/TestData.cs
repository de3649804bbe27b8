using Newtonsoft.Json.Linq;
using SELVOLIN.MSS.Service;

namespace SELVOLIN.MSS.Tests
{
    /// <summary>
    /// Shared steps: answers parsed as JSON, the seeded users and a logged-in token.
    /// </summary>
    public static class TestData
    {
        public static JObject Json(string answer)
        {
            return JObject.Parse(answer);
        }

        /// <summary>Seeds the users (GetPlatformPara) and logs admin in; answers the token.</summary>
        public static string AdminToken()
        {
            var service = new CommonService();
            service.GetPlatformPara();
            return (string)Json(service.GetUserLogin("admin", "123456", "", ""))["message"];
        }
    }
}
