/*
 * Code-behind for the please-wait section view; its constructor only loads the XAML through
 * InitializeComponent.
 */
#region using directives

using System.Windows.Controls;
using Zenmezo.Installer.UI.Views.Sections.Base;

#endregion

namespace Zenmezo.Installer.UI.Views.Sections
{
  /// <summary>
  ///   Interaction logic for PleaseWaitView.xaml
  /// </summary>
  public partial class PleaseWaitView : SectionView
  {
    public PleaseWaitView()
    {
      InitializeComponent();
    }
  }
}
