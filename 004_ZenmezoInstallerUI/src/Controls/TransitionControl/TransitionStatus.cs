/*
 * Three transition states with implicit values, Started at 0 through Completed at 2.
 */
namespace Zenmezo.Installer.UI.Controls.TransitionControl
{
    public enum TransitionStatus
    {
        Started,
        Interrupted,
        Completed
    }
    
}
