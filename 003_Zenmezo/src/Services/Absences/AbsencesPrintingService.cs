/*
 * Prints absence reports. Each method logs its start, builds a new ReportEngine and one report
 * object from the view models it is given, hands that report to Print, then logs completion.
 * PrintAllAbsences prints a list supplied by the caller together with filter criteria and the
 * course view model. PrintPupilAbsences takes its rows from the pupil view model's grid instead.
 * The service keeps no state between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zenmezo.Extensions;
using Zenmezo.Reports;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Absences;
using log4net;

namespace Zenmezo.Services.Absences
{
    public class AbsencesPrintingService
    {
        public AbsencesPrintingService()
        {
        }

        private static readonly ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// The report dialog runs in between the two log entries, so "finished" is written only if
        /// Print returns without throwing.
        /// </summary>
        public void PrintAllAbsences(
            List<AbsenceItemViewModel> absenceItemViewModels, 
            FilterCriteriaBase filterCriteria,
            CourseAbsencesViewModel courseAbsencesViewModel)
        {
            Log.Info("PrintAllAbsences called.");

            var reportEngine = new ReportEngine();

            var allAbsencesReport = new AllAbsencesReport(absenceItemViewModels,filterCriteria, courseAbsencesViewModel);
            reportEngine.Print(allAbsencesReport, true);
            
            Log.Info("PrintAllAbsences finished.");

        }

        public void PrintPupilAbsences(PupilAbsencesViewModel pupilAbsencesViewModel)
        {
            Log.Info("PrintPupilAbsences called.");

            var reportEngine = new ReportEngine();

            // Rows are read from the data items the grid holds at call time, so the report shows
            // the grid's contents as they are then.
            var allAbsencesReport = new AbsencesDetailsReport(pupilAbsencesViewModel, pupilAbsencesViewModel.GridControl.GetDataItems<AbsenceItemViewModel>().ToList());
            reportEngine.Print(allAbsencesReport, true);
            
            Log.Info("PrintPupilAbsences finished.");

        }

    }
}
