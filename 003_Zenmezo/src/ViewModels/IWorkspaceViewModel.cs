/*
 * Contract for a workspace view model with a title, an icon, commands, save support and its
 * current view.
 */
using System;
using System.Windows.Input;
using DevExpress.Mvvm;
using Zenmezo.Views;

namespace Zenmezo.ViewModels
{
    public interface IWorkspaceViewModel
    {
        string Title { get; }

        Uri Icon { get; }

        ICommand CloseCommand { get; }

        ICommand SaveCommand { get; }

        /// <summary>
        /// Unlike the other commands, this one takes the view to print as its parameter.
        /// </summary>
        DelegateCommand<IWorkspaceView> PrintCommand { get; }

        void Save();

        /// <summary>
        /// Settable, so both the view model and callers can mark it closed.
        /// </summary>
        bool Closed { get; set; }

        IWorkspaceView CurrentView { get; set; }
    }
}
