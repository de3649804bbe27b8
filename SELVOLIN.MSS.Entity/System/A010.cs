/*
 * Enterprise profile with a name, address and phone, a contact person with phone and email, a
 * server unique code and a system authorization code, all stored as strings.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.System
{
    public class A010 : EntityBase
    {
	    [Display(Name = "企业名称")]
	    public string A010001 { get; set; }

	    [Display(Name = "企业地址")]
	    public string A010002 { get; set; }

	    [Display(Name = "企业电话")]
	    public string A010003 { get; set; }

	    [Display(Name = "联系人")]
	    public string A010004 { get; set; }

	    [Display(Name = "联系人电话")]
	    public string A010005 { get; set; }

	    [Display(Name = "联系人邮箱")]
	    public string A010006 { get; set; }

	    /// <summary>
	    /// The server code and authorization code are plain strings, and this class makes no check
	    /// between them.
	    /// </summary>
	    [Display(Name = "服务器唯一码")]
	    public string A010007 { get; set; }

	    [Display(Name = "系统授权码")]
	    public string A010008 { get; set; }
    }
}
