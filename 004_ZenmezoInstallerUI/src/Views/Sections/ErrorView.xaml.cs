using Zenmezo.Installer.UI.Views.Sections.Base;

namespace Zenmezo.Installer.UI.Views.Sections
{
  /// <summary>
  /// Interaction logic for ErrorView.xaml
  /// </summary>
  public partial class ErrorView : SectionView
  {
    /// <summary>
    /// View for the error section. It has no code-behind logic.
    /// </summary>
    public ErrorView()
    {
      InitializeComponent();
    }
  }
}
