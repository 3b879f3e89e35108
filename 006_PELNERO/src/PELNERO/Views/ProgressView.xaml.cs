/*
 * Code-behind whose constructor only loads the view's compiled XAML.
 */
namespace PELNERO
{
    public partial class ProgressView
    {
        public ProgressView()
        {
            InitializeComponent();
        }
    }
}
