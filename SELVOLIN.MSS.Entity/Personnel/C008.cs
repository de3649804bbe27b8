using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    /// <summary>
    /// C008-人员指纹表
    /// </summary>
    public class C008 : EntityBase
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        [Display(Name = "人员ID")]
        public int C002ID { get; set; }

        /// <summary>
        /// 手指序号
        /// </summary>
        [Display(Name = "手指序号")]
        public int C008001 { get; set; }

        /// <summary>
        /// ZK指纹模版
        /// </summary>
        [Display(Name = "ZK指纹模版")]
        public string C008002 { get; set; }

        /// <summary>
        /// Parameterless constructor. Finger index starts at 0 and the template string at null.
        /// Nothing here limits the index range or stops two rows using the same finger.
        /// </summary>
        public C008()
        { }

    }
}
