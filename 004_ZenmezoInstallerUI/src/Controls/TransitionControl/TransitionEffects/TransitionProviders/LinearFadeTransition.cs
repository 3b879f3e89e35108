namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders
{
    /// <summary>
    /// Cross-fades the old content into the new at an even pace.
    /// </summary>
    public class LinearFadeTransition : TransitionProvider
    {
        public override Transition CreateTransition()
        {
            return new PageTransition();
        }
    }
}
