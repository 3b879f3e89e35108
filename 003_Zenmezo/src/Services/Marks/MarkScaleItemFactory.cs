/*
 * Creates one mark scale row view model from a value, its display text and a percentage, using the
 * shared view model's score service and score column header.
 */
using Zenmezo.ViewModels.Marks;

namespace Zenmezo.Services.Marks
{
    public class MarkScaleItemFactory
    {
        private readonly MarksScaleManagerViewModel _viewModel;

        private MarkScoreService MarkScoreService => _viewModel.MarkScoreService;

        private string MarkScoreTag => _viewModel.ScoreColumnHeader;

        public MarkScaleItemFactory(MarksScaleManagerViewModel marksScaleManagerViewModel)
        {
            _viewModel = marksScaleManagerViewModel;
        }

        public MarkScaleItemViewModel CreateNewMarkScaleItem(double newValue, string displayValue, double percentage, bool isBaseItem)
        {
            // The score is derived from the percentage and then formatted, so Score and Percentage
            // start out consistent for each row built here.
            var markValue = MarkScoreService.PercentageToScore(percentage);
            markValue = MarkScoreService.GetFormattedScore(markValue);

            // IsBaseItem marks the row that coincides with its base value.
            var item = new MarkScaleItemViewModel { IsBaseItem = isBaseItem };

            // With a header of "Points", a display value of "7" gives "7 - Points".
            item.InfoText = displayValue + " - " + MarkScoreTag;

            var mark = new Mark();
            mark.Value = newValue;
            mark.DisplayValue = displayValue;
            item.Mark = mark;

            item.Score = markValue;
            item.Percentage = percentage;
            return item;
        }
    }
}
