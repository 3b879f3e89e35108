/*
 * Builds the base mark scale rows for the mark scale held by the manager view model. Default rows
 * come from the mark system for the selected scale item's type. If the scale's Percentage string
 * is filled, plausible and has one ';'-separated value per default, those stored values replace
 * the defaults' values, and each row keeps the mark and info text of the default at the same
 * position. Otherwise the defaults are returned as they are. All inputs are read through the view
 * model's properties at call time, so its mark system, scale and selected item must be set before
 * GenerateBaseMarkScaleItems runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
        private MarkScaleItem MarkScaleItem => _marksScaleManagerViewModel.SelectedMarkScaleItem;

        private DataAccess.Entities.MarkScale AggregationStyle => _marksScaleManagerViewModel.MarkScale;

        public List<MarkScaleItemViewModel> GenerateBaseMarkScaleItems()
        {
            return GenerateBaseMarkScaleItems_Archive(AggregationStyle);
        }

        private List<MarkScaleItemViewModel> GenerateBaseMarkScaleItems_Archive(DataAccess.Entities.MarkScale aggregationStyle)
        {
            var returnItems = new List<MarkScaleItemViewModel>();
            // Defaults are needed in every branch: as the fallback result, for the count check,
            // and as the source of marks for stored values.
            var defaultItems = GenerateDefaultBaseMarkScaleItems();
            //If mark scale does not contain base marks yet, create those now
            if (string.IsNullOrWhiteSpace(aggregationStyle.Percentage))
            {
                returnItems = defaultItems;
            }
            else
            {
                // Stored marks are used only when they match the current mark system (one value per
                // default mark); otherwise the defaults are returned.
                if (MarkSystem.IsMarkScalePlausible(aggregationStyle) && aggregationStyle.Percentage.Split(';').Length == defaultItems.Count)
                {
                    string[] previousGrades =
                        aggregationStyle.Percentage.Split(new[] {';'});

                    // Example: Percentage "50;62.5;75" with three defaults yields three rows
                    // valued 50, 62.5 and 75, carrying the first, second and third default marks.
                    // A non-numeric entry makes double.Parse throw.
                    for (int i = 0; i < previousGrades.Length; i++)
                    {
                        // Stored values are ';'-separated and written culture-invariantly.
                        double markValue = double.Parse(previousGrades[i], CultureInfo.InvariantCulture);

                        // The mark of a stored value is the default mark at the same position.
                        var retrievedMark = defaultItems[i].Mark;
                        MarkScaleItemViewModel markScaleItemViewModel =
                            new MarkScaleItemViewModel(defaultItems[i].InfoText, retrievedMark, markValue);
                        returnItems.Add(markScaleItemViewModel);
                    }
                }
                else
                {
                    Console.WriteLine("Previous grade data is incompatible with current mark system");
                    returnItems = defaultItems;
                }
            }

            returnItems.ToList().ForEach(
                delegate(MarkScaleItemViewModel markScaleItemViewModel)
                {
                    // An item counts as a base item when some default has the same mark value.
                    // Since every returned mark comes from a default item, each ordinary mark
                    // value finds a match here.
                    bool valueAlreadyExists =
                        defaultItems.Where((scaleItemViewModel => markScaleItemViewModel.Mark.Value ==
                                                                  scaleItemViewModel.Mark.Value)).Any();
                    markScaleItemViewModel.IsBaseItem = valueAlreadyExists;
                });

            return returnItems;
        }

        public List<MarkScaleItemViewModel> GenerateDefaultBaseMarkScaleItems()
        {
            var returnItems =
                MarkSystem.LoadDefaultMarksScale(MarkScaleItem.MarkScaleType);

            returnItems.ToList().ForEach(
                markScaleItemViewModel =>
                {
                    // Default rows start as non-base; the method above sets the flag afterwards.
                    markScaleItemViewModel.IsBaseItem = false;
                }
            );

            return returnItems;
        }
    }
}
