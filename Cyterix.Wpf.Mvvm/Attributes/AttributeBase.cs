using System;

namespace Cyterix.Wpf.Mvvm.Attributes
{
    /// <summary>
    /// An attribute that carries one value, read back with Extensions.GetValue.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public abstract class AttributeBase : Attribute
    {
        protected AttributeBase(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
