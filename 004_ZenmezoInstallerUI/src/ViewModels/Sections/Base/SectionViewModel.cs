/*
 * Base for section view models; NavigationService calls OnNavigatingTo before showing each one.
 */
using Cyterix.Wpf.Mvvm.ViewModels;

namespace Zenmezo.Installer.UI.ViewModels.Sections.Base;

public abstract class SectionViewModel : ViewModelBase
{
    public virtual void OnNavigatingTo()
    {
    }
}
