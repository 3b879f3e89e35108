/*
 * Expands base mark rows into finer rows spaced by the selected output step, then can overlay
 * scores and percentages stored on the mark scale. GetDetailedItemsFromBaseItems does the
 * generation, reading the step, config, mark system and score service from the shared view model
 * at call time, and builds each row through MarkScaleItemFactory. GetDetailedItemsFromTemplate
 * runs that generation first and patches the result by position.
 */
using Zenmezo.ViewModels.Marks;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zenmezo.Services.Marks
{
    public class DetailedMarkScaleItemFactory
    {
        private readonly MarkScaleItemFactory _markScaleItemFactory;
        private readonly MarksScaleManagerViewModel _viewModel;

        /// <summary>
        /// These properties read the view model on every access, so a changed selection takes
        /// effect on the next call without rebuilding the factory.
        /// </summary>
        private Common.MarkScaleOutputItem MarkScaleOutputItem => _viewModel.SelectedMarkScaleOutputItem;

        private DataAccess.Entities.MarkSystemConfig MarkSystemConfig => _viewModel.MarkSystemConfig;

        private Utils.Marks.MarkSystemBase MarkSystemUtil => _viewModel.MarkSystem;

        private MarkScoreService MarkScoreService => _viewModel.MarkScoreService;

        private DataAccess.Entities.MarkScale MarkScale => _viewModel.MarkScale;

        public DetailedMarkScaleItemFactory(MarksScaleManagerViewModel marksScaleManagerViewModel, MarkScaleItemFactory markScaleItemFactory)
        {
            _markScaleItemFactory = markScaleItemFactory;
            _viewModel = marksScaleManagerViewModel;
        }

        public List<MarkScaleItemViewModel> GetDetailedItemsFromBaseItems(List<MarkScaleItemViewModel> baseItems)
        {
            var detailedItems = new List<MarkScaleItemViewModel>();

            // Integer truncation makes this about 1080 divided by the step. A step of 500 gives
            // 4147 and then 2, and any step above 1080 gives 0, which returns the base rows
            // unchanged.
            var number = (int)((1920 * 1080) / MarkScaleOutputItem.Value) / 1920;
            if (number == 0) return baseItems;

            // Only base rows at indexes 1, 5, 9 and so on are expanded, and isLastItem holds only
            // when one of these is the final index.
            for (int i = 1; i < baseItems.Count; i += 4)
            {
                var isLastItem = i == baseItems.Count - 1;
                var isFirstItem = i == 1;

                var baseItem = baseItems[i];
                double baseValue = baseItem.Mark.Value;
                // The counter restarts for each base row and grows only for rows that pass both
                // filters, so skipped offsets add nothing.
                var markScoreToDisplay = 1;
                // Offsets step by two from -number, so number 2 gives -2, 0, 2. An odd number
                // never reaches 0, so the first and last branches below are taken only when number
                // is even.
                for (int j = -number; j <= number; j += 2)
                {
                    double newValueToGenerate = baseValue + j * MarkScaleOutputItem.Value;
                    double newValueMod = Math.Round(newValueToGenerate % 1000, 10);
                    double checkValue = MarkSystemConfig.IsFirstItemTrend ? 314 : 500;
                    // Offset 0 always passes. Negative offsets are dropped when the value modulo
                    // 1000 is at or below checkValue, and positive ones when it is above, unless
                    // the value is exactly 13.
                    if (newValueToGenerate != 13 && (j < 0 && newValueMod <= checkValue || j > 0 && newValueMod > checkValue))
                        continue;

                    // The ends swap when the system is reversed, so the range check below compares
                    // against the low end and the high end in value order.
                    var lowerBoundMarkScale = !MarkSystemUtil.IsReversed ? MarkSystemUtil.GetMinMarkValue() : MarkSystemUtil.GetMaxMarkValue();
                    var upperBoundMarkScale = !MarkSystemUtil.IsReversed ? MarkSystemUtil.GetMaxMarkValue() : MarkSystemUtil.GetMinMarkValue();
                    if (newValueToGenerate + 313 < lowerBoundMarkScale || newValueToGenerate > upperBoundMarkScale + 499)
                        continue;

                    var displayValue = MarkSystemUtil.MarkValueToString(newValueToGenerate, true);
                    if (isFirstItem && j == 0)
                    {
                        markScoreToDisplay += number;
                        if (MarkSystemConfig.IsFirstItemTrend || MarkScaleOutputItem.Value == 1)
                        {
                            markScoreToDisplay += 1;
                        }
                    }
                    else if (isLastItem && j == 0)
                    {
                        markScoreToDisplay += number + 2;
                        if (MarkSystemConfig.IsFirstItemTrend)
                        {
                            if (MarkScaleOutputItem.Value != 1)
                            {
                                markScoreToDisplay -= 2;
                            }
                        }
                    }
                    else
                    {
                        markScoreToDisplay += 4;
                    }

                    // The percentage comes from the running counter. For example, a middle row
                    // with number 2 and every offset kept yields counters 5, 9 and 13.
                    var percentage = MarkScoreService.ScoreToPercentage(markScoreToDisplay);

                    // Offset 0 adds zero to baseValue, so that row compares equal and is flagged
                    // as the base row.
                    var isTheBaseItem = newValueToGenerate == baseItem.Mark.Value;

                    var detailedMarkScaleItem = _markScaleItemFactory.CreateNewMarkScaleItem(newValueToGenerate, displayValue,
                        percentage, isTheBaseItem);

                    detailedItems.Add(detailedMarkScaleItem);
                }
            }

            return detailedItems;
        }

        public List<MarkScaleItemViewModel> GetDetailedItemsFromTemplate(List<MarkScaleItemViewModel> baseItems)
        {
            // Template values replace generated ones only when both strings are present and the
            // value list has exactly as many entries as there are generated rows.
            var detailedItems = GetDetailedItemsFromBaseItems(baseItems);
            if (string.IsNullOrWhiteSpace(MarkScale.DetailedValue) || string.IsNullOrWhiteSpace(MarkScale.DetailedPercentage))
            {
                return detailedItems;
            }

            var baseItemsFromTemplate = MarkScale.DetailedValue.Split(';').ToList();
            var detailedItemsFromTemplate = MarkScale.DetailedPercentage.Split(';').ToList();

            if (baseItemsFromTemplate.Count != detailedItems.Count)
            {
                return detailedItems;
            }

            for (int i = 0; i < baseItemsFromTemplate.Count; i++)
            {
                var newValue = Convert.ToDouble(baseItemsFromTemplate[i], CultureInfo.InvariantCulture);
                var percentage = Convert.ToDouble(detailedItemsFromTemplate[i], CultureInfo.InvariantCulture);

                var item = detailedItems[i];
                // Only Percentage and Score are overwritten; each row's Mark keeps its generated
                // value.
                item.Percentage = percentage;
                item.Score = newValue;
            }

            return detailedItems;
        }
    }
}
