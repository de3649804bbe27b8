/*
 * Carries a save of menu assignments for one operator: A004ID, a comma-separated Ids string and an
 * IsAdmin code, wrapped under data.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    public class OperatorInfoMenRequestSaveModel : BaseRequestModel
    {
        public OperatorInfoMenRequestSaveData data { get; set; }
    }

    /// <summary>
    /// IsAdmin uses three codes (1, 2, 3), while the account's A004013 uses two.
    /// </summary>
    public class OperatorInfoMenRequestSaveData:BaseRequestDataID
    {
        public int A004ID { get; set; }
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
