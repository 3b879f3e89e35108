/*
 * Shows license text in a draggable window: when the rich text box loads, it fills itself with RTF
 * from an embedded resource string, and a button closes the window.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace PELNERO
{
    public partial class LicenseWindow
    {
        public LicenseWindow()
        {
            InitializeComponent();
        }

        private void Container_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            DragMove();
        }

        private void RTB_Loaded(object sender, RoutedEventArgs e)
        {
            // The resource is a string, so it is encoded to UTF-8 bytes to give the stream-based
            // RTF loader something to read.
            var content = new MemoryStream(Encoding.UTF8.GetBytes(Properties.Resources.License));
            RTB.Selection.Load(content, DataFormats.Rtf);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
