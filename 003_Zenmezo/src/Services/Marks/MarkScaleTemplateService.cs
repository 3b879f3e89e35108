/*
 * Saves, loads and deletes mark-scale templates for the scale being edited, reading every
 * selection through the manager view model instead of holding state of its own. Both save paths
 * call SetCurrentMarkScale on the selected scale, snapshot it with CreateMarkScaleTemplate, write
 * it in a short-lived UnitOfWork and then show a translated confirmation on the view. Loading
 * builds a new MarkScale from a template, or from the generator's default when no template is
 * found, and gives it the existing scale's id. Template lookups are keyed by the selected mark
 * system's type id and the current scale item's type, so both selections must be set.
 */
using Zenmezo.Common;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;
using Zenmezo.Dialogs;
using Zenmezo.Utils.Marks;
using Zenmezo.ViewModels.Marks;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using log4net;
using DevExpress.Xpf.Core;

namespace Zenmezo.Services.Marks
{
    public class MarkScaleTemplateService
    {
        private readonly MarksScaleManagerViewModel _marksScaleManagerViewModel;
        readonly MarkScaleGenerator _markScaleGenerator;

        public MarkScaleTemplateService(MarksScaleManagerViewModel marksScaleManagerViewModel, MarkScaleGenerator markScaleGenerator)
        {
            _marksScaleManagerViewModel = marksScaleManagerViewModel;
            _markScaleGenerator = markScaleGenerator;
        }

        /// <summary>
        /// These pass through to the view model's current selections and are read again on every
        /// call. After FillMarkScale assigns a new MarkScale, SelectedMarkScale therefore returns
        /// the new scale.
        /// </summary>
        MarkSystemBase SelectedMarkSystem { get { return _marksScaleManagerViewModel.MarkSystem; } }
        MarkScale SelectedMarkScale { get { return _marksScaleManagerViewModel.MarkScale; } }
        TestSetWindow TestSetWindow { get { return _marksScaleManagerViewModel.View; } }
        MarkScaleItem CurrentMarkScaleItem { get { return _marksScaleManagerViewModel.SelectedMarkScaleItem; } }
        string SelectedMarkScaleTemplate { get { return _marksScaleManagerViewModel.NewMarkScaleName; } }

        /// <summary>
        /// Stores the current scales first, then writes a template built from them over the stored
        /// default one (or as the first default).
        /// </summary>
        public void SaveDefaultMarkScaleTemplate()
        {
            _marksScaleManagerViewModel.SetCurrentMarkScale(SelectedMarkScale);
            MarkScaleTemplate markScaleTemplate = CreateMarkScaleTemplate();
            markScaleTemplate.IsDefault = true;
            // The lookup opens and disposes its own UnitOfWork before the save opens another. When
            // no default is stored, the id is Guid.Empty.
            markScaleTemplate.Id = GetDefaultMarkScaleTemplate()?.Id ?? System.Guid.Empty;

            using (var c = new UnitOfWork())
            {
                c.MarkScaleTemplateRepository.Save(markScaleTemplate);
            }

            DXMessageBox.Show(TestSetWindow, "DefaultMarkScaleTemplateChangedCorrectly".GetTranslation(),
                "ProcessFinished".GetTranslation(), MessageBoxButton.OK, MessageBoxImage.Information,
                MessageBoxResult.None, MessageBoxOptions.None, FloatingMode.Window);
        }

        public void DeleteMarkScaleTemplate(MarkScaleTemplate markScaleTemplate)
        {
            using (var c = new UnitOfWork())
            {
                c.MarkScaleTemplateRepository.Delete(markScaleTemplate);
            }
            // The refresh runs after the UnitOfWork has been disposed, so the list is reloaded
            // once the delete call has finished.
            _marksScaleManagerViewModel.RefreshMarkScaleTemplates();
        }

        /// <summary>
        /// Queries by the selected mark system's type id plus the selected scale type; both
        /// selections must be non-null.
        /// </summary>
        public List<MarkScaleTemplate> GetMarkScaleTemplateCollection()
        {
            using (var c = new UnitOfWork())
            {
                // ToList materialises the results while the UnitOfWork is still open, before the
                // using block disposes it.
                return c.MarkScaleTemplateRepository.GetBy(SelectedMarkSystem.MarkSystemTypeId, CurrentMarkScaleItem.MarkScaleType).ToList();
            }
        }

        public void LoadDefaultMarkScaleTemplate()
        {
            _marksScaleManagerViewModel.SetCurrentMarkScale(SelectedMarkScale);
            // A null result from the lookup is passed on as is, and LoadMarkScaleTemplate then
            // loads the generator's default scale instead.
            var defaultMarkScaleTemplate = GetDefaultMarkScaleTemplate();
            LoadMarkScaleTemplate(defaultMarkScaleTemplate);
        }

        /// <summary>
        /// A null template falls back to the generator's default scale for the current scale
        /// type, and the boolean passed to SetMarkScaleGUIElements tells the two cases apart. Both
        /// paths mark the scale as changed and rebuild its rows from the loaded values.
        /// </summary>
        public void LoadMarkScaleTemplate(MarkScaleTemplate markScaleTemplate)
        {
            if (markScaleTemplate != null)
            {
                FillMarkScale(_markScaleGenerator.CreateNewMarkScale(markScaleTemplate));
                _marksScaleManagerViewModel.SetMarkScaleGUIElements(SelectedMarkScale, true);
            }
            else
            {
                FillMarkScale(_markScaleGenerator.CreateDefaultMarkScale(CurrentMarkScaleItem.MarkScaleType));
                _marksScaleManagerViewModel.SetMarkScaleGUIElements(SelectedMarkScale, false);
            }
            _marksScaleManagerViewModel.IsDirty = true;
            _marksScaleManagerViewModel.MarkItems = null;
            // The notification is raised last, after MarkScale, IsDirty and MarkItems have all
            // been updated, so handlers see the loaded state.
            _marksScaleManagerViewModel.OnMarkScaleTemplateLoaded();
        }

        /// <summary>
        /// The loaded values replace the test set's scale under its own id.
        /// </summary>
        void FillMarkScale(MarkScale markScale)
        {
            // The id is copied before the assignment, so the view model never holds the new scale
            // with an id other than the edited scale's.
            markScale.Id = SelectedMarkScale.Id;
            _marksScaleManagerViewModel.MarkScale = markScale;
        }

        public void SaveMarkScaleTemplate()
        {
            // A null, empty or whitespace name ends the call at once: nothing is stored and no
            // message is shown.
            if (string.IsNullOrWhiteSpace(SelectedMarkScaleTemplate))
            {
                return;
            }

            _marksScaleManagerViewModel.SetCurrentMarkScale(SelectedMarkScale);
            MarkScaleTemplate yetExistentMarkScaleTemplate = CreateMarkScaleTemplate();
            yetExistentMarkScaleTemplate.Name = SelectedMarkScaleTemplate;

            MarkScaleTemplate markScaleTemplateToBeSaved = yetExistentMarkScaleTemplate;
            // Named templates record whether the view shows percentages or scores. The default
            // path leaves MarkViewType as CreateMarkScaleTemplate returns it.
            markScaleTemplateToBeSaved.MarkViewType = _marksScaleManagerViewModel.ShowPercentage ? MarkViewType.Percentage : MarkViewType.Score;

            using (var c = new UnitOfWork())
            {
                // This path uses Insert and assigns no Id, while the default path calls Save with
                // the stored default's id.
                c.MarkScaleTemplateRepository.Insert(markScaleTemplateToBeSaved);
            }

            // The quote and exclamation mark are appended after the name, so a template named
            // Finals ends the message with Finals"!.
            DXMessageBox.Show(TestSetWindow, string.Concat("MarkTemplateChangedCorrectly".GetTranslation(), markScaleTemplateToBeSaved.Name, "\"!"),
                "ProcessFinished".GetTranslation(), MessageBoxButton.OK, MessageBoxImage.Information,
                MessageBoxResult.None, MessageBoxOptions.None, FloatingMode.Window);

            // Clearing the name empties the name input; the refresh then reloads the template list
            // after the insert.
            _marksScaleManagerViewModel.NewMarkScaleName = null;
            _marksScaleManagerViewModel.RefreshMarkScaleTemplates();
        }

        MarkScaleTemplate GetDefaultMarkScaleTemplate()
        {
            using (var c = new UnitOfWork())
            {
                // This may return null when no default exists for the pair, and both the load path
                // and the default-save path handle that case.
                return c.MarkScaleTemplateRepository.GetDefaultMarkScaleTemplate(SelectedMarkSystem.MarkSystemTypeId, CurrentMarkScaleItem.MarkScaleType);
            }
        }

        /// <summary>
        /// Snapshot of the selected scale: name, mark system, scale type, total score, intervals,
        /// flags and the stored rows.
        /// </summary>
        MarkScaleTemplate CreateMarkScaleTemplate()
        {
            // Id, IsDefault, Name override and MarkViewType are left for callers to set. The mark
            // system type comes from the selected system and every other field from the selected
            // scale.
            var template = new MarkScaleTemplate();
            template.Name = SelectedMarkScale.Name;
            template.MarkSystemTypeId = SelectedMarkSystem.MarkSystemTypeId;
            template.MarkScaleType = SelectedMarkScale.MarkScaleType;
            template.MaxValue = SelectedMarkScale.MaxValue;
            template.InputInterval = SelectedMarkScale.InputInterval;
            template.OutputInterval = SelectedMarkScale.OutputInterval;
            template.UseTrend = SelectedMarkScale.UseTrend;
            template.ShowAllMarks = SelectedMarkScale.ShowAllMarks;
            template.Value = SelectedMarkScale.Value;
            template.Percentage = SelectedMarkScale.Percentage;
            template.DetailedValue = SelectedMarkScale.DetailedValue;
            template.DetailedPercentage = SelectedMarkScale.DetailedPercentage;

            return template;
        }
    }
}
