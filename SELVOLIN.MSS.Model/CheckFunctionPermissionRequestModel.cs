/*
 * Wraps a permission-check payload in the appKey, apiVersion and sign envelope. The payload names
 * a function by fNameZH, fNameTW and fNameEN, together with router and interfacePath strings.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model
{
    /// <summary>
    /// @description：检查功能权限-请求模型
    /// </summary>
    public class CheckFunctionPermissionRequestModel: BaseRequestModel
    {
         public CheckFunctionPermissionRequestData data { get; set; }

     }

    public class CheckFunctionPermissionRequestData
    {       
        public string fNameZH { get; set; }

        public string fNameTW { get; set; }

        
        public string fNameEN { get; set; }

        public string router { get; set; }

        public string interfacePath { get; set; }

  
    }
}
