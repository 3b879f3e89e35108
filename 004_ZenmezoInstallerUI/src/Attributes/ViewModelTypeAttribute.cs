/*
 * Attribute passing a view model Type to AttributeBase, used on SectionType members to name their
 * view model.
 */
using System;

using Cyterix.Wpf.Mvvm.Attributes;

namespace Zenmezo.Installer.UI.Attributes
{
    public class ViewModelTypeAttribute : AttributeBase
    {
        public ViewModelTypeAttribute(Type value)
            : base(value)
        {
        }
    }
}
