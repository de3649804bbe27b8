using System;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    public class addDevicePersonModel
    {
        /// <summary>
        /// 推送方式
        /// </summary>
        public string method { get; set; }
        /// <summary>
        /// 员工编号
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// 员工姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 部门编码
        /// </summary>
        public string deptCode { get; set; }
        /// <summary>
        /// 员工状态（1离职，2试用，3正式工）
        /// </summary>
        public string eStatus { get; set; }
        /// <summary>
        /// 入职日期（文本，取自 B002004）
        /// </summary>
        public string inDate { get; set; }

        /// <summary>
        /// 离职日期（文本，取自 B002005，可为空）
        /// </summary>
        public string outdate { get; set; }

        /// <summary>
        /// 卡序列号
        /// </summary>
        public string CardNo { get; set; }
    }
}
