using System.Windows.Controls.Primitives;

namespace Cyterix.Wpf.Controls.Editors
{
    /// <summary>
    /// Toggle button the editors' templates use to open a drop-down or reveal a password.
    /// </summary>
    public class SynToggleButton : ToggleButton
    {
    }
}
