/*
 * Code-behind for the uninstall-or-repair section view; its constructor only loads the XAML
 * through InitializeComponent.
 */
#region using directives

using System.Windows.Controls;
using Zenmezo.Installer.UI.Views.Sections.Base;

#endregion

namespace Zenmezo.Installer.UI.Views.Sections
{
  /// <summary>
  ///   Interaction logic for UninstallOrRepairView.xaml
  /// </summary>
  public partial class UninstallOrRepairView : SectionView
  {
    public UninstallOrRepairView()
    {
      InitializeComponent();
    }
  }
}
