using Zenmezo.Installer.UI.Views.Sections.Base;

namespace Zenmezo.Installer.UI.Views.Sections
{
  /// <summary>
  /// Interaction logic for ConfirmCancelView.xaml
  /// </summary>
  public partial class ConfirmCancelView : SectionView
  {
    /// <summary>
    /// View for the cancel confirmation section. It has no code-behind logic.
    /// </summary>
    public ConfirmCancelView()
    {
      InitializeComponent();
    }
  }
}
