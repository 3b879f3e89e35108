using System.IO;
using System.Text;
using System.Windows;

namespace PELNERO
{
    public partial class LicenseView
    {
        public LicenseView()
        {
            InitializeComponent();
        }

        private void RTB_Loaded(object sender, RoutedEventArgs e)
        {
            // As in LicenseWindow: the licence is an RTF string, loaded through a stream.
            var content = new MemoryStream(Encoding.UTF8.GetBytes(Properties.Resources.License));
            RTB.Selection.Load(content, DataFormats.Rtf);
        }
    }
}
