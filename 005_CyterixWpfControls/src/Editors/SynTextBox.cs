using System.Windows.Controls;

namespace Cyterix.Wpf.Controls.Editors
{
    /// <summary>
    /// The text box the editors' templates use as their text part.
    /// </summary>
    public class SynTextBox : TextBox
    {
    }
}
