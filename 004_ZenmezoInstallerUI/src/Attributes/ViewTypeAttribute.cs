/*
 * Attribute passing a view Type to AttributeBase, paired with ViewModelTypeAttribute on
 * SectionType members.
 */
using System;

using Cyterix.Wpf.Mvvm.Attributes;

namespace Zenmezo.Installer.UI.Attributes
{
    public class ViewTypeAttribute : AttributeBase
    {
        public ViewTypeAttribute(Type value)
            : base(value)
        {
        }
    }
}
