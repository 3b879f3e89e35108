/*
 * Reads pupil rows pasted on the clipboard, shows them in a grid where the user picks rows, and
 * saves the picked pupils into the current course on a background worker. Loading the window or
 * pressing Import parses the clipboard text into PupilViewModel objects, puts them in PupilsGrid
 * as a fresh ObservableCollection and checks every row. Insert takes the checked rows and starts a
 * BackgroundWorker. The worker saves each pupil and its course link through one UnitOfWork, adds
 * the pupil to the course's Pupils list on the UI thread and reports percent progress. The Cancel
 * button, window closing and the worker's completion handler share the CancelRequested flag, which
 * decides the closing message and whether the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Zenmezo.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Popups;
using DevExpress.Xpf.Grid;

namespace Zenmezo.Dialogs
{
    /// <summary>
    /// Interaction logic for ImportPupilsWindow.xaml
    /// </summary>
    public partial class ImportPupilsWindow : DXWindow
    {
        /// <summary>
        /// The course that receives the imported pupils: its Course is linked to each saved pupil
        /// and its Pupils list gets each view model. It is set once, in the constructor.
        /// </summary>
        private readonly CourseViewModel CourseViewModel;
        /// <summary>
        /// Set by the Cancel button or by closing the window while the worker is busy. The
        /// completion handler reads and clears it to show the cancellation message instead of a
        /// success or failure message.
        /// </summary>
        private bool CancelRequested;
        /// <summary>
        /// Null until the first insert that has at least one checked pupil; each such insert
        /// creates a new worker. Cancel and closing test it for null and IsBusy.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Set to true by the worker thread after the first pupil it processes, even when nothing
        /// was stored for that pupil. It is never reset to false in this class.
        /// </summary>
        private bool _ArePupilsImported;
        public bool ArePupilsImported
        {
            get { return _ArePupilsImported; }
            set { _ArePupilsImported = value; }
        }

        public ImportPupilsWindow(CourseViewModel courseViewModel)
        {
            this.CourseViewModel = courseViewModel;
            this.InitializeComponent();
        }

        /// <summary>
        /// Parses the clipboard as soon as the window loads, so pasted rows are listed without
        /// pressing Import.
        /// </summary>
        private void ImportPupilsWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            ImportTable();
        }

        /// <summary>
        /// The first clipboard line is the header; each later non-blank line becomes a pupil only
        /// when it has both a first and a last name. For example, a header of last-name, name and
        /// gender labels gives lastNameIndex 0, nameIndex 1 and genderIndex 2, and every other
        /// index -1.
        /// </summary>
        private List<PupilViewModel> CreateRecordsFromClipboard()
        {
            var pupilViewModels = new List<PupilViewModel>();
            var iData = Clipboard.GetDataObject();
            // The text is read as UnicodeText, the format whose presence is tested; a null result
            // yields an empty list.
            if (iData != null && iData.GetDataPresent(DataFormats.UnicodeText))
            {
                var pasteData = (string)iData.GetData(DataFormats.UnicodeText);
                if (pasteData == null)
                {
                    return pupilViewModels;
                }
                // Splitting on the characters of NewLine turns each CRLF into two breaks. For
                // example "H\r\nA\r\n" gives "H", "", "A", "", and the empty entries are skipped
                // by the blank check below.
                var lines = pasteData.Split(Environment.NewLine.ToCharArray());
                var newRecords = new List<Pupil>();
                // Split always returns at least one element, so First() has a value even for an
                // empty paste.
                var itemArray = lines.First();
                // Tab is the separator when the header row holds one (a paste from a spreadsheet),
                // else semicolon; the header row and every data row are split the same way, so the
                // column indexes found here line up with the row values.
                var separator = itemArray.IndexOf('\t') >= 0 ? '\t' : ';';
                var headers = new List<string>(itemArray.Split(separator));
                var nameIndex = GetNameIndex(headers);
                var lastNameIndex = GetLastNameIndex(headers);
                var dateOfBirthIndex = GetDateOfBirthIndex(headers);
                var genderIndex = GetGenderIndex(headers);
                var emailIndex = GetEMailIndex(headers);
                var phoneIndex = GetPhoneIndex(headers);
                var letterGreetingsIndex = GetLetterGreetingsIndex(headers);
                var streetIndex = GetStreetIndex(headers);
                var zipIndex = GetZipIndex(headers);
                var cityIndex = GetCityIndex(headers);
                var countryIndex = GetCountryIndex(headers);
                var religiousDenominationIndex = GetReligiousDenominationIndex(headers);
                var commentIndex = GetCommentIndex(headers);
                foreach (var item in lines)
                {
                    // The header is skipped by comparing each line's text with the first line.
                    if (item == lines.First())
                    {
                        continue;
                    }
                    // Per-row defaults: a field whose column is absent stays null or empty, and a
                    // Contact and an Address are created for every row even when all their columns
                    // are missing.
                    DateTime? dateOfBirth = null;
                    var pupilContact = new Contact();
                    Gender? gender = null;
                    var letterGreetings = string.Empty;
                    var pupilAddress = new Address();
                    var religiousDenomination = string.Empty;
                    var comment = string.Empty;
                    var pupilLastName = string.Empty;
                    var firstName = string.Empty;
                    if (!string.IsNullOrWhiteSpace(item))
                    {
                        // Indexes come from the header row, so a data row with fewer fields than
                        // the header gets empty fields for the missing ones.
                        var parts = item.Split(separator);
                        if (parts.Length < headers.Count)
                        {
                            // Fields beyond the header's column count are never read, because
                            // every index comes from the header.
                            parts = parts.Concat(Enumerable.Repeat(string.Empty, headers.Count - parts.Length)).ToArray();
                        }
                        if (dateOfBirthIndex >= 0)
                        {
                            // Blank or unparseable dates become null rather than failing the row.
                            dateOfBirth = GetDateTime(parts[dateOfBirthIndex]);
                        }
                        if (nameIndex >= 0)
                        {
                            // The value is trimmed before truncation, so a whitespace-only name
                            // becomes empty and the row is later dropped.
                            firstName = ValidateLength(parts[nameIndex].Trim(), 150);
                        }
                        if (lastNameIndex >= 0)
                        {
                            pupilLastName = ValidateLength(parts[lastNameIndex].Trim(), 150);
                        }
                        if (emailIndex >= 0)
                        {
                            pupilContact.EMail = ValidateLength(parts[emailIndex].Trim(), 255);
                        }
                        if (phoneIndex >= 0)
                        {
                            pupilContact.PhoneNumber = ValidateLength(parts[phoneIndex].Trim(), 80);
                        }
                        if (letterGreetingsIndex >= 0)
                        {
                            letterGreetings = ValidateLength(parts[letterGreetingsIndex].Trim(), 150);
                        }
                        if (streetIndex >= 0)
                        {
                            pupilAddress.Street = ValidateLength(parts[streetIndex].Trim(), 100);
                        }
                        if (zipIndex >= 0)
                        {
                            pupilAddress.Zip = ValidateLength(parts[zipIndex].Trim(), 12);
                        }
                        if (cityIndex >= 0)
                        {
                            pupilAddress.City = ValidateLength(parts[cityIndex].Trim(), 100);
                        }
                        if (countryIndex >= 0)
                        {
                            pupilAddress.Country = ValidateLength(parts[countryIndex].Trim(), 100);
                        }
                        if (religiousDenominationIndex >= 0)
                        {
                            religiousDenomination = ValidateLength(parts[religiousDenominationIndex].Trim(), 150);
                        }
                        if (commentIndex >= 0)
                        {
                            comment = ValidateLength(parts[commentIndex].Trim(), 500);
                        }
                        // Only an exact, case-insensitive match with the localized male or female
                        // word sets a gender; any other text leaves it null.
                        if (genderIndex >= 0)
                        {
                            if (string.Equals(parts[genderIndex].Trim(), LC.MalePositive,
                                StringComparison.OrdinalIgnoreCase))
                            {
                                gender = Gender.Male;
                            }
                            if (string.Equals(parts[genderIndex].Trim(), LC.FemalePositive,
                                StringComparison.OrdinalIgnoreCase))
                            {
                                gender = Gender.Female;
                            }
                        }
                        else if (nameIndex >= 0)
                        {
                            // With no gender column the gender is derived from the first name;
                            // with no name column either it stays null, but such a row is dropped
                            // anyway for lacking a first name.
                            gender = ZenmezoService.Instance.GetGenderFromName(firstName);
                        }

                        // Both name checks must pass; every other field is optional.
                        if (!string.IsNullOrEmpty(firstName))
                        {

                            if (!string.IsNullOrEmpty(pupilLastName))
                            {
                                var pupil = new Pupil();
                                pupil.Name = firstName;
                                pupil.LastName = pupilLastName;
                                pupil.Gender = gender;
                                pupil.DateOfBirth = dateOfBirth;
                                pupil.Contact = pupilContact;
                                pupil.LetterGretting = letterGreetings;
                                pupil.Address = pupilAddress;
                                pupil.ReligiousDenomination = religiousDenomination;
                                pupil.Comment = comment;
                                newRecords.Add(pupil);
                            }
                        }
                    }
                }
                if (newRecords.Any())
                {
                    // Each pupil is wrapped in a view model tied to this dialog's course.
                    pupilViewModels.AddRange(newRecords.Select(p =>
                    {
                        var pupil = new PupilViewModel(p);
                        pupil.CurrentCourseViewModel = CourseViewModel;
                        return pupil;
                    }));
                }
            }
            return pupilViewModels;
        }

        /// <summary>
        /// Blank input returns null without parsing; otherwise DateTime.TryParse decides, and any
        /// text it rejects also gives null.
        /// </summary>
        private DateTime? GetDateTime(string dateOfBirthString)
        {
            if (string.IsNullOrWhiteSpace(dateOfBirthString))
            {
                return null;
            }
            DateTime birthDate;
            if (DateTime.TryParse(dateOfBirthString, out birthDate))
            {
                return birthDate;
            }

            return null;
        }

        /// <summary>
        /// Each header lookup returns the position of the first header equal to a localized label,
        /// ignoring case, or -1. Headers are not trimmed, so a label with a leading space does not
        /// match, and -1 leaves that field at its default.
        /// </summary>
        public int GetNameIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributeName, StringComparison.OrdinalIgnoreCase));
        }

        public int GetLastNameIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributeLastName, StringComparison.OrdinalIgnoreCase));
        }

        public int GetDateOfBirthIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributeDateOfBirth, StringComparison.OrdinalIgnoreCase));
        }

        public int GetGenderIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributeGender, StringComparison.OrdinalIgnoreCase));
        }

        public int GetEMailIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributeEMail, StringComparison.OrdinalIgnoreCase));
        }

        public int GetPhoneIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributePhone, StringComparison.OrdinalIgnoreCase));
        }

        public int GetLetterGreetingsIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributeLetterGreetings, StringComparison.OrdinalIgnoreCase));
        }

        public int GetStreetIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributeStreet, StringComparison.OrdinalIgnoreCase));
        }

        public int GetZipIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributeZip, StringComparison.OrdinalIgnoreCase));
        }

        public int GetCityIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributeCity, StringComparison.OrdinalIgnoreCase));
        }

        public int GetCountryIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributeCountry, StringComparison.OrdinalIgnoreCase));
        }

        public int GetReligiousDenominationIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributeReligiousDenomination, StringComparison.OrdinalIgnoreCase));
        }

        public int GetCommentIndex(List<string> headers)
        {
            return headers.FindIndex(c => c.Equals(LC.AttributeComment, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Whitespace-only or empty input becomes an empty string; longer text is cut to maxChars.
        /// For example, "abcdef" with a limit of 4 gives "abcd".
        /// </summary>
        public string ValidateLength(string value, int maxChars)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }
            if (value.Length > maxChars)
            {
                return value.Substring(0, maxChars);
            }
            return value;
        }

        private void InsertButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (ZenmezoService.Instance.CheckRestriction())
            {
                // A restricted licence rejects the insert before any pupil is collected or any
                // worker is created.
                Messenger.Default.Send(new RestrictedActionMessage(MessageTexts.ActionNotAllowedInMiniDb));
                return;
            }

            // Only checked rows are collected; with none checked the handler does nothing and
            // shows no message.
            var newRecords = GetPupilsToBeImported();
            if (newRecords.Any())
            {
                // Both buttons stay disabled until the completion handler enables them again, so
                // no second insert or re-parse can start while the worker runs.
                ImportProgressBar.Visibility = Visibility.Visible;
                ImportProgressBar.Value = 0;
                ImportButton.IsEnabled = false;
                InsertButton.IsEnabled = false;
                // Captured by both the DoWork delegate and the completion handler; it is only
                // incremented inside the worker.
                int errors = 0;
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.DoWork += new DoWorkEventHandler(
                delegate(object s, DoWorkEventArgs args)
                {
                    // The count is held as a double so that the progress division below is done in
                    // floating point.
                    double numberOrPupils = newRecords.Count;
                    // All saves share one unit of work, which is disposed when the loop ends, is
                    // cancelled or throws.
                    using (var unitOfWork = new UnitOfWork())
                    {
                        // The first exception ends the whole loop, so the remaining pupils are not
                        // processed, and it is counted once.
                        try
                        {
                            for (var i = 0; i < newRecords.Count; i++)
                            {
                                // Cancellation is checked before each pupil; pupils handled
                                // earlier remain in the course's Pupils list.
                                if (backgroundWorker.CancellationPending)
                                {
                                    args.Cancel = true;
                                    return;
                                }
                                var pupilViewModel = newRecords[i];
                                var pupil = pupilViewModel.Pupil;
                                var course = CourseViewModel.Course;
                                if (pupil != null && course != null)
                                {
                                    unitOfWork.PupilRepository.Save(pupil);
                                    var courseToPupil = new CourseToPupil(course, pupil);
                                    unitOfWork.CourseToPupilRepository.Save(courseToPupil);
                                }
                                if (CourseViewModel.Pupils != null)
                                {
                                    // The list is bound to the UI, so it is changed on the UI
                                    // thread, even when the pupil or the course was null and
                                    // nothing was stored.
                                    Dispatcher.Invoke(() => CourseViewModel.Pupils.Add(pupilViewModel));
                                }
                                ArePupilsImported = true;
                                // Percent after pupil i+1. For example, with 3 pupils the values
                                // 33.3, 66.7 and 100 become 33, 66 and 100 through the integer
                                // cast.
                                var progressDouble = (100.0 / numberOrPupils) * (i + 1);
                                // BackgroundWorker raises ProgressChanged on the thread that
                                // started it, here the UI thread, so the progress bar can be set
                                // there directly.
                                backgroundWorker.ReportProgress((int)progressDouble);
                            }
                        }
                        catch (Exception)
                        {
                            errors++;
                        }
                    }
                });

                backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(
                    delegate(object s, ProgressChangedEventArgs args)
                    {
                        ImportProgressBar.Value = args.ProgressPercentage;
                    });

                // Runs on the UI thread and restores the controls first. A pending cancellation
                // takes priority over errors, and errors take priority over success.
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                    delegate(object o, RunWorkerCompletedEventArgs args)
                    {
                        ImportProgressBar.Visibility = Visibility.Hidden;
                        ImportProgressBar.Value = 0;
                        ImportButton.IsEnabled = true;
                        InsertButton.IsEnabled = true;
                        if (CancelRequested)
                        {
                            var result = DXMessageBox.Show(this, LC.CancellationInfo, LC.WindowTitle, MessageBoxButton.OK,
                                MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Dialog);

                            CancelRequested = false;
                            // After a cancellation the handler returns without setting
                            // DialogResult, so the dialog stays open and the user can insert again
                            // or close it.
                            return;
                        }
                        else if (errors > 0)
                        {
                            var result = DXMessageBox.Show(this, LC.MsgImportCriticalFail, LC.WindowTitle, MessageBoxButton.OK,
                                MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Dialog);
                            // The error count is reset after it is reported.
                            errors = 0;
                        }
                        else
                        {
                            var result = DXMessageBox.Show(this, LC.MsgImportSuccess, LC.WindowTitle, MessageBoxButton.OK,
                                MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Dialog);
                        }

                        // Ends the dialog with a true result after either the success or the
                        // failure message.
                        this.DialogResult = true;
                    });

                backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// While the worker is busy, Cancel only asks it to stop; because the completion handler
        /// leaves the window open after a cancellation, a second Cancel is needed to close it. In
        /// every other case it closes the dialog at once.
        /// </summary>
        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (backgroundWorker != null)
            {
                if (backgroundWorker.IsBusy)
                {
                    CancelRequested = true;
                    backgroundWorker.CancelAsync();
                }
                else
                {
                    this.DialogResult = true;
                }
            }
            else
            {
                this.DialogResult = true;
            }
        }

        private void SelectAllMenu_OnItemClick(object sender, ItemClickEventArgs e)
        {
            SelectDeselectAll(true);
        }

        private void UnselectAllMenu_OnItemClick(object sender, ItemClickEventArgs e)
        {
            SelectDeselectAll(false);
        }

        /// <summary>
        /// Sets IsChecked on every row of the grid's collection. It has no effect when the grid's
        /// source is not an ObservableCollection of PupilViewModel.
        /// </summary>
        private void SelectDeselectAll(bool selectAll)
        {
            var pupils = PupilsGrid.ItemsSource as ObservableCollection<PupilViewModel>;
            if (pupils != null)
            {
                foreach (var pupil in pupils)
                {
                    pupil.IsChecked = selectAll;
                }
            }
        }

        private void ImportButton_OnClick(object sender, RoutedEventArgs e)
        {
            ImportTable();
        }
        /// <summary>
        /// Replaces the grid's source on each call, so earlier checks and edits are dropped, and
        /// then checks every new row.
        /// </summary>
        private void ImportTable()
        {
            PupilsGrid.ItemsSource = new ObservableCollection<PupilViewModel>(CreateRecordsFromClipboard());
            SelectDeselectAll(true);
        }
        /// <summary>
        /// Returns a separate list of the checked rows, so the worker loops over a fixed set even
        /// if the grid's collection changes later. Returns an empty list when the grid has no
        /// matching source.
        /// </summary>
        private List<PupilViewModel> GetPupilsToBeImported()
        {
            var pupilsToBeImported = new List<PupilViewModel>();
            var viewModels = PupilsGrid.ItemsSource as ObservableCollection<PupilViewModel>;
            if (viewModels != null)
            {
                pupilsToBeImported = viewModels.Where(c => c.IsChecked).ToList();
            }
            return pupilsToBeImported;
        }

        /// <summary>
        /// Closing is refused while the worker is busy, and a cancellation is requested instead.
        /// The completion handler then shows the cancellation message and leaves the window open,
        /// so the user has to close it again.
        /// </summary>
        private void ImportPupilsWindow_OnClosing(object sender, CancelEventArgs e)
        {
            if (backgroundWorker != null)
            {
                if (backgroundWorker.IsBusy)
                {
                    e.Cancel = true;
                    CancelRequested = true;
                    backgroundWorker.CancelAsync();
                }
            }
        }

        private void HelpButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no main window view model is found, because of the
            // null-conditional call.
            MainWindowViewModel.TryToGetGlobalMainWindowViewModel()?.GotoHelpCommand.Execute(null);
        }
    }
}
