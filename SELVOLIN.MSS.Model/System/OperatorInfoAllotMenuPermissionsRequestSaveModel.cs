/*
 * Carries a save of menu permissions for one operator: A004ID, a comma-separated Ids string and an
 * IsAdmin code (1, 2 or 3), wrapped under data.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    public class OperatorInfoAllotMenuPermissionsRequestSaveModel : BaseRequestModel
    {
        public OperatorInfoAllotMenuPermissionsRequestSaveData data { get; set; }
    }

    /// <summary>
    /// Also inherits the BaseRequestDataID members.
    /// </summary>
    public class OperatorInfoAllotMenuPermissionsRequestSaveData:BaseRequestDataID
    {
        public  int A004ID { get; set; }
        /// <summary>
        /// 用逗号分隔
        /// </summary>
        public string Ids { get; set; }
        /// <summary>
        /// 1 超级管理员 2 普通用户 3 admin
        /// </summary>
        public int IsAdmin { get; set; }
    }
}
