/*
 * Imports pupil scores from tab-separated clipboard text and adds pupils to the test set.
 * ImportPupilsFromClipboard has ValidateColumnLayout map the header row to column positions. It
 * then matches each data row to a test item by pupil full name, writes the score and marks the
 * item dirty. Failures are gathered in local flags and lists and reported in one message box at
 * the end. AddPupilToTestSet, and AddAllPupils through it, move pupils from missingPupils into
 * testItems and deletablePupils, raising change notices for the bound lists.
 */
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

namespace Zenmezo.ViewModels.Marks
{
    public partial class TestSetWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Extracts values from clipboard and populates score and score percentage of the test items
        /// </summary>
        private void ImportPupilsFromClipboard()
        {
            // Any exception in the import, such as a data row with fewer cells than a needed
            // column index, lands in the catch below. Scores already written to earlier rows stay
            // written, and no change notice is raised for them.
            try
            {
                var duplicatesFound = false;
                var anyFailed = false;
                var notFound = false;
                var percentageIgnored = false;
                var failedCount = 0;
                var duplicateNames = new List<string>();
                var notFoundLines = new List<string>();
                // Without Unicode text on the clipboard the method returns silently and changes
                // nothing.
                var iDataObject = Clipboard.GetDataObject();
                if (iDataObject == null ||
                    !iDataObject.GetDataPresent(DataFormats.UnicodeText))
                {
                    return;
                }
                var tsv = (string)iDataObject.GetData(DataFormats.UnicodeText);
                if (tsv == null)
                {
                    return;
                }

                // Splits on each character of Environment.NewLine separately, so a CR LF pair
                // leaves an empty entry between lines, which the blank-line check below skips.
                var lines = tsv.Split(Environment.NewLine.ToCharArray());
                var firstLine = lines.First();
                // Splitting on '\r' as well as tab keeps a stray carriage return out of the last
                // header cell, so header names still match exactly.
                var header = new List<string>(firstLine.Split('\r', '\t'));
                // Each out index is -1 when its column is absent. A non-blank return is an error
                // text for the user.
                var validationStatus = ValidateColumnLayout(header, out var idIndex, out var nameIndex, out var scoreIndex, out var percentageIndex, out var sittingIndex);

                if (!string.IsNullOrWhiteSpace(validationStatus))
                {
                    // A bad header stops the import before any test item is touched.
                    var x = MessageBox.Show(validationStatus, Strings.XSeeBelowForAvailableClipboardItems, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                foreach (var line in lines)
                {
                    // Lines are compared by value, so any later line whose text equals the header
                    // line is skipped too.
                    if (line == lines.First())
                    {
                        continue;
                    }
                    var sitting = string.Empty;
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        continue;
                    }
                    var splitLine = line.Split('\r', '\t');
                    // Names are cut to 100 characters and ids to 50. Whitespace-only cells become
                    // empty strings.
                    var clipBoardName = ValidateLength(splitLine[nameIndex].Trim(), 100);
                    var clipBoardId = ValidateLength(splitLine[idIndex].Trim(), 50);
                    // Rows are matched only on the pupil's full name; the id cell is used only in
                    // the failure report.
                    var candidates = testItems.Where(x => x.PupilFullName == clipBoardName).ToList();

                    // Two or more test items sharing the name count as a failure, and the name is
                    // recorded once for this row.
                    if (candidates.Count > 1)
                    {
                        anyFailed = true;
                        duplicatesFound = true;
                        failedCount += 1;
                        duplicateNames.Add(candidates.First().PupilFullName);
                    }
                    else if (!candidates.Any())
                    {
                        anyFailed = true;
                        notFound = true;
                        failedCount += 1;
                        // The report line for an unmatched row is the id and the name joined by a
                        // separator.
                        notFoundLines.Add(string.Concat(clipBoardId, Strings._s_, clipBoardName));
                    }
                    else
                    {
                        var finalItem = candidates.FirstOrDefault();

                        if (!IsMarksScaleManagerUsed)
                        {
                            // Without the mark scale the percentage column gives the score. A
                            // value that is no number resets the score to 0 rather than keeping
                            // the old one.
                            if (double.TryParse(splitLine[percentageIndex], out _))
                            {
                                if (!string.IsNullOrEmpty(splitLine[percentageIndex]))
                                {
                                    finalItem.Score = double.Parse(splitLine[percentageIndex]);
                                }
                            }
                            else
                            {
                                finalItem.Score = 0;
                            }
                        }
                        else if (double.TryParse(splitLine[scoreIndex], out var score))
                        {
                            // Setting the score calculates the mark through the mark scale.
                            finalItem.Score = score;
                            // In this branch the percentage column is never read. If it is
                            // present, the row is still scored, but the summary dialog is forced
                            // to appear with the already-scored note.
                            if (percentageIndex >= 0)
                            {
                                percentageIgnored = true;
                                anyFailed = true;
                            }
                        }
                        else
                        {
                            // A score cell that is no number clears both the score and the shown
                            // mark.
                            finalItem.Score = 0;
                            finalItem.MarkDisplayValue = string.Empty;
                        }

                        if (sittingIndex >= 0)
                        {
                            sitting = splitLine[sittingIndex];
                        }

                        // Only matched rows are marked dirty.
                        finalItem.IsDirty = true;
                    }
                }
                // One change notice after the loop refreshes the bound list for all rows at once.
                RaisePropertyChanged(() => TestItemViewModels);
                if (anyFailed)
                {
                    var stringBuilder = new StringBuilder();
                    // failedCount only counts duplicate and unmatched rows. When the only issue is
                    // an ignored percentage, this count line is left out.
                    if (failedCount > 0)
                    {
                        stringBuilder.AppendLine(string.Concat(Strings.Imported_All_Some_, failedCount.ToString(), Strings.ItemsImportSuccessful__));
                    }

                    if (duplicatesFound)
                    {
                        stringBuilder.AppendLine(Strings._nPupilNamesNotFoundInTestOrAreDupli);
                        foreach (var failed in duplicateNames)
                        {
                            stringBuilder.AppendLine(Strings.cr5spaces_Failed_Colon_ + failed);
                        }
                    }

                    if (notFound)
                    {
                        stringBuilder.AppendLine(Strings._nPupilsNotFoundInTest);
                        foreach (var failed in notFoundLines)
                        {
                            stringBuilder.AppendLine(Strings.cr5spaces_Failed_Colon_ + failed);
                        }
                    }

                    if (percentageIgnored)
                    {
                        stringBuilder.AppendLine(Strings.cr5spaces_HasAlreadyBeenScored);
                    }

                    var message = Strings.ClipBoardDataImportResult + Environment.NewLine + stringBuilder;
                    MessageBox.Show(message, Strings.ImportResult, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    // When every row matched and no percentage column was ignored, a single
                    // question-icon message appears instead of the summary.
                    MessageBox.Show(Strings.ImportQuestionText, "?Pupils deleted from your quiz", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(Strings.FailedToImportPleaseCheckTheFormatInTheSourceFileAndTryAgain, Strings.XSeeBelowForAvailableClipboardItems, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private string ValidateColumnLayout(List<string> header, out int idIndex, out int nameIndex, out int scoreIndex, out int percentageIndex, out int sittingIndex)
        {
            // Each column is found by exact, case-sensitive equality with a configured name or an
            // alternative resource name. FindIndex gives the first matching header cell.
            idIndex = header.FindIndex(x => x == Properties.Settings.Default.ImportMarksIdColumn || x == ApplicationResources.Default.ImportMarksIdColumnAlt);
            nameIndex = header.FindIndex(x => x == Properties.Settings.Default.ImportMarksNameColumn || x == ApplicationResources.Default.ImportMarksNameColumnAlt);
            scoreIndex = header.FindIndex(x => x == Properties.Settings.Default.ImportMarksScoreColumn || x == ApplicationResources.Default.ImportMarksScoreColumnAlt);
            percentageIndex = header.FindIndex(x => x == Properties.Settings.Default.ImportMarksPercentageColumn || x == ApplicationResources.Default.ImportMarksPercentageColumnAlt);
            // The sitting column's names come only from resources, not from user settings.
            sittingIndex = header.FindIndex(x => x == ApplicationResources.Default.ImportMarksSittingColumn || x == ApplicationResources.Default.ImportMarksSittingColumnAlt);
            var columnIndexes = new List<int>();

            if (idIndex >= 0)
            {
                columnIndexes.Add(idIndex);
            }

            if (nameIndex >= 0)
            {
                columnIndexes.Add(nameIndex);
            }

            if (scoreIndex >= 0)
            {
                columnIndexes.Add(scoreIndex);
            }

            if (percentageIndex >= 0)
            {
                columnIndexes.Add(percentageIndex);
            }

            if (sittingIndex >= 0)
            {
                columnIndexes.Add(sittingIndex);
            }

            // Every header cell must be a distinct recognised column. For example, "Id\tId\tName"
            // gives idIndex 0 and nameIndex 2, so 2 distinct indexes against 3 cells fails. An
            // extra unknown column fails the same way.
            if (columnIndexes.Distinct().Count() != header.Count)
            {
                return Strings.ClipBoardDataColumnHeadersAreDifferent;
            }

            // Id and name are always required. Which scoring column is required depends on whether
            // the mark scale is used.
            if (idIndex < 0 || nameIndex < 0)
            {
                return Strings.ThereIsAProblemClipBoardHeader;
            }

            if (!IsMarksScaleManagerUsed && percentageIndex < 0)
            {
                return Strings.ThereIsAProblemIdIsNotPresentInClipBoardHearer;
            }

            if (IsMarksScaleManagerUsed && scoreIndex < 0)
            {
                return Strings.ThereIsAProblemScoreIsNotPresentInClipBoardHearer;
            }

            // An empty string means the layout is valid, which the caller tests with
            // IsNullOrWhiteSpace.
            return string.Empty;
        }

        /// <summary>
        /// Null, empty or whitespace-only input gives an empty string. A longer value keeps its
        /// first maxChars characters, so a 120-character name becomes its first 100.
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

        /// <summary>
        /// Adds a new TestItemViewModel to the TestItems in the TestSet.
        /// </summary>
        private void AddPupilToTestSet(PupilViewModel pupilViewModel)
        {
            // A null pupil is ignored without raising any change notice.
            if (pupilViewModel == null)
            {
                return;
            }

            var newTestItem = new TestItem();
            newTestItem.PupilId = pupilViewModel.Pupil.Id;
            // The view model gets the current mark scale manager and flag, so scoring of the new
            // item follows the same mode as the rest of the test set.
            var newViewModel = new TestItemViewModel(this, newTestItem, MarksScaleManagerViewModel, IsMarksScaleManagerUsed);
            newViewModel.TestSet = testSet;
            newViewModel.PupilViewModel = pupilViewModel;
            newViewModel.Course = course;
            newViewModel.IsDirty = true;
            testItems.Add(newViewModel);

            // Moving the pupil from missingPupils to deletablePupils keeps each pupil in one of
            // the two lists as it joins the test.
            missingPupils.Remove(pupilViewModel);
            deletablePupils.Add(pupilViewModel);
            // Contains uses the view model's equality, so this removes an entry only if it counts
            // as equal to the fresh instance.
            if (removedItems.Contains(newViewModel))
            {
                removedItems.Remove(newViewModel);
            }

            // All three bound collections change here, so each gets its own notice.
            RaisePropertyChanged(() => TestItemViewModels);
            RaisePropertyChanged(() => MissingPupils);
            RaisePropertyChanged(() => DeletablePupils);
        }


        /// <summary>
        /// Built on first access and cached in the field; it can always execute.
        /// </summary>
        public DelegateCommand AddAllPupilsCommand => addAllPupilsCommand ?? (addAllPupilsCommand = new DelegateCommand(AddAllPupils, () => true));

        private void AddAllPupils()
        {
            // Each AddPupilToTestSet call removes the first pupil from missingPupils, which is
            // what moves this loop toward its end.
            while (missingPupils.Count > 0)
            {
                AddPupilToTestSet(missingPupils.FirstOrDefault());
            }
        }

        /// <summary>
        /// Built once on first access and cached; the pupil passed with the command goes to
        /// ConfirmRemovePupil.
        /// </summary>
        public DelegateCommand<PupilViewModel> RemovePupilFromTestSetCommand => removePupilCommand ?? (removePupilCommand = new DelegateCommand<PupilViewModel>(ConfirmRemovePupil));
    }
}
