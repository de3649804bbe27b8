using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Device
{
    /// <summary>
    /// Grants an administrator, given by the int B018001, a permission type on a device point. An
    /// int flag records whether that administrator receives alarms.
    /// </summary>
    public class B018 : EntityBase
    {
        [Display(Name = "设备点ID")]
        public int B016ID { get; set; }

        [Display(Name = "管理员ID")]
        public int B018001 { get; set; }

        [Display(Name = "权限类型")]
        public int B018002 { get; set; }

        [Display(Name = "是否接警员")]
        public int B018003 { get; set; }

        [Display(Name = "备注")]
        public string B018004 { get; set; }
    }
}
