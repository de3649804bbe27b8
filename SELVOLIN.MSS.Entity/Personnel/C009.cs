using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    /// <summary>
    /// C009-人脸信息表
    /// </summary>
    public class C009 : EntityBase
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        /// <summary>
        /// 模版序号
        /// </summary>
        [Display(Name = "模版序号")]
        public int C009001 { get; set; }

        /// <summary>
        /// ZK人脸模版长度(PUSH)
        /// </summary>
        [Display(Name = "ZK人脸模版长度(PUSH)")]
        public int C009002 { get; set; }

        /// <summary>
        /// ZK人脸模版(PUSH)
        /// </summary>
        [Display(Name = "ZK人脸模版(PUSH)")]
        public string C009003 { get; set; }

        /// <summary>
        /// ZK人脸模版(PULL)
        /// </summary>
        [Display(Name = "ZK人脸模版(PULL)")]
        public string C009004 { get; set; }

        /// <summary>
        /// FACE人脸模版
        /// </summary>
        [Display(Name = "FACE人脸模版")]
        public string C009005 { get; set; }

        /// <summary>
        /// FACE照片模版
        /// </summary>
        [Display(Name = "FACE照片模版")]
        public string C009006 { get; set; }

        /// <summary>
        /// Parameterless constructor. C009002 holds the length of the PUSH template separately from
        /// the template string C009003. Nothing in this class keeps the two consistent, so whoever
        /// changes one must update the other.
        /// </summary>
        public C009()
        { }

    }
}
