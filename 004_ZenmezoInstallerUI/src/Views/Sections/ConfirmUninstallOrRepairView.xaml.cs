/*
 * Code-behind for the section that confirms an uninstall or repair; it only builds its
 * XAML-defined content on top of SectionView.
 */
using Zenmezo.Installer.UI.Views.Sections.Base;

namespace Zenmezo.Installer.UI.Views.Sections
{
  /// <summary>
  /// Interaction logic for ConfirmUninstallOrRepairView.xaml
  /// </summary>
  public partial class ConfirmUninstallOrRepairView : SectionView
  {
    public ConfirmUninstallOrRepairView()
    {
      InitializeComponent();
    }
  }
}
