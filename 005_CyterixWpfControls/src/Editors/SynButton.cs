using System.Windows.Controls;

namespace Cyterix.Wpf.Controls.Editors
{
    /// <summary>
    /// Button of the library; owner of SynRadioButton's VectorMargin property.
    /// </summary>
    public class SynButton : Button
    {
    }
}
