/*
 * Shows load progress on a splash window. When asked to close, it plays a fade-out storyboard from
 * its resources and closes the window only once that animation has finished.
 */
namespace Zenmezo;

using System;
using System.Windows;
using DevExpress.Xpf.Core;
using System.Windows.Media.Animation;
using Application = System.Windows.Application;

public partial class SplashScreenWindow : Window, ISplashScreen
{
    public SplashScreenWindow()
    {
        InitializeComponent();
        CloseStoryboard.Completed += OnAnimationCompleted;
    }

    /// <summary>
    /// The fade-out storyboard lives in the window's resources, where x:Name makes no field.
    /// </summary>
    private Storyboard CloseStoryboard => (Storyboard)Resources["CloseStoryboard"];

    private void OnAnimationCompleted(object sender, EventArgs e)
    {
        // Unhooks before closing so the handler does not stay attached to the resource storyboard
        // after the window is gone.
        CloseStoryboard.Completed -= OnAnimationCompleted;
        Close();
    }

    public void Progress(double value)
    {
        LoadProgress.Value = value;
    }
    public void CloseSplashScreen()
    {
        // The window closes later, in OnAnimationCompleted, not here.
        CloseStoryboard.Begin(this);
    }

    public void SetProgressState(bool isIndeterminate)
    {
        LoadProgress.IsIndeterminate = isIndeterminate;
    }
}
