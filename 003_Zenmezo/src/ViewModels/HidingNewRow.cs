/*
 * Outcomes of hiding a new row: none, save, forget or cancel.
 */
namespace Zenmezo.ViewModels
{
    public enum HidingNewRow
    {
        /// <summary>
        /// Null is 0, so an unset result reads as Null.
        /// </summary>
        Null,
        Save,
        Forget,
        Cancel
    }
}
