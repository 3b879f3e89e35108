/*
 * Lets the user edit install options on a working copy and commit them to the shared Environment.
 * Each time the section is opened, AdvancedOptions is rebuilt from the last saved options, so
 * edits left by Cancel are dropped on the next visit. Choosing a folder checks Modify rights
 * before accepting it. Saving checks free space on the target drive, copies the directory and
 * portable flag into Environment, and returns to the previous section.
 */
#region using directives

using System;
using System.ComponentModel;
using System.IO;
using System.Security.AccessControl;
using System.Windows;
using System.Windows.Input;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Helpers;
using Zenmezo.Installer.UI.Models;
using Zenmezo.Installer.UI.Properties;
using Zenmezo.Installer.UI.Services;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using Cyterix.Wpf.Mvvm.MessengerService;

#endregion

namespace Zenmezo.Installer.UI.ViewModels.Sections
{
  public class AdvancedOptionsViewModel : SectionViewModel
  {
    #region Dependencies
    private readonly IMessenger messenger;
    private readonly DirectoryAccessService directoryAccessService;
    private readonly NavigationService navigationService;
    #endregion

    #region Properties & Indexers
    public Environment Environment
    {
      get => Get<Environment>();
      set => Set(value);
    }

    /// <summary>
    /// Last committed options. OnEnvironmentPropertyChanged keeps its directory in step with
    /// Environment.InstallDirectory, and Save replaces it.
    /// </summary>
    private AdvancedOptions currentAdvancedOptions;

    public AdvancedOptions AdvancedOptions
    {
      get => Get<AdvancedOptions>();
      set => Set(value);
    }

    public bool IsDirectoryAccessError
    {
      get => Get<bool>();
      set => Set(value);
    }
    #endregion

    #region Commands
    public ICommand CancelCommand => GetCommand(Cancel);
    public ICommand SaveCommand => GetCommand(Save);
    public ICommand SelectDirectoryCommand => GetCommand(PerformSelectDirectory);
    #endregion

    #region Constructors
    public AdvancedOptionsViewModel(IMessenger messenger, Environment environment,
      DirectoryAccessService directoryAccessService, AdvancedOptions advancedOptions,
      NavigationService navigationService)
    {
      Environment = environment;
      this.currentAdvancedOptions = advancedOptions;
      // Keeps currentAdvancedOptions following install directory changes made anywhere in
      // Environment, including the one Save makes.
      Environment.PropertyChanged += OnEnvironmentPropertyChanged;
      this.messenger = messenger;
      this.directoryAccessService = directoryAccessService;
      this.navigationService = navigationService;
    }
    #endregion

    #region Methods
    private void OnEnvironmentPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(Environment.InstallDirectory))
      {
        this.currentAdvancedOptions.InstallDirectory = Environment.InstallDirectory;
      }
    }

    private void PerformSelectDirectory()
    {
      var dialog = new FolderBrowserDialog();

      // Closing or cancelling the dialog leaves the current directory unchanged.
      if (dialog.ShowDialog() != DialogResult.OK)
        return;

      // A folder without Modify rights is rejected after the message box, so the previous
      // directory stays in place.
      if (!HasDirectoryAccess(dialog.SelectedPath))
        return;

      OnDirectorySelected(dialog.SelectedPath);
    }

    private void OnDirectorySelected(string path)
    {
      // A folder that already has content gets a product subfolder, for example C:\Tools becomes
      // C:\Tools\Zenmezo Neo.
      if (!DirectoryHelper.IsDirectoryEmpty(path))
      {
        path = $"{path}\\Zenmezo Neo";
      }

      AdvancedOptions.InstallDirectory = path;
    }

    private bool HasDirectoryAccess(string directoryPath)
    {
      // Modify is the right required; the result is negated once so the message box and the return
      // value share it.
      var hasNoAccess = !this.directoryAccessService.HasAccess(directoryPath, FileSystemRights.Modify);

      if (hasNoAccess)
      {
        MessageBox.Show(
          string.Format("You don't have enough permissions to install {0} in the selected directory '{1}'.",
            "Zenmezo Neo", directoryPath),
          "Notification", MessageBoxButton.OK, MessageBoxImage.Hand);
      }

      return !hasNoAccess;
    }

    private bool Validate()
    {
      // Free space is checked on the drive root, so C:\Tools\App tests C:\, against the 200 MB
      // named in the message below.
      if (!DirectoryHelper.HasEnoughFreeSpace(Path.GetPathRoot(AdvancedOptions.InstallDirectory), 200))
      {
        MessageBox.Show(string.Format(
            "The selected directory does not have enough space for this installation.{0}{0}{1} requires at least {2} MB free space.",
            System.Environment.NewLine, "Zenmezo Neo", 200),
          "Notification", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }

    private void Cancel()
    {
      this.navigationService.ShowPrevious();
    }

    private void Save()
    {
      if (!Validate())
        return;

      Environment.InstallDirectory = AdvancedOptions.InstallDirectory;
      Environment.IsPortableInstallation = AdvancedOptions.IsPortableInstallation;
      // The edited copy becomes the saved options, so the next OnNavigatingTo clones from it.
      this.currentAdvancedOptions = AdvancedOptions;

      this.navigationService.ShowPrevious();
    }

    public override void OnNavigatingTo()
    {
      // Bindings edit a clone, so Cancel only has to navigate back to discard changes.
      AdvancedOptions = AdvancedOptions.From(currentAdvancedOptions);
    }

    #endregion
  }
}
