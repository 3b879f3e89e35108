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
    /// <summary>
    /// Reads all selection state through the shared view model, so every call acts on whatever
    /// system, scale and template are selected at that moment.
    /// </summary>
    public class MarkScaleTemplateService
    {
        private readonly MarksScaleManagerViewModel _marksScaleManagerViewModel;
        readonly MarkScaleGenerator _markScaleGenerator;

        public MarkScaleTemplateService(MarksScaleManagerViewModel marksScaleManagerViewModel, MarkScaleGenerator markScaleGenerator)
        {
            _marksScaleManagerViewModel = marksScaleManagerViewModel;
            _markScaleGenerator = markScaleGenerator;
        }

        MarkSystemBase SelectedMarkSystem { get { return _marksScaleManagerViewModel.SelectedMarkSystem; } }
        MarkScale SelectedMarkScale { get { return _marksScaleManagerViewModel.SelectedMarkScale; } }
        TestSetWindow TestSetWindow { get { return _marksScaleManagerViewModel.TestSetWindow; } }
        MarkScaleItem CurrentMarkScaleItem { get { return _marksScaleManagerViewModel.CurrentMarkScaleItem; } }
        string SelectedMarkScaleTemplate { get { return _marksScaleManagerViewModel.SelectedMarkScaleTemplate; } }

        /// <summary>
        /// Stores the current scales first, then writes a template built from them over the stored
        /// one only when a template was loaded, clearing that flag afterwards. The confirmation is
        /// shown either way.
        /// </summary>
        public void SaveDefaultMarkScaleTemplate()
        {
            _marksScaleManagerViewModel.SaveScales(SelectedMarkScale);
            MarkScaleTemplate markScaleTemplate = CreateMarkScaleTemplate();

            if (_marksScaleManagerViewModel.IsTemplateSelected)
            {
                using (var c = new UnitOfWork())
                {
                    c.MarkScaleTemplateRepository.Update(markScaleTemplate);
                }
                _marksScaleManagerViewModel.IsTemplateSelected = false;
            }

            MessageBoxResult result = DXMessageBox.Show(TestSetWindow, MessageCatalog.DefaultMarkScaleTemplateChangedCorrectly,
                MessageCatalog.ProcessFinished, MessageBoxButton.OK, MessageBoxImage.Information,
                MessageBoxResult.None, MessageBoxOptions.None, FloatingMode.Window);
        }

        /// <summary>
        /// Rebuilds the profile model after the delete so lists bound to it stop showing the
        /// removed template.
        /// </summary>
        public void DeleteMarkScaleTemplate(MarkScaleTemplate markScaleTemplate)
        {
            using (var c = new UnitOfWork())
            {
                c.MarkScaleTemplateRepository.Delete(markScaleTemplate);
            }
            _marksScaleManagerViewModel.ConfigureProfileModel();
        }

        /// <summary>
        /// Queries by the selected mark system's runtime type plus the selected scale id; both
        /// selections must be non-null.
        /// </summary>
        public List<MarkScaleTemplate> GetMarkScaleTemplates()
        {
            using (var c = new UnitOfWork())
            {
                return c.MarkScaleTemplateRepository.GetBy(SelectedMarkSystem.GetType(), SelectedMarkScale.Id).ToList();
            }
        }

        /// <summary>
        /// Stores the current scales before any template overwrites the view model's values.
        /// </summary>
        public void LoadDefaultMarkScaleTemplate()
        {
            _marksScaleManagerViewModel.SaveScales(SelectedMarkScale);
            var defaultMarkScaleTemplate = GetDefaultMarkScaleTemplate();
            LoadMarkScaleTemplate(defaultMarkScaleTemplate);
        }

        /// <summary>
        /// A null template falls back to the generator's lower-phase template for the current scale
        /// type, and the boolean passed to ConfigureOrLoadMarkScale tells the two cases apart. Both
        /// paths mark a template as selected and recheck the saved scales against it.
        /// </summary>
        public void LoadMarkScaleTemplate(MarkScaleTemplate markScaleTemplate)
        {
            if (markScaleTemplate != null)
            {
                _marksScaleManagerViewModel.FillMarkSystem(_markScaleGenerator.ApplyMarkScaleTemplate(markScaleTemplate));
                _marksScaleManagerViewModel.ConfigureOrLoadMarkScale(SelectedMarkScale, true);
            }
            else
            {
                _marksScaleManagerViewModel.FillMarkSystem(_markScaleGenerator.GetLowerPhaseTemplate(CurrentMarkScaleItem.MarkScaleType));
                _marksScaleManagerViewModel.ConfigureOrLoadMarkScale(SelectedMarkScale, false);
            }
            _marksScaleManagerViewModel.IsTemplateSelected = true;
            _marksScaleManagerViewModel.EvaluateSavedScalesAgainstTemplate();
        }

        public void SaveMarkScaleTemplate()
        {
            // A blank or whitespace name saves nothing and shows no message.
            if (string.IsNullOrWhiteSpace(SelectedMarkScaleTemplate))
            {
                return;
            }

            _marksScaleManagerViewModel.SaveScales(SelectedMarkScale);
            MarkScaleTemplate yetExistentMarkScaleTemplate = CreateMarkScaleTemplate();
            yetExistentMarkScaleTemplate.Name = SelectedMarkScaleTemplate;

            MarkScaleTemplate markScaleTemplateToBeSaved = yetExistentMarkScaleTemplate;
            // Records which of the two view types is active so loading the template can restore
            // it.
            markScaleTemplateToBeSaved.MarkViewType = _marksScaleManagerViewModel.Show62AsHEm ? MarkViewType.HEm : MarkViewType.A62;

            // The insert happens only while a template is selected, yet the success message below
            // is shown even when nothing was inserted.
            if (_marksScaleManagerViewModel.IsTemplateSelected)
            {
                using (var c = new UnitOfWork())
                {
                    c.MarkScaleTemplateRepository.Insert(markScaleTemplateToBeSaved);
                }
            }

            MessageBoxResult result = DXMessageBox.Show(TestSetWindow, string.Concat(MessageCatalog.MarkTemplateChangedCorrectly, markScaleTemplateToBeSaved.Name, "\"!"),
                MessageCatalog.ProcessFinished, MessageBoxButton.OK, MessageBoxImage.Information,
                MessageBoxResult.None, MessageBoxOptions.None, FloatingMode.Window);

            // Clearing the name and rebuilding the profile model makes the next save start from an
            // empty name.
            _marksScaleManagerViewModel.SelectedMarkScaleTemplate = null;
            _marksScaleManagerViewModel.ConfigureProfileModel();
        }

        MarkScaleTemplate GetDefaultMarkScaleTemplate()
        {
            using (var c = new UnitOfWork())
            {
                return c.MarkScaleTemplateRepository.GetByDiscipline(SelectedMarkSystem.GetType(), SelectedMarkScale.Id);
            }
        }

        /// <summary>
        /// Snapshot of the selected scale: name, discipline as both type and scale id, note, total
        /// score and each per-area mark.
        /// </summary>
        MarkScaleTemplate CreateMarkScaleTemplate()
        {
            var template = new MarkScaleTemplate();
            template.Name = SelectedMarkScale.Name;
            template.SetDiscipline(SelectedMarkSystem.GetType());
            template.SetDiscipline(SelectedMarkScale.Id);
            template.SetCustomNote(SelectedMarkScale.Note);
            template.SetCustomScale(SelectedMarkScale.TotalScore);
            template.SetChest(SelectedMarkScale.ChestMark);
            template.SetLeft(SelectedMarkScale.LeftArmMark);
            template.SetRight(SelectedMarkScale.RightArmMark);
            template.SetTriceps(SelectedMarkScale.TricepsMark);
            template.SetBiceps(SelectedMarkScale.BicepsMark);
            template.SetShoulder(SelectedMarkScale.ShoulderMark);
            template.SetForearm(SelectedMarkScale.ForearmMark);

            return template;
        }
    }
}
