/*
 * Lets the user pick pupils and adds them to one course. The constructor stores the target course,
 * its current pupils and an optional seating planner. On load these go to the pupils selector. The
 * insert button then writes any missing course memberships through one unit of work and passes
 * every selected pupil to the seating planner.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.SeatingPlanner.View_Models;
using Zenmezo.ViewModels;

namespace Zenmezo.Dialogs
{
  /// <summary>
  /// Interaktionslogik für InsertPupilsWindow.xaml
  /// </summary>
  public partial class InsertPupilsWindow
  {

    public InsertPupilsWindow()
    {
      InitializeComponent();
    }

    private readonly Course targetCourse;
    private readonly ObservableCollection<PupilViewModel> pupilsInCourse;


    public InsertPupilsWindow(SeatingPlannerViewModel _SeatingPlannerVM, Course targetCourse,
      ObservableCollection<PupilViewModel> pupilsInCourse)
      : this()
    {
      this.SeatingPlannerVM = _SeatingPlannerVM;
      this.targetCourse = targetCourse;
      this.pupilsInCourse = pupilsInCourse; 
    }


    private SeatingPlannerViewModel SeatingPlannerVM { get; set; }

    private void InsertPupilsWindow_OnLoaded(object sender, RoutedEventArgs e)
    {
      // The course's pupils are handed over as a new list built from the observable collection.
      pupilsSelector.Init(null, null, targetCourse, pupilsInCourse.ToList());
    }

    private void InsertButton_OnClick(object sender, RoutedEventArgs e)
    {
      var newPupils = pupilsSelector.CurrentSelectedPupils;

      if (newPupils?.Any() == true)
      {
        using (var uow = new UnitOfWork())
        {
          foreach (var newPupil in newPupils)
          {
            // An existing relation is left as it is, so picking a pupil who is already in the
            // course creates no second membership.
            var pupilCourseRelation = uow.CourseToPupilRepository.GetBy(targetCourse, newPupil.Pupil);

            if (pupilCourseRelation == null)
            {
              // new pupil is added to the course
              uow.PupilRepository.AddPupilToCourse(newPupil.Pupil, targetCourse);
            }

            // The seating planner gets every selected pupil, including ones that were already in
            // the course.
            if (SeatingPlannerVM != null)
            {
              SeatingPlannerVM.AddPupilOnUiThread(newPupil);
            }
          }
        }
      }

      // The dialog reports success even when no pupil was selected.
      DialogResult = true;
    }

    private void CancelButton_OnClick(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }
  }
}
