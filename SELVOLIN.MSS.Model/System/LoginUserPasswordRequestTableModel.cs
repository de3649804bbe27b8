/*
 * Carries a password change: the login account, the current password and the new one, all nested
 * under the data property of a BaseResponseModel wrapper.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    public class LoginUserPasswordRequestTableModel : BaseResponseModel
    {

        public LoginUserPasswordRequestTableData data { get; set; }
    }

    /// <summary>
    /// Adds three plain strings to the members inherited from BaseTableRequestModel; none of them
    /// carries a validation attribute.
    /// </summary>
    public class LoginUserPasswordRequestTableData: BaseTableRequestModel
    {
        /// <summary>
        /// 用户帐号
        /// </summary>
        [Display(Name = "登录帐户")]
        public string A004001 { get; set; }

        /// <summary>
        /// 原密码
        /// </summary>
        [Display(Name = "原密码")]
        public string oldPdw { get; set; }
        /// <summary>
        /// 新密码
        /// </summary>
        [Display(Name = "新密码1")]
        public string newPdw { get; set; }
    }
}
