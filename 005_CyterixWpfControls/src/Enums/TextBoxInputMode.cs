/*
 * Input modes for text boxes; None is the only value.
 */
namespace Cyterix.Wpf.Controls.Enums
{
    public enum TextBoxInputMode
    {
        None
    }
}
