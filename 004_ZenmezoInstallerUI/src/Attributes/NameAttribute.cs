/*
 * Attribute whose constructor hands a display name string to AttributeBase.
 */
using Cyterix.Wpf.Mvvm.Attributes;

namespace Zenmezo.Installer.UI.Attributes
{
    public class NameAttribute : AttributeBase
    {
        public NameAttribute(string value) : base(value)
        {
        }
    }
}
