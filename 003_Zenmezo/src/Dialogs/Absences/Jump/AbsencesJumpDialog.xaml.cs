using Cyterix.DxCore;
using Zenmezo;

namespace Zenmezo.Dialogs.Absences.Jump
{
    public partial class AbsencesJumpDialog 
    {
        public AbsencesJumpDialog()
        {
            // The title is the localized dialog title with the formatted version appended
            // directly; no separator is added here.
            Title = Properties.Resources.Window_Title_Absence_Jump + Utils.FormattedVersion;
            // Loads the XAML markup that declares the pupil selection control.
            this.InitializeComponentUsingBamlAndVisualStateManager();
        }
    }
}
