using System.Windows.Controls.Primitives;

namespace Cyterix.Wpf.Controls.Windows
{
    /// <summary>
    /// Popup the editors' templates use for drop-downs and suggestions.
    /// </summary>
    public class SynPopup : Popup
    {
    }
}
