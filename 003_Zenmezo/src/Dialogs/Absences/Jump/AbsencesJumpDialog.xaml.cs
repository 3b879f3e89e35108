using Cyterix.DxCore;
using Zenmezo;

namespace Zenmezo.Dialogs.Absences.Jump
{
    public partial class AbsencesJumpDialog 
    {
        public AbsencesJumpDialog()
        {
            // The title is the localized dialog title with the program version appended.
            Title = Properties.Resources.Window_Title_Absence_Jump + " " + typeof(App).Assembly.GetName().Version.ToString(3);
            // Loads the XAML markup that declares the pupil selection control.
            this.InitializeComponentUsingBamlAndVisualStateManager();
        }
    }
}
