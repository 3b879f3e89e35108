/*
 * Declares an empty ContentControl subclass that adds no members or behaviour.
 */
using System.Windows.Controls;

namespace Cyterix.Wpf.Controls.Basic
{
    public class Separator : ContentControl
    {
    }
}
