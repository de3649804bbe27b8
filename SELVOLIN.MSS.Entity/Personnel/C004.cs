using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity.Personnel
{
    /// <summary>
    /// C004-基本资料表
    /// </summary>
    public class C004 : EntityBase
    {
        /// <summary>
        /// 档案ID
        /// </summary>
        [Display(Name = "档案ID")]
        public int A024ID { get; set; }

        /// <summary>
        /// 人员编号
        /// </summary>
        [Display(Name = "人员编号")]
        public string C004001 { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [Display(Name = "姓名")]
        public string C004002 { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        [Display(Name = "性别")]
        public int C004003 { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        [Display(Name = "出生日期")]
        public DateTime C004004 { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        [Display(Name = "年龄")]
        public int C004005 { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        [Display(Name = "民族")]
        public string C004006 { get; set; }


        /// <summary>
        /// 证件类型
        /// </summary>
        [Display(Name = "证件类型")]
        public string C004007 { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        [Display(Name = "证件号码")]
        public string C004008 { get; set; }


        /// <summary>
        /// 证件地址
        /// </summary>
        [Display(Name = "证件地址")]
        public string C004009 { get; set; }

        /// <summary>
        /// 证件发证机关
        /// </summary>
        [Display(Name = "证件发证机关")]
        public string C004010 { get; set; }

        /// <summary>
        /// 证件有效期始
        /// </summary>
        [Display(Name = "证件有效期始")]
        public string C004011 { get; set; }

        /// <summary>
        /// 证件有效期止
        /// </summary>
        [Display(Name = "证件有效期止")]
        public string C004012 { get; set; }

        /// <summary>
        /// 政治面貌
        /// </summary>
        [Display(Name = "政治面貌")]
        public string C004013 { get; set; }

        /// <summary>
        /// 籍贯
        /// </summary>
        [Display(Name = "籍贯")]
        public string C004014 { get; set; }

        /// <summary>
        /// 家庭地址
        /// </summary>
        [Display(Name = "家庭地址")]
        public string C004015 { get; set; }

        /// <summary>
        /// 婚姻状况
        /// </summary>
        [Display(Name = "婚姻状况")]
        public string C004016 { get; set; }

        /// <summary>
        /// 最高学历
        /// </summary>
        [Display(Name = "最高学历")]
        public string C004017 { get; set; }

        /// <summary>
        /// 所学专业
        /// </summary>
        [Display(Name = "所学专业")]
        public string C004018 { get; set; }
        /// <summary>
        /// 毕业院校
        /// </summary>
        [Display(Name = "毕业院校")]
        public string C004019 { get; set; }


        /// <summary>
        /// 毕业时间
        /// </summary>
        [Display(Name = "毕业时间")]
        public DateTime C004020 { get; set; }

        /// <summary>
        /// 本人联系电话
        /// </summary>
        [Display(Name = "本人联系电话")]
        public string C004021 { get; set; }


        /// <summary>
        /// 联系人姓名
        /// </summary>
        [Display(Name = "联系人姓名")]
        public string C004022 { get; set; }


        /// <summary>
        /// 联系人关系
        /// </summary>
        [Display(Name = "联系人关系")]
        public string C004023 { get; set; }

        /// <summary>
        /// 联系人电话
        /// </summary>
        [Display(Name = "联系人电话")]
        public string C004024 { get; set; }


        /// <summary>
        /// 邮箱地址
        /// </summary>
        [Display(Name = "邮箱地址")]
        public string C004025 { get; set; }

        /// <summary>
        /// 基本资料备注
        /// </summary>
        [Display(Name = "基本资料备注")]
        public string C004026 { get; set; }

        /// <summary>
        /// 工作证图片
        /// </summary>
        [Display(Name = "工作证图片")]
        public string C004027 { get; set; }

        /// <summary>
        /// 身份证图片
        /// </summary>
        [Display(Name = "身份证图片")]
        public string C004028 { get; set; }

        /// <summary>
        /// 验证人脸图片
        /// </summary>
        [Display(Name = "验证人脸图片")]
        public string C004029 { get; set; }

        /// <summary>
        /// 用户SessionID
        /// </summary>
        [Display(Name = "用户SessionID")]
        public string C004030 { get; set; }

        /// <summary>
        /// 私人日记密码
        /// </summary>
        [Display(Name = "私人日记密码")]
        public string C004031 { get; set; }

        /// <summary>
        /// 日记密钥
        /// </summary>
        [Display(Name = "日记密钥")]
        public string C004032 { get; set; }

        /// <summary>
        /// 登录密码
        /// </summary>
        [Display(Name = "登录密码")]
        public string C004033 { get; set; }

        /// <summary>
        /// IP
        /// </summary>
        [Display(Name = "IP")]
        public string C004034 { get; set; }

        /// <summary>
        /// 建档时间
        /// </summary>
        [Display(Name = "建档时间")]
        public string C004035 { get; set; }

        /// <summary>
        /// 人员状态
        /// </summary>
        [Display(Name = "人员状态")]
        public int C004036 { get; set; }

        /// <summary>
        /// 状态类型
        /// </summary>
        [Display(Name = "状态类型")]
        public string C004037 { get; set; }

        /// <summary>
        /// 状态原因
        /// </summary>
        [Display(Name = "状态原因")]
        public string C004038 { get; set; }


        /// <summary>
        /// 入职日期
        /// </summary>
        [Display(Name = "入职日期")]

        public DateTime? C004039 { get; set; }

        /// <summary>
        /// 离职日期
        /// </summary>
        [Display(Name = "离职日期")]
        public DateTime? C004040 { get; set; }

        /// <summary>
        /// 员工类别
        /// </summary>
        [Display(Name = "员工类别")]
        public string C004041 { get; set; }

        /// <summary>
        /// 招募类别
        /// </summary>
        [Display(Name = "招募类别")]
        public string C004042 { get; set; }

        /// <summary>
        /// 招募来源
        /// </summary>
        [Display(Name = "招募来源")]
        public string C004043 { get; set; }

        /// <summary>
        /// 行政区域-编码
        /// </summary>
        [Display(Name = "行政区域")]
        public string C004044 { get; set; }

        /// <summary>
        /// 直间类别
        /// </summary>
        [Display(Name = "直间类别")]
        public string C004045 { get; set; }

        /// <summary>
        /// 职务
        /// </summary>
        [Display(Name = "职务")]
        public string C004046 { get; set; }

        /// <summary>
        /// 职位
        /// </summary>
        [Display(Name = "职位")]
        public string C004047 { get; set; }

        /// <summary>
        /// 职称
        /// </summary>
        [Display(Name = "职称")]
        public string C004048 { get; set; }

        /// <summary>
        /// 职等
        /// </summary>
        [Display(Name = "职等")]
        public string C004049 { get; set; }

        /// <summary>
        /// 直属部门编号
        /// </summary>
        [Display(Name = "直属部门编号")]
        public string C004050 { get; set; }

        /// <summary>
        /// 直属部门名称
        /// </summary>
        [Display(Name = "直属部门名称")]
        public string C004051 { get; set; }

        /// <summary>
        /// 一级部门编号
        /// </summary>
        [Display(Name = "一级部门编号")]
        public string C004052 { get; set; }

        /// <summary>
        /// 一级部门名称
        /// </summary>
        [Display(Name = "一级部门名称")]
        public string C004053 { get; set; }

        /// <summary>
        /// 二级部门编码
        /// </summary>
        [Display(Name = "二级部门编号")]
        public string C004054 { get; set; }

        /// <summary>
        /// 二级部门名称
        /// </summary>
        [Display(Name = "二级部门名称")]
        public string C004055 { get; set; }

        /// <summary>
        /// 三级部门编码
        /// </summary>
        [Display(Name = "三级部门编号")]
        public string C004056 { get; set; }

        /// <summary>
        /// 三级部门名称
        /// </summary>
        [Display(Name = "三级部门名称")]
        public string C004057 { get; set; }

        /// <summary>
        /// 任职信息备注
        /// </summary>
        [Display(Name = "任职信息备注")]
        public string C004058 { get; set; }

        /// <summary>
        /// 可上班号
        /// </summary>
        [Display(Name = "可上班号")]
        public string C004059 { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        [Display(Name = "卡号")]
        public string C004060 { get; set; }

        /// <summary>
        /// 逾期状态
        /// </summary>
        [Display(Name = "逾期状态")]
        public int C004061 { get; set; }


        /// <summary>
        /// 预离职日期
        /// </summary>
        [Display(Name = "预离职日期")]
        public DateTime C004062 { get; set; }

        /// <summary>
        /// 试用到期
        /// </summary>
        [Display(Name = "试用到期")]
        public DateTime C004063 { get; set; }

        /// <summary>
        /// 合同到期
        /// </summary>
        [Display(Name = "合同到期")]
        public DateTime C004064 { get; set; }

        /// <summary>
        /// 开户行
        /// </summary>
        [Display(Name = "开户行")]

        public string C004065 { get; set; }

        /// <summary>
        /// 银行卡号
        /// </summary>
        [Display(Name = "银行卡号")]
        public string C004066 { get; set; }

        /// <summary>
        /// 银行资料备注
        /// </summary>
        [Display(Name = "银行资料备注")]
        public string C004067 { get; set; }

        public C004()
        { }

    }
}
