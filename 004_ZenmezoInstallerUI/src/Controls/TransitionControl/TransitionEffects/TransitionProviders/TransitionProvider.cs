namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders
{
    /// <summary>
    /// Makes the Transition that runs each time the content of a TransitionControl changes.
    /// </summary>
    public abstract class TransitionProvider
    {
        public abstract Transition CreateTransition();
    }
}
