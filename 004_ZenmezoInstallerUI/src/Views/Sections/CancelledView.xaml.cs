using Zenmezo.Installer.UI.Views.Sections.Base;

namespace Zenmezo.Installer.UI.Views.Sections
{
  /// <summary>
  /// Interaction logic for CancelledView.xaml
  /// </summary>
  public partial class CancelledView : SectionView
  {
    /// <summary>
    /// View for the cancelled section. It has no code-behind logic.
    /// </summary>
    public CancelledView()
    {
      InitializeComponent();
    }
  }
}
