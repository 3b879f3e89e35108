namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders
{
    /// <summary>
    /// Cross-fades the old content into the new.
    /// </summary>
    public class FadeTransition : TransitionProvider
    {
        public override Transition CreateTransition()
        {
            return new PageTransition();
        }
    }
}
