/*
 * Code-behind of a dialog that closes itself when a CloseWindowMessage names its own DataContext.
 */
using System;
using Zenmezo.Messages;
using DevExpress.Mvvm;

namespace Zenmezo.Dialogs
{
    /// <summary>
    /// Interaction logic for EditAbsenceWindow.xaml
    /// </summary>
    public partial class EditAbsenceWindow
    {
        public EditAbsenceWindow()
        {
            InitializeComponent();
            Messenger.Default.Register<CloseWindowMessage>(this, m =>
            {
                // Every registered window receives the broadcast, so only the one whose view model
                // matches closes.
                if (Object.Equals(m.WindowDataContext, DataContext))
                {
                    Close();
                }
            });
        }
    }
}
