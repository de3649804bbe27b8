namespace SELVOLIN.MSS.Model.Personnel
{
    using SELVOLIN.MSS.Common;

    /// <summary>
    /// 人员信息编辑接口
    /// </summary>
    public class PersonnelInfoRequestModifyModel : BaseRequestModel
    {
        /// <summary>
        /// data数据
        /// </summary>
        public PersonnelInfoRequestModifyData data { get; set; }
    }
}
