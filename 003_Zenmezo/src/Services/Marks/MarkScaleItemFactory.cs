using Zenmezo.ViewModels.Marks;

namespace Zenmezo.Services.Marks
{
    /// <summary>
    /// Creates one finer row; its mark value is derived from the percentage by the score service.
    /// </summary>
    public class MarkScaleItemFactory
    {
        private readonly MarksScaleManagerViewModel _viewModel;

        private MarkScoreService MarkScoreService => _viewModel.MarkScoreService;

        private string MarkScoreTag => _viewModel.MarkScoreTag;

        public MarkScaleItemFactory(MarksScaleManagerViewModel marksScaleManagerViewModel)
        {
            _viewModel = marksScaleManagerViewModel;
        }

        public MarkScaleItemViewModel CreateNewMarkScaleItem(double newValue, string displayValue, double percentage, bool isBaseItem)
        {
            // The formula result is rounded before display, so the stored value and the percentage
            // may not match exactly.
            var markValue = MarkScoreService.ApplyMarkScoreFormula(percentage);
            markValue = MarkScoreService.RoundMarkValue(markValue);

            // IsFromSpatrium marks the row that coincides with its base value.
            var item = new MarkScaleItemViewModel { IsFromSpatrium = isBaseItem };

            item.MarkDisplayValue = displayValue + " - " + MarkScoreTag;

            var mark = new Mark();
            mark.Value = newValue;
            // Every created mark gets the fixed score 9 regardless of its value.
            mark.MarkScore = 9;
            mark.MarkValueFormattedString = displayValue;
            item.Mark = mark;

            item.MarkValue = markValue;
            item.MarkPercentage = percentage;
            return item;
        }
    }
}
