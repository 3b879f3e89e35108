using Zenmezo.Installer.UI.Views.Sections.Base;

namespace Zenmezo.Installer.UI.Views.Sections
{
  /// <summary>
  /// Interaction logic for AdvancedOptionsView.xaml
  /// </summary>
  public partial class AdvancedOptionsView : SectionView
  {
    /// <summary>
    /// View for the advanced options section. It has no code-behind logic.
    /// </summary>
    public AdvancedOptionsView()
    {
      InitializeComponent();
    }
  }
}
