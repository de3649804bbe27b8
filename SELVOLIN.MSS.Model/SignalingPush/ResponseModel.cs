/*
 * Reply shapes that pair an int id and a result with a paramlist. Response_Dic and Response_save
 * use a bool result and a list of entries. Response_add and Response_get use a string result and a
 * single paramlist object, and Response_get also carries a session and an error. None of the types
 * has logic.
 */
using System;
using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    /// <summary>
    /// 添加人员返回
    /// </summary>

    public class Response_Dic
    {
        public int id { get; set; }
        /// <summary>
        /// Here result is a bool, while Response_add and Response_get hold it as a string.
        /// </summary>
        public bool result { get; set; }
        public List<params_listd> paramlist { get; set; }
        public string method { get; set; }
    }
    public class params_listd
    {
        /// <summary>
        /// ErrorCode is a string here and in params_listd_save, but an int in params_list.
        /// </summary>
        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
        public bool Result { get; set; }
    }
    /// <summary>
    /// 派单返回保存
    /// </summary>

    public class Response_save
    {
        public int id { get; set; }
        public bool result { get; set; }
        public List<params_listd_save> paramlist { get; set; }
    }
    public class params_listd_save
    {
        public string ErrorCode { get; set; }
        /// <summary>
        /// Besides the single ErrorCode, the save reply can list a separate set of codes in
        /// ErrorCodePic.
        /// </summary>
        public string[] ErrorCodePic { get; set; }

        public string ErrorMessage { get; set; }
        public bool Result { get; set; }
    }
    /// <summary>
    /// 添加人员返回
    /// </summary>
    public class Response_add
    {
        public int id { get; set; }
        public string result { get; set; }
        /// <summary>
        /// One object, not a list: a single person's certificate type, code, result and error are
        /// returned.
        /// </summary>
        public params_list paramlist { get; set; }
    }
    /// <summary>
    /// 添加人员返回
    /// </summary>
    public class params_list
    {
        public string CertificateType { get; set; }
        public string Code { get; set; }
        public string Result { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
    /// <summary>
    /// 人员分页返回
    /// </summary>
    public class Response_get
    {
        public int id { get; set; }
        public string result { get; set; }
        public params_getlist paramlist { get; set; }
        /// <summary>
        /// Only the paged-list reply carries a session and a separate error string beside its
        /// result.
        /// </summary>
        public string session { get; set; }
        public string error { get; set; }
    }
    /// <summary>
    /// 获取列表返回
    /// </summary>
    public class params_getlist
    {
        /// <summary>
        /// The page's persons come back as PersonsList entries with type, code, group, name, sex
        /// and birthday.
        /// </summary>
        public List<PersonsList> Persons { get; set; }
    }
    /// <summary>
    /// 获取列表明细返回
    /// </summary>
    public class PersonsList
    {
        public int Type { get; set; }
        public string Code { get; set; }
        public string GroupName { get; set; }

        public string Name { get; set; }
        public string Sex { get; set; }
        public string Birthday { get; set; }
    }




}
