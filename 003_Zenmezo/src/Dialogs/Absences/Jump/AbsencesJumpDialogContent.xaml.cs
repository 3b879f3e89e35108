/*
 * Code-behind for the absence jump dialog's content, whose construction only loads its markup
 * through the shared initializer.
 */
using System.Windows.Controls;
using Cyterix.DxCore;

namespace Zenmezo.Dialogs.Absences.Jump
{
    public partial class AbsencesJumpDialogContent
    {
        public AbsencesJumpDialogContent()
        {
            this.InitializeComponentUsingBamlAndVisualStateManager();
        }
        
    }
}
