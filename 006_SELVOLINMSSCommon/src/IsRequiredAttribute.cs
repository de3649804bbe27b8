using System;

namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 必填字段
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IsRequiredAttribute : Attribute
    {
        public bool Value { get; private set; }

        public IsRequiredAttribute() : this(true)
        {
        }

        public IsRequiredAttribute(bool value)
        {
            Value = value;
        }
    }
}
