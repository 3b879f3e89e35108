/*
 * Attribute whose constructor hands a culture code string to AttributeBase.
 */
using Cyterix.Wpf.Mvvm.Attributes;

namespace Zenmezo.Installer.UI.Attributes
{
    public class CultureCodeAtribute : AttributeBase
    {
        public CultureCodeAtribute(string value) : base(value)
        {
        }
    }
}
