namespace Cyterix.Wpf.Controls.SplashScreen
{
    /// <summary>
    /// Explicit: the splash stays until Close; MaxProgress: SetProgress closes it on reaching MaxProgress.
    /// </summary>
    public enum SplashClosingMode
    {
        Explicit,
        MaxProgress
    }
}
