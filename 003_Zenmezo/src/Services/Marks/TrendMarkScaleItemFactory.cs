/*
 * Derives trend mark scale rows from base rows. Each base mark yields a lower and a higher mark,
 * offset by the mark system's configured TrendValue, and each gets a computed trend score.
 * GetTrendItemsFromTemplate builds that list first. Then, when the mark scale has stored
 * DetailedValue and DetailedPercentage strings whose entry count matches, it overwrites each row's
 * Score and Percentage by position. Mark system and scale are read live from the manager view
 * model, and row objects are created through the injected MarkScaleItemFactory.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zenmezo.Common;
using Zenmezo.ViewModels.Marks;
using static Zenmezo.Utils.Marks.MarkSystemTypeIds;

namespace Zenmezo.Services.Marks
{
    public class TrendMarkScaleItemFactory
    {
        private readonly MarksScaleManagerViewModel _marksScaleManagerViewModel;
        private readonly MarkScaleItemFactory _markScaleItemFactory;

        public TrendMarkScaleItemFactory(MarksScaleManagerViewModel marksScaleManagerViewModel,
            MarkScaleItemFactory markScaleItemFactory)
        {
            _marksScaleManagerViewModel = marksScaleManagerViewModel;
            _markScaleItemFactory = markScaleItemFactory;
        }

        private MarkScaleOutputItem MarkScaleOutputItem => _marksScaleManagerViewModel.SelectedMarkScaleOutputItem;
        private Utils.Marks.MarkSystemBase MarkSystem => _marksScaleManagerViewModel.MarkSystem;
        private MarkScoreService MarkService => _marksScaleManagerViewModel.MarkScoreService;
        private DataAccess.Entities.MarkScale AggregationStyle => _marksScaleManagerViewModel.MarkScale;


        public List<MarkScaleItemViewModel> GetTrendItemsFromBaseItems(List<MarkScaleItemViewModel> baseItems)
        {
            var returnItems = new List<MarkScaleItemViewModel>();

            // Output is ordered by base item, lower candidate first, so n base items give at most
            // 2n rows. For example, base 4 with TrendValue 0.25 gives 3.75 and then 4.25.
            for (int i = 0; i < baseItems.Count; i++)
            {
                bool lastMarkCheck = i == baseItems.Count - 1;
                var currentMarkItem = baseItems[i];

                var currentLGRD = currentMarkItem.Mark.Value;
                for (int j = -1; j <= 1; j = j + 2)
                {
                    var markValue = currentLGRD + j * MarkSystem.MarkSystemConfig.TrendValue;
                    // For the four listed mark system types the cap is BestMark; all other types
                    // use GetMaxMarkValue.
                    var maxMarkValue = MarkSystem.MarkSystemTypeId == Mark_6_1 ||
                                       MarkSystem.MarkSystemTypeId == Mark_10_0 ||
                                       MarkSystem.MarkSystemTypeId == Mark_10_1 ||
                                       MarkSystem.MarkSystemTypeId == Mark_5_1
                        ? MarkSystem.BestMark
                        : MarkSystem.GetMaxMarkValue();
                    // Only the upper bound is checked. A candidate above the cap plus tolerance is
                    // dropped, which shortens the list.
                    if (markValue > maxMarkValue + Utils.Marks.MarkSystemBase.TOLERANCE)
                    {
                        continue;
                    }

                    var markString = MarkSystem.MarkValueToString(markValue, true);
                    var trendValue = CalculateTrendValue(baseItems, i, j, lastMarkCheck);

                    // Since markValue is the base value shifted by TrendValue, this is true only
                    // when TrendValue is 0.
                    bool isBaseLGRD = markValue == currentMarkItem.Mark.Value;

                    var newMark =
                        _markScaleItemFactory.CreateNewMarkScaleItem(markValue, markString, trendValue, isBaseLGRD);
                    returnItems.Add(newMark);
                }
            }

            return returnItems;
        }

        /// <summary>
        /// Gets the note of the grade based on the current aggregation style (either from the template file or calculated)
        /// </summary>
        public List<MarkScaleItemViewModel> GetTrendItemsFromTemplate(List<MarkScaleItemViewModel> baseItems)
        {
            var returnItems = GetTrendItemsFromBaseItems(baseItems);

            if (string.IsNullOrWhiteSpace(AggregationStyle.DetailedValue) ||
                string.IsNullOrWhiteSpace(AggregationStyle.DetailedPercentage))
            {
                return returnItems;
            }

            var trendValues = AggregationStyle.DetailedValue.Split(';').ToList();
            var percentageValues = AggregationStyle.DetailedPercentage.Split(';').ToList();

            // Stored entries are matched to rows by position, so they are applied only when their
            // count equals the generated row count, after any capped candidates were dropped.
            if (trendValues.Count != returnItems.Count)
            {
                return returnItems;
            }

            for (int i = 0; i < trendValues.Count; i++)
            {
                var trend = System.Convert.ToDouble(trendValues[i], CultureInfo.InvariantCulture);
                // Indexed by the trend list's length, so a shorter percentage list throws here.
                var percentage = System.Convert.ToDouble(percentageValues[i], CultureInfo.InvariantCulture);

                var item = returnItems[i];

                item.Percentage = percentage;
                item.Score = trend;
            }

            return returnItems;
        }

        private double CalculateTrendValue(List<MarkScaleItemViewModel> baseMarkItems,
            int baseMarkScaleItemIndex,
            int direction, bool isLastBaseMark)
        {
            // The deviation is the distance between the base mark and its Percentage, scaled by
            // interval = round(6 - TrendValue, 4). Example: mark 4, Percentage 3.5 and TrendValue
            // 0.25 give a deviation of 0.5 and an interval of 5.75. Upward this gives 4 + 0.5 *
            // 5.75 = 6.875, or 4 + 0.5 * 11.5 = 9.75 for the last base mark. Downward it gives 3.5
            // - 2.875 = 0.625.
            double markValueOfBaseGrade = baseMarkItems[baseMarkScaleItemIndex].Mark.Value;
            var currentStandardDeviation = baseMarkItems[baseMarkScaleItemIndex].Percentage;
            var deviation = System.Math.Abs(markValueOfBaseGrade - currentStandardDeviation);
            double interval = System.Math.Round(6 - MarkSystem.MarkSystemConfig.TrendValue, 4);

            double trendValue;

            const int increasing = 1;
            const int decreasing = -1;

            if (direction == increasing)
            {
                double intervalFactor = isLastBaseMark ? interval * 2 : interval;
                double multiplier = deviation * intervalFactor;
                trendValue = markValueOfBaseGrade + multiplier;
            }
            else if (direction == decreasing)
            {
                trendValue = currentStandardDeviation;
                // For the last base mark, the lower trend value is the Percentage itself,
                // unscaled.
                if (!isLastBaseMark)
                {
                    double multiplier = deviation * interval;
                    trendValue = currentStandardDeviation - multiplier;
                }
            }
            else
            {
                // GetTrendItemsFromBaseItems only passes -1 or 1, so this branch is not reached
                // from there.
                trendValue = currentStandardDeviation;
            }

            return trendValue;
        }
    }
}
