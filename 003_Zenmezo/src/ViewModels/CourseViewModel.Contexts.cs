/*
 * Small holder objects for CourseViewModel callbacks: one prints a pupil's absence report through
 * a shared engine and print window, one tests whether a pupil view model refers to the same
 * entity, and one makes a pupil the course's active pupil and refreshes every binding.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Dialogs;
using Zenmezo.Messages;
using Zenmezo.Reports;
using Zenmezo.ViewModels.Absences;
using Cyterix.Wpf.Mvvm.ViewModels;
using Newtonsoft.Json;
using System.Linq;
using Cyterix.Wpf.Mvvm;

namespace Zenmezo.ViewModels
{
    public partial class CourseViewModel : EntityViewModelBase<Course>, IWorkspaceViewModel
    {
        private sealed partial class AbsencesPrintContext
        {
            public CourseViewModel Course;
            public ReportEngine Engine;
            public PrintWindow Window;

            internal void PrintAbsences(object item)
            {
                // Any item that is not a Pupil is ignored without output.
                var pupil = item as Pupil;
                if (pupil == null)
                    return;

                var model = new PupilAbsencesViewModel(Course, pupil);
                {
                    var detailReport = new AbsencesDetailsReport(model, model.Absences.ToList());
                    // The print window's orientation overrides the report's own default unless the
                    // window is left on Default.
                    detailReport.DefaultPageOrientation = Window.PageOrientation == Reports.PageOrientation.Default ? detailReport.DefaultPageOrientation : Window.PageOrientation;
                    // Whether a preview appears follows the ShowPrintPreview user setting; the
                    // printer settings come from the window.
                    Engine.Print(detailReport, Properties.Settings.Default.ShowPrintPreview, Window.PrinterSettings);
                }
            }
        }

        private sealed class PupilFilterContext
        {
            public PupilViewModel Pupil;

            internal bool MatchesPupil(PupilViewModel other)
            {
                // Pupils are matched by entity Id, so a side without an entity never matches, not
                // even two view models that both lack one.
                if (other.Entity != null && Pupil.Entity != null)
                    return other.Entity.Id == Pupil.Entity.Id;

                return false;
            }
        }

        private sealed class PupilAssignContext
        {
            public CourseViewModel Owner;
            public PupilViewModel Pupil;

            internal void AssignPupil()
            {
                Owner.activePupil = Pupil;
                // An empty property name raises change notification for every property at once, so
                // all bindings on the course view refresh.
                Owner.RaisePropertyChanged("");
            }
        }
    }
}
