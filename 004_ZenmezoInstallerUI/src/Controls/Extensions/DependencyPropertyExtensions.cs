using System;
using System.Windows;

namespace Zenmezo.Installer.UI.Controls.Extensions
{
    public static class DependencyPropertyExtensions
    {
        /// <summary>
        /// Registers a read-only dependency property; the returned key is what sets it.
        /// </summary>
        public static DependencyPropertyKey RegisterReadOnly(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
        {
            return DependencyProperty.RegisterReadOnly(name, propertyType, ownerType, metadata);
        }
    }
}
