/*
 * Builds the MarkItems shown by the mark scale manager: a list of base rows, plus finer rows when
 * the selected output is a trend. GenerateMarkItems either reuses the stored base rows after an
 * output template change or takes a recalculation path that regenerates them when the template,
 * the type or an empty store calls for it. The trend and detailed factories are created here
 * around the same view model and item factory, and each result with finer rows carries the view
 * model's ShowAllMarks flag.
 */
using Zenmezo.Services.Marks.Archive;
using Zenmezo.ViewModels.Marks;
using System.Collections.Generic;

namespace Zenmezo.Services.Marks
{
    /// <summary>
    /// Chooses between base-only, trend and detailed rows from the output's trend flag
    /// on the view model.
    /// </summary>
    public class MarkItemsService
    {
        private readonly BaseMarkScaleListGenerator _baseMarkScaleListGenerator;
        private readonly MarksScaleManagerViewModel _viewModel;
        private readonly TrendMarkScaleItemFactory _trendMarkScaleItemFactory;
        private readonly DetailedMarkScaleItemFactory _detailedMarkScaleItemFactory;

        private Common.MarkScaleOutputItem MarkScaleOutputItem => _viewModel.SelectedMarkScaleOutputItem;
        private bool TrendMarkScaleResultsEnabled => _viewModel.ShowAllMarks;
        private MarkItems MarkItems => _viewModel.MarkItems;

        public MarkItemsService(MarksScaleManagerViewModel marksScaleManagerViewModel, MarkScaleItemFactory markScaleItemFactory, BaseMarkScaleListGenerator baseMarkScaleListGenerator)
        {
            _viewModel = marksScaleManagerViewModel;
            _baseMarkScaleListGenerator = baseMarkScaleListGenerator;
            _trendMarkScaleItemFactory = new TrendMarkScaleItemFactory(marksScaleManagerViewModel, markScaleItemFactory);
            _detailedMarkScaleItemFactory = new DetailedMarkScaleItemFactory(marksScaleManagerViewModel, markScaleItemFactory);
        }

        /// <summary>
        /// When outputTemplateChanged is set, the other two flags are ignored and the stored base
        /// rows are reused as they are.
        /// </summary>
        public MarkItems GenerateMarkItems(bool outputTemplateChanged, bool markScaleTemplateChanged, bool typeChanged)
        {
            if (outputTemplateChanged)
            {
                return GetMarkItems();
            }
            return GetRecomputedMarkItemsBySettingsChange(markScaleTemplateChanged, typeChanged);
        }

        private MarkItems GetRecomputedMarkItemsBySettingsChange(bool markScaleTemplateChanged, bool typeChanged)
        {
            // The markScaleTemplateChanged flag is passed on as this helper's
            // outputTemplateChanged parameter.
            List<MarkScaleItemViewModel> baseItems = GetBaseMarkScaleItemsForRecalclulation(markScaleTemplateChanged, typeChanged);

            // An output without trend means a single row per mark, so no finer rows are produced.
            if (!MarkScaleOutputItem.IsTrend)
            {
                return new MarkItems(baseItems);
            }

            List<MarkScaleItemViewModel> detailedItems;
            if (MarkScaleOutputItem.IsTrend)
            {
                detailedItems = _trendMarkScaleItemFactory.GetTrendItemsFromBaseItems(baseItems);
                return new MarkItems(baseItems, detailedItems, TrendMarkScaleResultsEnabled);
            }

            detailedItems = _detailedMarkScaleItemFactory.GetDetailedItemsFromBaseItems(baseItems);
            return new MarkItems(baseItems, detailedItems, TrendMarkScaleResultsEnabled);
        }

        private List<MarkScaleItemViewModel> GetBaseMarkScaleItemsForRecalclulation(bool outputTemplateChanged, bool typeChanged)
        {
            // Rows are also regenerated when nothing is stored yet, so the first call works
            // without existing items. Otherwise the stored list instance itself is returned.
            if (outputTemplateChanged || typeChanged || MarkItems?.Base is null)
            {
                return _baseMarkScaleListGenerator.GenerateBaseMarkScaleItems();
            }

            return MarkItems.Base;
        }

        /// <summary>
        /// Unlike the recalculation path, this reads MarkItems.Base directly and expects MarkItems
        /// to be set already.
        /// </summary>
        private MarkItems GetMarkItems()
        {
            if (!MarkScaleOutputItem.IsTrend)
            {
                return new MarkItems(MarkItems.Base);
            }

            List<MarkScaleItemViewModel> detailedItems;
            if (MarkScaleOutputItem.IsTrend)
            {
                detailedItems = _trendMarkScaleItemFactory.GetTrendItemsFromBaseItems(MarkItems.Base);
                return new MarkItems(MarkItems.Base, detailedItems, TrendMarkScaleResultsEnabled);
            }

            detailedItems = _detailedMarkScaleItemFactory.GetDetailedItemsFromBaseItems(MarkItems.Base);
            return new MarkItems(MarkItems.Base, detailedItems, TrendMarkScaleResultsEnabled);
        }

        /// <summary>
        /// Rebuilds only the finer rows and assigns them to the current MarkItems in place, so the
        /// base rows and the ShowAllMarks flag stay as they were. Non-trend outputs go through the
        /// detailed factory here.
        /// </summary>
        public void UpdateFailureScaleItems()
        {
            var markItems = MarkItems;
            List<MarkScaleItemViewModel> newItems;
            if (MarkScaleOutputItem.IsTrend)
            {
                newItems = _trendMarkScaleItemFactory.GetTrendItemsFromBaseItems(MarkItems.Base);
            }
            else
            {
                newItems = _detailedMarkScaleItemFactory.GetDetailedItemsFromBaseItems(MarkItems.Base);
            }

            markItems.Detailed = newItems;
        }
    }
}
