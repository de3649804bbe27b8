using System;

namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 必填字段
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IsRequiredAttribute : Attribute
    {
        /// <summary>
        /// 是否必填
        /// </summary>
        public bool Value { get; private set; }

        /// <summary>
        /// 必填
        /// </summary>
        public IsRequiredAttribute() : this(true)
        {
        }

        /// <summary>
        /// 按 value 指定是否必填
        /// </summary>
        public IsRequiredAttribute(bool value)
        {
            Value = value;
        }
    }
}
