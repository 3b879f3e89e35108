/*
 * Wires each bootstrapper engine event (detect, plan, apply, execute progress, MSI messages and
 * errors) to a dedicated handler object supplied through the constructor, then starts detection.
 * Initialize must run once the main window exists, because it forces a native handle for that
 * window. It then stores the handle in the shared Environment as the root view handle.
 * Subscriptions are made before Detect so the handlers are attached before the engine starts
 * raising detection callbacks.
 */
using Zenmezo.Installer.UI.Services.Handlers;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zenmezo.Installer.UI.Services;

public class EventManager
{
    /// <summary>
    /// Shared state object; this class writes only its RootViewHandle.
    /// </summary>
    private readonly Environment environment;
    private readonly DetectRelatedBundleHandler detectRelatedBundleHandler;
    private readonly DetectRelatedMsiPackageHandler detectRelatedMsiPackageHandler;
    private readonly DetectPackageCompletedEventHandler detectPackageCompletedEventHandler;
    private readonly PlanPackageBeginHandler planPackageBeginHandler;
    private readonly PlanCompleteHandler planCompleteHandler;
    private readonly ApplyBeginHandler applyBeginHandler;
    private readonly ApplyCompleteHandler applyCompleteHandler;
    private readonly ExecuteProgressHandler executeProgressHandler;
    private readonly ExecuteMsiMessageHandler executeMsiMessageHandler;
    private readonly ExecuteErrorHandler executeErrorHandler;
    private readonly BootstrapperApplication bootstrapper;

    public EventManager(Environment environment, DetectRelatedBundleHandler detectRelatedBundleHandler, DetectRelatedMsiPackageHandler detectRelatedMsiPackageHandler, DetectPackageCompletedEventHandler detectPackageCompletedEventHandler, PlanPackageBeginHandler planPackageBeginHandler,
        PlanCompleteHandler planCompleteHandler, ApplyBeginHandler applyBeginHandler, ApplyCompleteHandler applyCompleteHandler, ExecuteProgressHandler executeProgressHandler, ExecuteMsiMessageHandler executeMsiMessageHandler, ExecuteErrorHandler executeErrorHandler)
    {
        this.environment = environment;
        this.detectRelatedBundleHandler = detectRelatedBundleHandler;
        this.detectRelatedMsiPackageHandler = detectRelatedMsiPackageHandler;
        this.detectPackageCompletedEventHandler = detectPackageCompletedEventHandler;
        this.planPackageBeginHandler = planPackageBeginHandler;
        this.planCompleteHandler = planCompleteHandler;
        this.applyBeginHandler = applyBeginHandler;
        this.applyCompleteHandler = applyCompleteHandler;
        this.executeProgressHandler = executeProgressHandler;
        this.executeMsiMessageHandler = executeMsiMessageHandler;
        this.executeErrorHandler = executeErrorHandler;
        bootstrapper = App.Current;
    }

    public void Initialize()
    {
        // Must precede Detect so no detection callback is raised while its handler is still
        // unattached.
        SetupEvents();
        bootstrapper.Engine.Detect();
        // EnsureHandle creates the native handle even if the window has not been shown yet. The
        // null-forgiving operator assumes MainWindow is already set.
        var handle = new System.Windows.Interop.WindowInteropHelper(App.Current.MainWindow!).EnsureHandle();
        environment.RootViewHandle = handle;
    }

    /// <summary>
    /// Each lambda drops the sender and passes only the event args to its handler. Calling this a
    /// second time adds duplicate subscriptions, so every handler would then run twice per event.
    /// </summary>
    public void SetupEvents()
    {
        bootstrapper.DetectRelatedBundle += (sender, e) => detectRelatedBundleHandler.Handle(e);
        bootstrapper.DetectRelatedMsiPackage += (sender, e) => detectRelatedMsiPackageHandler.Handle(e);
        bootstrapper.DetectPackageComplete += (sender, e) => detectPackageCompletedEventHandler.Handle(e);
        bootstrapper.PlanPackageBegin += (sender, e) => planPackageBeginHandler.Handle(e);
        bootstrapper.PlanComplete += (sender, e) => planCompleteHandler.Handle(e);
        bootstrapper.ApplyBegin += (sender, e) => applyBeginHandler.Handle(e);
        bootstrapper.ApplyComplete += (sender, e) => applyCompleteHandler.Handle(e);
        bootstrapper.ExecuteProgress += (sender, e) => executeProgressHandler.Handle(e);
        bootstrapper.ExecuteMsiMessage += (sender, e) => executeMsiMessageHandler.Handle(e);
        // The engine's Error event goes to the execute-error handler like the others.
        bootstrapper.Error += (sender, e) => executeErrorHandler.Handle(e);
    }
}
