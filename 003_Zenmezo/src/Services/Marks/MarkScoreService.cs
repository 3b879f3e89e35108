/*
 * Converts between scores and percentages for the rows of the mark scale being edited, and works
 * out the limits and rounding a row's score must keep. All inputs are read live from the manager
 * view model: the total score, the selected scale item's type, the input item's Value as the score
 * step and the output item's Value as the percentage step. Fault scales run the other way from
 * other scales: offsets are added to a limit instead of subtracted from it, and scores round down
 * instead of up. Row lists are ordered so that each row's limit comes from the row before it.
 */
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels.Marks;
using System;
using System.Collections.Generic;

namespace Zenmezo.Services.Marks
{
    public class MarkScoreService
    {
        private readonly MarksScaleManagerViewModel _marksScaleManagerViewModel;

        public MarkScoreService(MarksScaleManagerViewModel marksScaleManagerViewModel)
        {
            _marksScaleManagerViewModel = marksScaleManagerViewModel;
        }

        decimal TotalScore { get { return _marksScaleManagerViewModel.MaxScore; } }
        MarkScaleType MarkScaleType { get { return CurrentMarkScaleItem.MarkScaleType; } }
        MarkScaleInputItem SelectedEvaluationItem { get { return _marksScaleManagerViewModel.SelectedMarkScaleInputItem; } }
        MarkScaleItem CurrentMarkScaleItem { get { return _marksScaleManagerViewModel.SelectedMarkScaleItem; } }
        MarkScaleOutputItem SelectedDisplayItem { get { return _marksScaleManagerViewModel.SelectedMarkScaleOutputItem; } }

        public string GetScoreInputMask()
        {
            string scoreInputMask = string.Empty;

            // The format is chosen by score step: a step of 1 gives the integer format d5, a step
            // of 0.5 gives one decimal, and a step of 0.25 or any other step gives two decimals.
            if (SelectedEvaluationItem.Value == 1)
            {
                scoreInputMask = "d5";
            }

            else if (SelectedEvaluationItem.Value == 0.5)
            {
                scoreInputMask = "n1";
            }

            else if (SelectedEvaluationItem.Value == 0.25)
            {
                scoreInputMask = "n2";
            }

            else
            {
                scoreInputMask = "n2";
            }
            return scoreInputMask;
        }

        public double GetUpperScoreLimit(List<MarkScaleItemViewModel> baseItems, int index)
        {
            // Row 0 is bounded by the total score, or by 10 on fault scales; each later row is
            // bounded by the previous row's score. For example, index 2 returns
            // baseItems[1].Score.
            var upperScoreLimit = (double)TotalScore;
            if (index > 0)
            {
                upperScoreLimit = baseItems[index - 1].Score;
            }
            else if (MarkScaleType == MarkScaleType.Fault)
            {
                upperScoreLimit = 10;
            }
            return upperScoreLimit;
        }

        public double PercentageToScore(double percentage)
        {
            // For example, 25 percent of a total of 40 gives 10.
            return (percentage / 100) * (double)TotalScore;
        }

        public double GetFormattedScore(double currentScore)
        {
            // Rounding to 5 places first removes tiny binary remainders. When the check passes,
            // the score snaps to the step: with a step of 0.5, 7.3 becomes 14.6, the ceiling gives
            // 15, and dividing back gives 7.5. Fault scales take the floor instead, which gives 7.
            currentScore = Math.Round(currentScore, 5);
            if (currentScore % 0.01 > 0)
            {
                currentScore *= (1 / SelectedEvaluationItem.Value);
                if (MarkScaleType == MarkScaleType.Fault)
                {
                    currentScore = Math.Floor(currentScore) / (1 / SelectedEvaluationItem.Value);
                }
                else
                {
                    currentScore = Math.Ceiling(currentScore) / (1 / SelectedEvaluationItem.Value);
                }
            }
            return currentScore;
        }

        public double ScoreToPercentage(double score)
        {
            // For example, a score of 10 against a total of 40 gives 10 / 0.4 = 25.
            return score / ((double)TotalScore / 100);
        }

        public void ConvertScoreToPercentage(MarkScaleItemViewModel item)
        {
            try
            {
                item.Percentage = ScoreToPercentage(item.Score);
                // A score of 0 against a total of 0 yields NaN, which is stored as 0. The catch
                // also stores 0 if reading or writing the item throws.
                if (double.IsNaN(item.Percentage))
                {
                    item.Percentage = 0;
                }
            }
            catch
            {
                item.Percentage = 0;
            }
        }

        public void ConvertPercentageToScore(MarkScaleItemViewModel item)
        {
            // Change events are muted while Score is written and its NaN fallback applied. They
            // are re-enabled after the try/catch, so both the normal path and the failure path
            // restore them.
            item.CanRaiseChangedEvents = false;
            try
            {
                var score = PercentageToScore(item.Percentage);
                score = GetFormattedScore(score);
                item.Score = score;
                if (double.IsNaN(item.Score))
                {
                    item.Score = 0;
                }
            }
            catch
            {
                item.Score = 0;
            }
            item.CanRaiseChangedEvents = true;
        }

        public double GetCalculatedScore(List<MarkScaleItemViewModel> baseItems, int markScaleItemIndex, int factor)
        {
            var upperBaseScore = GetUpperScoreLimit(baseItems, markScaleItemIndex);
            var lowerBaseScore = baseItems[markScaleItemIndex].Score;
            // The output step is truncated to int and divided into 100; a step of 5 gives 20
            // intervals. For example, with an upper limit of 40, a lower limit of 20 and a factor
            // of 3, the interval is 20 / 20 = 1 and the offset is 3. The result is 37 on a normal
            // scale and 43 on a fault scale.
            var intervalsCount = (int)(100d / (int)SelectedDisplayItem.Value);
            var approximatedScoreInterval = (Math.Abs(upperBaseScore - lowerBaseScore) / intervalsCount);
            var upgradedScoreInterval = factor * approximatedScoreInterval;
            var calculatedScore = GetPercentageOfLimit(upperBaseScore, upgradedScoreInterval);
            return calculatedScore;
        }

        public double GetUpperPercentageLimit(List<MarkScaleItemViewModel> baseItems, int index)
        {
            // Row 0 is capped at 100 percent for every scale type; each later row is capped at the
            // previous row's percentage.
            var upperPercentageLimit = 100d;
            if (index > 0)
            {
                upperPercentageLimit = baseItems[index - 1].Percentage;
            }
            else if (CurrentMarkScaleItem.MarkScaleType == MarkScaleType.Fault)
            {
                upperPercentageLimit = 100;
            }
            return upperPercentageLimit;
        }

        public double GetPercentageOfLimit(double limit, double summand, bool isLowerLimit = false)
        {
            var result = limit;
            if (isLowerLimit)
            {
                // For a lower limit, only a tenth of the summand is applied. With a limit of 50
                // and a summand of 20, this gives 48 on a normal scale and 52 on a fault scale.
                summand *= 0.10d;
            }
            if (CurrentMarkScaleItem.MarkScaleType == MarkScaleType.Fault)
            {
                result += summand;
            }
            else
            {
                result -= summand;
            }

            return Math.Round(result, 5);
        }

        /// <summary>
        /// The bound a row's score must stay within: the total, or the score of the row above.
        /// </summary>
        public double GetPercentage(List<MarkScaleItemViewModel> scaleItems, int index)
        {
            return GetUpperScoreLimit(scaleItems, index);
        }

        /// <summary>
        /// The value is snapped using the input item's score step and the scale-type rounding
        /// direction, not the output item's percentage step.
        /// </summary>
        public double RoundPercentage(double value)
        {
            return GetFormattedScore(value);
        }
    }
}
