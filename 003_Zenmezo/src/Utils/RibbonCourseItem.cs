/*
 * Models the entries of a ribbon course popup as a class hierarchy. A bindable base sits under an
 * abstract branch that carries a course view model and a command, beside leaf classes with no
 * members of their own. RibbonCourseItemDataTemplateSelector tells the entries apart by runtime
 * type alone and gives each its own template.
 */
using System.Windows.Input;
using DevExpress.Mvvm;
using Zenmezo.ViewModels;

namespace Zenmezo.Utils
{
    public class RibbonCourseItem : BindableBase
    {
        public RibbonCourseItem()
        {
        }

    }

    /// <summary>
    /// Entries that act on a course hold the target CourseItemViewModel and the ICommand that runs
    /// the action.
    /// </summary>
    public abstract class RibbonCourseItemWithCommand : RibbonCourseItem
    {
        protected RibbonCourseItemWithCommand()
        {
        }

        private CourseItemViewModel courseItemViewModel;

        public CourseItemViewModel CourseItemViewModel
        {
            get => courseItemViewModel;
            set
            {
                // Assigning the same reference raises no PropertyChanged, so bindings refresh only
                // on a real change.
                if (courseItemViewModel != value)
                {
                    courseItemViewModel = value;
                    RaisePropertyChanged(nameof(CourseItemViewModel));
                }
            }
        }

        private ICommand command;

        public ICommand Command
        {
            get => command;
            set
            {
                if (command != value)
                {
                    command = value;
                    RaisePropertyChanged(nameof(Command));
                }
            }
        }
    }

    /// <summary>
    /// Because each kind is told apart by its type, a new kind of entry needs its own class plus a
    /// matching branch in the template selector.
    /// </summary>
    public class RibbonCourseItemSelectCourse : RibbonCourseItemWithCommand
    {
        public RibbonCourseItemSelectCourse()
        {
        }
    }
    public class RibbonCourseItemCreateNew : RibbonCourseItemWithCommand
    {
        public RibbonCourseItemCreateNew()
        {
        }
    }
    public class RibbonCourseItemDelete : RibbonCourseItemWithCommand
    {
        public RibbonCourseItemDelete()
        {
        }
    }

    public class RibbonCourseItemDoArchive : RibbonCourseItemWithCommand
    {
        public RibbonCourseItemDoArchive()
        {
        }
    }

    public class RibbonCourseItemUndoArchive : RibbonCourseItemWithCommand
    {
        public RibbonCourseItemUndoArchive()
        {
        }
    }

    /// <summary>
    /// Archived-courses and separator entries derive from the plain base, so they carry no command
    /// or course.
    /// </summary>
    public class RibbonArchivedCourses : RibbonCourseItem
    {
        public RibbonArchivedCourses()
        {
        }
    }

    public class RibbonCourseItemSeparator : RibbonCourseItem
    {
        public RibbonCourseItemSeparator()
        {
        }
    }
}
