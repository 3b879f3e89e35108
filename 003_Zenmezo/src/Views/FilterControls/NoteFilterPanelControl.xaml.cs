/*
 * Shows the note filter criteria held in DataContext as a row of text blocks and grade images
 * inside filterPanel. UpdateFields rebuilds that row from scratch when the control is built, when
 * DataContext changes and when ShowPupilAndCourse changes. Course and pupil lines appear only
 * while ShowPupilAndCourse is true, and ids that match no known course or pupil are cleared from
 * the criteria. After each rebuild with criteria, a PanelState message reports whether anything is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using DevExpress.Mvvm;

using Zenmezo.Common;
using Zenmezo.Converters;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Extensions;
using Zenmezo.ViewModels;

using Singletons;

namespace Zenmezo.Views.FilterControls
{
  /// <summary>
  /// Interaction logic for NoteFilterPanelControl.xaml
  /// Defines the <see cref="NoteFilterPanelControl" />
  /// </summary>
  public partial class NoteFilterPanelControl
  {
    /// <summary>
    /// Defines the ShowPupilAndCourseProperty
    /// </summary>
    public static readonly DependencyProperty ShowPupilAndCourseProperty = DependencyProperty.Register(
      "ShowPupilAndCourse", typeof(bool),
      typeof(NoteFilterPanelControl),
      new UIPropertyMetadata(false, OnShowPupilAndCourse));

    /// <summary>
    ///   Initializes a new instance of the <see cref="NoteFilterPanelControl" /> class.
    /// </summary>
    public NoteFilterPanelControl()
    {
      InitializeComponent();
      // If DataContext is not yet a NoteFilterCriteria, this call only clears the panel.
      UpdateFields();
      // Only a new DataContext object triggers this rebuild; changing properties on the same
      // criteria object does not.
      DataContextChanged += (sender, args) => UpdateFields();
    }

    /// <summary>
    /// Gets or sets the ShowPupilAndCourse
    /// </summary>
    public bool ShowPupilAndCourse
    {
      get { return (bool)GetValue(ShowPupilAndCourseProperty); }
      set { SetValue(ShowPupilAndCourseProperty, value); }
    }

    /// <summary>
    ///   Gets all courses.
    /// </summary>
    /// <value>
    ///   All courses.
    /// </value>
    public List<Course> AllCourses => ZenmezoService.Instance.AllCourses;

    /// <summary>
    ///   Called when ShowPupilAndCourse changed.
    /// </summary>
    /// <param name="d">The d.</param>
    /// <param name="e">The e.</param>
    private static void OnShowPupilAndCourse(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((NoteFilterPanelControl)d).UpdateFields();
    }

    /// <summary>
    ///   Updates the fields.
    /// </summary>
    public void UpdateFields()
    {
      filterPanel.Children.Clear();
      // Any other DataContext type leaves the panel empty and sends no PanelState message.
      NoteFilterCriteria currentCriteria = DataContext as NoteFilterCriteria;
      if (currentCriteria == null)
      {
        return;
      }
      
      string actualMessage = "";
      if (currentCriteria.FromDate != null || currentCriteria.ToDate != null)
      {
        actualMessage += string.Format("Von: {0}, Bis: {1}", DateToString(currentCriteria.FromDate), DateToString(currentCriteria.ToDate));
      }
      // A single tag is not listed; the tag line needs at least two tags.
      if (currentCriteria.Tags.Count > 1)
      {
        string notesString = "";
        foreach (string typeString in currentCriteria.Tags)
        {
          // Each tag is prefixed with ", "; for tags A and B this gives ", A, B", and the Trim
          // below turns it into "A, B".
          notesString = $"{notesString}, {typeString}";
        }
        actualMessage += $"Art: {notesString.Trim(' ', ',')}";
      }
      // The dates and tags share one TextBlock, added only when at least one of them produced
      // text.
      if (actualMessage != "")
      {
        var tb = new TextBlock {Text = actualMessage};
        filterPanel.Children.Add(tb);
      }


      // As with tags, grades are only shown when there are two or more.
      if (currentCriteria.Evaluations.Count > 1)
      {
        var tb = new TextBlock {Text = "Zensuren:"};
        filterPanel.Children.Add(tb);

        foreach (var grading in currentCriteria.Evaluations)
        {
          tb = new TextBlock {Text = "   "};
          filterPanel.Children.Add(tb);
          // The converter is called directly with no parameter or culture, so each grade gets the
          // same image that bindings would show.
          ImageSource gradingImage = (ImageSource)new Zenmezo.Utils.EvaluationToImageConverter().Convert(grading, typeof(ImageSource), null, null);
          // Stretch.None draws the image at its own size inside the 16 by 16 box.
          var img = new Image {Source = gradingImage, Width = 16, Height = 16, Stretch = Stretch.None};
          filterPanel.Children.Add(img);
        }
        tb = new TextBlock {Text = ", "};
        filterPanel.Children.Add(tb);
      }

      if (ShowPupilAndCourse)
      {
        if (currentCriteria.CourseId != null)
        {
          // The course is looked up by id in the service's course list, so the panel shows its
          // current name.
          Course currentCourse = AllCourses.FirstOrDefault(c => c.Id == currentCriteria.CourseId.Value);
          if (currentCourse != null)
          {
            actualMessage = string.Format("Klasse/Kurs: {0}", currentCourse.Name);
            var tb = new TextBlock { Text = actualMessage };
            filterPanel.Children.Add(tb);
          }
          else
          {
            // This changes the shared criteria object, so a course id with no matching course is
            // dropped from the filter itself.
            currentCriteria.CourseId = null;
          }
        }
        if (currentCriteria.PupilId != null)
        {
          Pupil currentPupil = ZenmezoService.Instance.AllPupils.FirstOrDefault(p => p.Id == currentCriteria.PupilId.Value);
          if (currentPupil != null)
          {
            actualMessage = String.Format("Schüler: {0}", currentPupil);
            var tb = new TextBlock { Text = actualMessage };
            filterPanel.Children.Add(tb);
          }
          else
          {
            // Likewise, an id with no matching pupil is removed from the criteria.
            currentCriteria.PupilId = null;
          }
        }

      }
      // ShowPanel counts the controls that were added. The trailing ", " block therefore counts
      // as well, but it is only added together with the grades.
      bool newCriteria = filterPanel.Children.Count > 0;
      // InGeneral passes on ShowPupilAndCourse so receivers can tell which kind of panel sent the
      // state.
      Messenger.Default.Send(new PanelState { ShowPanel = newCriteria, InGeneral = ShowPupilAndCourse });
    }

    /// <summary>
    /// Translates a Datetime? to a string
    /// </summary>
    /// <param name="myDateTime">the Datetime</param>
    /// <returns>a string, maybe empty</returns>
    private object DateToString(DateTime? myDateTime) 
    {    
      if (myDateTime != null)
      {
        // An empty string is returned for a missing date, so a filter with only an end date reads
        // "Von: , Bis: ...".
        return myDateTime.Value.ToString(Constants.DateTimeUiFormat);
      }

      return string.Empty;
    }
  }
}
