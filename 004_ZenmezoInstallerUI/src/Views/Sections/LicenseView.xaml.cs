/*
 * Shows the license section and fills its rich text box with the license text from resources when
 * the box has loaded.
 */
using System.IO;
using System.Text;
using System.Windows;
using Zenmezo.Installer.UI.Views.Sections.Base;

namespace Zenmezo.Installer.UI.Views.Sections
{
  /// <summary>
  /// Interaction logic for LicenseView.xaml
  /// </summary>
  public partial class LicenseView : SectionView
  {
    public LicenseView()
    {
      InitializeComponent();
    }

    private void RTB_Loaded(object sender, RoutedEventArgs e)
    {
      var stream = new MemoryStream(Encoding.UTF8.GetBytes(Properties.Resources.License));
      // Encodes the resource string as UTF-8 bytes and loads them as RTF into the box's selection.
      RTB.Selection.Load(stream, DataFormats.Rtf);
    }
  }
}
