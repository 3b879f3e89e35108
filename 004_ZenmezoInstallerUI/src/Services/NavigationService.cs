/*
 * Holds the section views and switches between them on the UI dispatcher thread, pushing the
 * departed section onto a back-stack so ShowPrevious can return. Each Show method pairs one
 * section type with a transition. ChangeSection calls the target view model's OnNavigatingTo,
 * updates CurrentSection and CurrentTransition, then broadcasts SectionChangedEvent. LoadSections
 * must run before any Show call, since every lookup searches Sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Events;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;
using Zenmezo.Installer.UI.Views.Sections.Base;
using Cyterix.Wpf.Mvvm.MessengerService;

namespace Zenmezo.Installer.UI.Services;

public class NavigationService
{
    private readonly IMessenger messenger;
    private readonly SectionGenerator sectionGenerator;
    private readonly Environment environment;

    /// <summary>
    /// Null until LoadSections runs.
    /// </summary>
    public List<SectionView> Sections { get; private set; }
    public SectionView CurrentSection { get; private set; }

    public TransitionType CurrentTransition { get; private set; }

    /// <summary>
    /// Types of previously shown sections, most recent on top.
    /// </summary>
    private readonly Stack<SectionType> history = new();
    public bool IsHistoryEmpty => !history.Any();

    public NavigationService(IMessenger messenger, SectionGenerator sectionGenerator, Environment environment)
    {
        this.messenger = messenger;
        this.sectionGenerator = sectionGenerator;
        this.environment = environment;
    }
    
    public void LoadSections()
    {
        Sections = sectionGenerator.GetSections();
    }

    public void ShowCancelled()
    {
        ChangeSection(SectionType.Cancelled, TransitionType.Fade);
    }

    public void ShowConfirmCancel()
    {
        ChangeSection(SectionType.ConfirmCancel, TransitionType.PerspectiveRotation);
    }

    public void ShowConfirmUninstallOrRepair()
    {
        ChangeSection(SectionType.ConfirmUninstallOrRepair, TransitionType.PerspectiveRotation);
    }

    public void ShowError(string errorMessage, Action retryAction = null)
    {
        // The error message and optional retry action are sent before the section change is
        // broadcast.
        messenger.Send(new ErrorEvent(errorMessage, retryAction));
        ChangeSection(SectionType.Error, TransitionType.Fade);
    }

    public void ShowLicense()
    {
        ChangeSection(SectionType.License, TransitionType.SlideAndZoom);
    }

    public void ShowInstall()
    {
        ChangeSection(SectionType.MainInstall, TransitionType.MotionBlurredZoom);
    }

    public void ShowUpgrade()
    {
        ChangeSection(SectionType.MainUpgrade, TransitionType.SlideAndZoom);
    }

    public void ShowPleaseWait()
    {
        ChangeSection(SectionType.PleaseWait, TransitionType.Fade);
    }

    public void ShowProgress(TransitionType transitionType)
    {
        ChangeSection(SectionType.Progress, transitionType);
    }

    public void ShowSuccessUninstall()
    {
        ChangeSection(SectionType.SuccessUninstall, TransitionType.Fade);
    }

    public void ShowAdvancedOptions()
    {
        ChangeSection(SectionType.AdvancedOptions, TransitionType.SlideAndZoom);
    }

    public void ShowSuccess()
    {
        ChangeSection(SectionType.Success, TransitionType.Fade);
    }

    public void ShowUninstallOrRepair(TransitionType transitionType)
    {
        ChangeSection(SectionType.UninstallOrRepair, transitionType);
    }

    public void ShowPrevious()
    {
        // Invoke runs the body synchronously on the UI thread, so callers on engine threads block
        // until it finishes.
        App.Dispatcher.Invoke(() =>
        {
            // Going back clears the shared CancelConfirmShown flag.
            environment.CancelConfirmShown = false;
            // Pops the last section; with empty history it re-shows the current one, and with no
            // current section nothing happens. Example: MainInstall, then License, then back
            // returns to MainInstall.
            SectionType? sectionType = history.Any() ? history.Pop() : CurrentSection?.SectionType;

            if (sectionType.HasValue)
            {
                // Unlike ChangeSection, this skips OnNavigatingTo, pushes nothing and always
                // fades. First throws if no view has that type.
                CurrentSection = Sections.First(x => x.SectionType == sectionType);
                CurrentTransition = TransitionType.Fade;
                messenger.Send(new SectionChangedEvent());
            }
        });
    }

    private void ChangeSection(SectionType sectionType, TransitionType transitionType)
    {
        App.Dispatcher.Invoke(() =>
        {
            if (CurrentSection is not null)
            {
                // Asking for the section already shown returns early: no history entry, no hook
                // call, no event.
                if (CurrentSection.SectionType == sectionType)
                    return;

                history.Push(CurrentSection.SectionType);
            }

            // First throws if no view has this type, and fails if LoadSections has not run.
            SectionView section = Sections.First(x => x.SectionType == sectionType);
            ((SectionViewModel)section.DataContext).OnNavigatingTo();
            // The view model hook above runs before the section becomes current.
            CurrentSection = section;
            CurrentTransition = transitionType;
            messenger.Send(new SectionChangedEvent());
        });
    }
}
