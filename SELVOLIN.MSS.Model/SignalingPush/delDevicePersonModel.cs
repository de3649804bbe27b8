namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// Identifies one person by Number together with the push method string.
    /// </summary>
    public class delDevicePersonModel
    {
        /// <summary>
        /// 推送方式
        /// </summary>
        public string method { get; set; }
        /// <summary>
        /// 员工编号
        /// </summary>
        public string Number { get; set; }
    }
}
