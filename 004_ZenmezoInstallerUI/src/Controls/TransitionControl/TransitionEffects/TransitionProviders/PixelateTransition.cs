namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders
{
    /// <summary>
    /// Cross-fades the old content into the new (a plain fade in place of a pixel shader).
    /// </summary>
    public class PixelateTransition : TransitionProvider
    {
        public override Transition CreateTransition()
        {
            return new PageTransition();
        }
    }
}
