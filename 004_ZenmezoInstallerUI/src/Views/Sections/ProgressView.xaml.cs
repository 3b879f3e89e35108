/*
 * Code-behind for the progress section view; its constructor only loads the XAML through
 * InitializeComponent.
 */
#region using directives

using System.Windows.Controls;
using Zenmezo.Installer.UI.Views.Sections.Base;

#endregion

namespace Zenmezo.Installer.UI.Views.Sections
{
  /// <summary>
  ///   Interaction logic for ProgressView.xaml
  /// </summary>
  public partial class ProgressView : SectionView
  {
    public ProgressView()
    {
      InitializeComponent();
    }
  }
}
