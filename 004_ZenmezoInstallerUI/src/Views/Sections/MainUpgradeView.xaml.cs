/*
 * Code-behind for the main upgrade section view; its constructor only loads the XAML through
 * InitializeComponent.
 */
#region using directives

using System.Windows.Controls;
using Zenmezo.Installer.UI.Views.Sections.Base;

#endregion

namespace Zenmezo.Installer.UI.Views.Sections
{
  /// <summary>
  ///   Interaction logic for MainUpgradeView.xaml
  /// </summary>
  public partial class MainUpgradeView : SectionView
  {
    public MainUpgradeView()
    {
      InitializeComponent();
    }
  }
}
