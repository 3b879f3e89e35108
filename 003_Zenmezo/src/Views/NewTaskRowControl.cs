/*
 * Provides a new-task input row that creates its own view model and binds to it. The
 * PupilAndCourse dependency property resizes two grid columns. Any PupilCourseState message from
 * the default messenger replays the show animation. Hiding the row resets the view model's input,
 * and showing it queues keyboard focus onto the title editor.
 */
namespace Zenmezo.Views;

using System;
using System.ComponentModel;
using DevExpress.Mvvm;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Singletons;
using System.Windows.Input;
using Zenmezo;

public partial class NewTaskRowControl : UserControl
{
    private readonly NewTaskRowViewModel _newTaskRowControlVM;
    public static readonly DependencyProperty PupilAndCourseProperty = DependencyProperty.Register("PupilAndCourse",
        typeof(bool), typeof(NewTaskRowControl),
        new UIPropertyMetadata(true, OnShowPupilAndCourse));

    public NewTaskRowControl()
    {
        // The view model is set as DataContext before InitializeComponent, so bindings in the
        // markup resolve against it from the start.
        _newTaskRowControlVM = new NewTaskRowViewModel(this);
        this.DataContext = _newTaskRowControlVM;
        
        InitializeComponent();
        // Outside the designer the pupil and course column starts shown, as PupilAndCourse's
        // default says; a row bound to false hides it through OnShowPupilAndCourse.
        if(!DesignerProperties.GetIsInDesignMode(this))
        {
            SecondColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star));
            FirstColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(10));
        }            

        this.Loaded += OnLoaded;

        // The message content is ignored. Every PupilCourseState message simply restarts the show
        // storyboard on this control.
        Messenger.Default.Register<PupilCourseState>(this, (message) => ShowStoryboard.Begin(this));
    }
    private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
    }

    private void NewTaskRowControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (!IsVisible)
        {
            _newTaskRowControlVM.ResetInput();
        }
        else
        {
            SetFocus();
        }
    }

    public void SetFocus()
    {
        // Focus is deferred at Input priority so it runs after pending layout and render work,
        // when the newly visible editor can accept focus.
        this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
        {
            TitleEdit.Focus();
            Keyboard.Focus(TitleEdit);
        }));
    }

    private static void OnShowPupilAndCourse(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var newTaskRowControl = d as NewTaskRowControl;

        if (newTaskRowControl == null)
            return;

        // True gives the second column all remaining width and the first column a fixed 10 units.
        // False collapses both columns to zero width.
        if ((bool)e.NewValue)
        {
            newTaskRowControl.SecondColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star));
            newTaskRowControl.FirstColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(10));
        }
        else
        {
            newTaskRowControl.SecondColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(0));
            newTaskRowControl.FirstColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(0));  
        }
    }

    private System.Windows.Media.Animation.Storyboard ShowStoryboard => (System.Windows.Media.Animation.Storyboard)Resources["ShowStoryboard"];

    public bool PupilAndCourse
    {
        get { return (bool) GetValue(PupilAndCourseProperty); }
        set { SetValue(PupilAndCourseProperty, value); }
    }
}
