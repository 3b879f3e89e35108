/*
 * Code-behind that loads this user control's XAML-defined content.
 */
using System.Windows.Controls;

namespace Zenmezo.Utils
{

    public partial class LoadingAnimation : UserControl
    {
        public LoadingAnimation()
        {
            InitializeComponent();
        }
    }
}
