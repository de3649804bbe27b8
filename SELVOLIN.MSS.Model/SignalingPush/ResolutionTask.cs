/*
 * Flat carriers for person and task data. ResolutionTask and CarriedDetail share remark and
 * personno, and ResolutionTask adds a group name and a card. ObjParms bundles a method name, a
 * task number and a person's code, name, sex, birthday, URL and list type.
 */
using System;

namespace SELVOLIN.MSS.Model.SignalingPush
{
   public class ResolutionTask
    {
        public string remark { get; set; }
        public string personno { get; set; }
        public string GroupName { get; set; }
          
        public string card { get; set; }
    }

    public class CarriedDetail
    {
        public string remark { get; set; }
        public string personno { get; set; }
    }

    /// <summary>
    /// 添加人员保存
    /// </summary>
    public class ObjParms
    {
        public string Method { get; set; }
        public string taskno { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Sex { get; set; }
        public string Birthday { get; set; }
        public string URL { get; set; }
        /// <summary>
        /// 0 - 黑名单, 1- 白名单
        /// </summary>
        public int Type { get; set; }
    }
}
