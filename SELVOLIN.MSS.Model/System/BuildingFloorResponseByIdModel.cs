/*
 * Shapes the single-building reply as a BaseResponseModel envelope. Its data holds the A009001,
 * A009002, A009003, A009005 and A009007 values, each labelled by a Display attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// @description：建筑-建筑-响应Byid模型
    /// </summary>
    public class BuildingFloorResponseByIdModel : BaseResponseModel
    {
        public BuildingFloorResponseByIdData data { get; set; }
    }

    public class BuildingFloorResponseByIdData
    {
        [Display(Name = "建筑内码")]
        public int A009001 { get; set; }

        [Display(Name = "建筑名称")]
        public string A009002 { get; set; }

        [Display(Name = "等级")]
        public int A009003 { get; set; }

        /// <summary>
        /// This payload includes A009005, which the table row type does not have.
        /// </summary>
        [Display(Name = "有效标志")]
        public int A009005 { get; set; }

        [Display(Name = "上级建筑内码")]
        public int A009007 { get; set; }

    }
}
