/*
 * Code-behind for the successful uninstall section view; its constructor only loads the XAML
 * through InitializeComponent.
 */
#region using directives

using System.Windows.Controls;
using Zenmezo.Installer.UI.Views.Sections.Base;

#endregion

namespace Zenmezo.Installer.UI.Views.Sections
{
  /// <summary>
  ///   Interaction logic for SuccessUninstallView.xaml
  /// </summary>
  public partial class SuccessUninstallView : SectionView
  {
    public SuccessUninstallView()
    {
      InitializeComponent();
    }
  }
}
