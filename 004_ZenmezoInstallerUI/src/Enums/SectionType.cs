/*
 * Names each installer screen and binds it, through ViewType and ViewModelType attributes, to the
 * view class and view model class that implement it, so the pair can be resolved from the enum
 * value alone. Adding a screen means adding a member with both attributes. Members take implicit
 * values in declaration order, from Cancelled at 0 through AdvancedOptions at 12, so inserting a
 * member in the middle shifts every later value.
 */
using Zenmezo.Installer.UI.Attributes;
using Zenmezo.Installer.UI.ViewModels.Sections;
using Zenmezo.Installer.UI.Views.Sections;

// ReSharper disable once CheckNamespace

namespace Zenmezo.Installer.UI.Enums
{
    public enum SectionType
    {
        [ViewType(typeof(CancelledView))]
        [ViewModelType(typeof(CancelledViewModel))]
        Cancelled,

        [ViewType(typeof(ConfirmCancelView))]
        [ViewModelType(typeof(ConfirmCancelViewModel))]
        ConfirmCancel,

        [ViewType(typeof(ConfirmUninstallOrRepairView))]
        [ViewModelType(typeof(ConfirmUninstallOrRepairViewModel))]
        ConfirmUninstallOrRepair,

        [ViewType(typeof(ErrorView))]
        [ViewModelType(typeof(ErrorViewModel))]
        Error,

        [ViewType(typeof(LicenseView))]
        [ViewModelType(typeof(LicenseViewModel))]
        License,

        [ViewType(typeof(MainInstallView))]
        [ViewModelType(typeof(MainInstallViewModel))]
        MainInstall,

        [ViewType(typeof(MainUpgradeView))]
        [ViewModelType(typeof(MainUpgradeViewModel))]
        MainUpgrade,

        [ViewType(typeof(PleaseWaitView))]
        [ViewModelType(typeof(PleaseWaitViewModel))]
        PleaseWait,

        [ViewType(typeof(ProgressView))]
        [ViewModelType(typeof(ProgressViewModel))]
        Progress,

        [ViewType(typeof(SuccessUninstallView))]
        [ViewModelType(typeof(SuccessUninstallViewModel))]
        SuccessUninstall,

        [ViewType(typeof(SuccessView))]
        [ViewModelType(typeof(SuccessViewModel))]
        Success,

        [ViewType(typeof(UninstallOrRepairView))]
        [ViewModelType(typeof(UninstallOrRepairViewModel))]
        UninstallOrRepair,

        /// <summary>
        /// AdvancedOptions is last at value 12, so members appended after it leave existing values
        /// unchanged.
        /// </summary>
        [ViewType(typeof(AdvancedOptionsView))]
        [ViewModelType(typeof(AdvancedOptionsViewModel))]
        AdvancedOptions
    }
}
