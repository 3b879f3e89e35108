using System;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.Common;
using Zenmezo.Extensions;
using Zenmezo.ViewModels.Marks;

namespace Zenmezo.Services.Marks.Archive
{
    //ARCHIVE CLASS
    public class BaseMarkScaleListGenerator
    {
        private readonly MarksScaleManagerViewModel _marksScaleManagerViewModel;

        public BaseMarkScaleListGenerator(MarksScaleManagerViewModel marksScaleManagerViewModel)
        {
            _marksScaleManagerViewModel = marksScaleManagerViewModel;
        }

        private Utils.Marks.MarkSystemBase MarkSystem => _marksScaleManagerViewModel.MarkSystem;
        private MarkScaleItem MarkScaleItem => _marksScaleManagerViewModel.MarkScaleItem;
        private string ND => _marksScaleManagerViewModel.ND;

        private DataAccess.Entities.MarkScale AggregationStyle => _marksScaleManagerViewModel.AggregationStyle;

        public List<MarkScaleItemViewModel> GenerateBaseMarkScaleItems()
        {
            return GenerateBaseMarkScaleItems_Archive(AggregationStyle);
        }

        private List<MarkScaleItemViewModel> GenerateBaseMarkScaleItems_Archive(DataAccess.Entities.MarkScale aggregationStyle)
        {
            var returnItems = new List<MarkScaleItemViewModel>();
            // Built up front because the duplicate check below compares every returned item
            // against these defaults.
            var defaultItems = GenerateDefaultBaseMarkScaleItems();
            //If mark scale does not contain base marks yet, create those now
            if (string.IsNullOrWhiteSpace(aggregationStyle.AggregationStyleItems))
            {
                returnItems = defaultItems;
            }
            else
            {
                // Stored marks are used only when they match the current mark system; otherwise
                // the defaults are returned.
                if (MarkSystem.SelectedMarkSystemValuesContainData(aggregationStyle))
                {
                    string[] previousGrades =
                        aggregationStyle.AggregationStyleItems.Split(new[] {';'});

                    for (int i = 0; i < previousGrades.Length; i++)
                    {
                        // Stored values are ';'-separated and parsed with the comma-localized
                        // conversion.
                        double markValue = previousGrades[i].ToDoubleFromCommaLocalized();
                        if (MarkScaleItem.SelectedMarkSystemDescending != aggregationStyle.MarkSystemDescending)
                        {
                            // When the stored descending flag differs from the current selection,
                            // the value is mirrored about 5, so 1 becomes 4.
                            markValue = (6 - 1) - markValue;
                        }

                        // Keys are 1-based positions in the stored list, and the displayed mark
                        // name comes from the key rather than the stored value.
                        int key = i + 1;
                        string markString =
                            MarkScaleOutputItem.MarkAsString(MarkSystem, key);
                        string trendValueString = string.Format($"{markString}{DoubleExtensions.DecimalSeparator}{ND}");
                        var retrievedMark = new ViewModels.Marks.Mark();
                        retrievedMark.Key = key;
                        retrievedMark.HasNumericValue = true;
                        retrievedMark.GradeName = markString;
                        MarkScaleItemViewModel markScaleItemViewModel =
                            new MarkScaleItemViewModel(trendValueString, retrievedMark, markValue);
                        returnItems.Add(markScaleItemViewModel);
                    }
                }
                else
                {
                    Console.WriteLine("Previous grade data is incompatible with current mark system");
                    returnItems = defaultItems;
                }
            }

            // Every item, including the defaults themselves, is flagged when its value equals some
            // default value, so a default list comes back fully flagged.
            returnItems.ToList().ForEach(
                delegate(MarkScaleItemViewModel markScaleItemViewModel)
                {
                    bool valueAlreadyExists =
                        defaultItems.Where((scaleItemViewModel => markScaleItemViewModel.MarkAsDouble ==
                                                                  scaleItemViewModel.MarkAsDouble)).Any();
                    markScaleItemViewModel.IsDuplicateEntry = valueAlreadyExists;
                });

            return returnItems;
        }

        public List<MarkScaleItemViewModel> GenerateDefaultBaseMarkScaleItems()
        {
            var returnItems =
                MarkScaleItem.WriteBaseMarkScaleItemsFromTemplate(MarkSystem, MarkScaleItem.SelectedMarkSystemDescending);

            // The template items are reset to non-duplicate before use.
            returnItems.ToList().ForEach(
                markScaleItemViewModel =>
                {
                    markScaleItemViewModel.IsDuplicateEntry = false;
                }
            );

            return returnItems;
        }
    }
}
