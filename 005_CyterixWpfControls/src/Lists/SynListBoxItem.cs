using System.Windows.Controls;

namespace Cyterix.Wpf.Controls.Lists
{
    /// <summary>
    /// Container SynListBox makes for each item.
    /// </summary>
    public class SynListBoxItem : ListBoxItem
    {
    }
}
