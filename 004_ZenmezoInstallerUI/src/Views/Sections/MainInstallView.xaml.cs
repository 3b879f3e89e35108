/*
 * Code-behind for the main install section view; its constructor only loads the XAML through
 * InitializeComponent.
 */
#region using directives

using System.Windows.Controls;
using Zenmezo.Installer.UI.Views.Sections.Base;

#endregion

namespace Zenmezo.Installer.UI.Views.Sections
{
  /// <summary>
  ///   Interaction logic for MainInstallView.xaml
  /// </summary>
  public partial class MainInstallView : SectionView
  {
    public MainInstallView()
    {
      InitializeComponent();
    }
  }
}
