/*
 * Base class for the installer's section views. SectionType is a dependency property, so XAML can
 * set it and MainViewModel.CloseWindow can test for an error section.
 */
#region using directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Zenmezo.Installer.UI.Enums;

#endregion

namespace Zenmezo.Installer.UI.Views.Sections.Base
{
  public abstract class SectionView : UserControl
  {
    #region Properties & Indexers
    public static readonly DependencyProperty SectionTypeProperty =
      DependencyProperty.Register("SectionType", typeof(SectionType), typeof(SectionView));

    public SectionType SectionType
    {
      get => (SectionType)GetValue(SectionTypeProperty);
      set => SetValue(SectionTypeProperty, value);
    }
    #endregion

    #region Public & Internal Methods
    /// <summary>
    /// Refreshing the "Resources" provider makes its bindings read text again in the current
    /// culture.
    /// </summary>
    public void RefreshCulture()
    {
      ((ObjectDataProvider)FindResource("Resources")).Refresh();
    }
    #endregion
  }
}
