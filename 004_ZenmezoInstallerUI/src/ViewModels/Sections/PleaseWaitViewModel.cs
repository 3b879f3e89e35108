/*
 * Section view model with no behaviour beyond the base hook.
 */
using Zenmezo.Installer.UI.ViewModels.Sections.Base;

namespace Zenmezo.Installer.UI.ViewModels.Sections;

public class PleaseWaitViewModel : SectionViewModel
{
}
