using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    /// <summary>
    /// C026-颜色信息
    /// </summary>
    public class C026 : EntityBase
    {
        /// <summary>
        /// 颜色编号
        /// </summary>
        [Display(Name = "颜色编号")]
        public string C026001 { get; set; }


        /// <summary>
        /// 颜色名称
        /// </summary>
        [Display(Name = "颜色名称")]
        public string C026002 { get; set; }

        /// <summary>
        /// R值
        /// </summary>
        [Display(Name = "R值")]
        public string C026003 { get; set; }


        /// <summary>
        /// G值
        /// </summary>
        [Display(Name = "G值")]
        public string C026004 { get; set; }

        /// <summary>
        /// B值
        /// </summary>
        [Display(Name = "B值")]
        public string C026005 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        public string C026006 { get; set; }

        /// <summary>
        /// Parameterless constructor. The R, G and B values are strings, not numbers, so nothing
        /// here keeps them in a 0 to 255 range or checks that they parse. A caller must convert and
        /// check them before building a colour.
        /// </summary>
        public C026()
        { }

    }
}
