using Newtonsoft.Json.Linq;
using SELVOLIN.MSS.Service;
using System;
using System.Collections.Generic;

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

        /// <summary>The message of an answer.</summary>
        public static string Msg(string answer)
        {
            return (string)Json(answer)["message"];
        }

        /// <summary>A unique text for names and codes.</summary>
        public static string U()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>A request dictionary from key, value, key, value ...</summary>
        public static Dictionary<string, string> D(params string[] kv)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2)
            {
                d[kv[i]] = kv[i + 1];
            }
            return d;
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
