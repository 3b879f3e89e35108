/*
 * Wraps a Teacher entity for binding: name, title, contact and letter fields read from and write
 * through to the entity, while seat placement (position, angle, seating id) and UI flags live only
 * in this view model's own fields. Most setters return early on an unchanged value, otherwise set
 * IsModified and raise change notifications. Save reads IsModified to decide whether to write the
 * entity through a fresh UnitOfWork, then clears it. RefreshItem replaces the wrapped entity with
 * one re-read by Id.
 */
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Helpers;
using Zenmezo.SeatingPlanner.Interfaces;
using Cyterix.Wpf.Mvvm;
using Cyterix.Wpf.Mvvm.ViewModels;
using System;
using System.Data;
using System.Linq;
using System.Windows.Input;

namespace Zenmezo.ViewModels
{
    public class TeacherViewModel : EntityViewModelBase<Teacher>, ISeating
    {
        public TeacherViewModel(Teacher teacher) : base(teacher)
        { }

        /// <summary>
        /// Plain flag: setting it raises no change notification and leaves IsModified untouched.
        /// </summary>
        bool isChecked;
        public bool IsChecked
        {
            get => isChecked;
            set
            {
                isChecked = value;
            }
        }

        Guid seatingId;
        public Guid SeatingId
        {
            get => seatingId;
            // Marks the item modified on every assignment, even when the value is unchanged, and
            // raises no notification.
            set
            {
                seatingId = value;
                IsModified = true;
            }
        }

        bool isAssigned;
        public bool IsAssigned
        {
            get => isAssigned;
            set
            {
                // Equality guard keeps repeated assignments from raising redundant notifications;
                // like IsTeacher, this flag does not set IsModified.
                if(isAssigned == value) { return; }
                isAssigned = value;
                RaisePropertyChanged(() => IsAssigned);
            }
        }

        double posX;
        public double PosX
        {
            get { return posX; }
            // PosX, PosY and Angle share one pattern: exact double comparison, so any nonzero
            // difference such as 10.0 to 10.0001 counts as a change, marks the item modified and
            // notifies.
            set
            {
                if (posX == value) return;
                posX = value;
                IsModified = true;
                RaisePropertyChanged(() => PosX);
            }
        }

        double posY;
        public double PosY
        {
            get { return posY; }
            set
            {
                if (posY == value) return;
                posY = value;
                IsModified = true;
                RaisePropertyChanged(() => PosY);
            }
        }

        bool isTeacher;
        public bool IsTeacher
        {
            get => isTeacher;
            set
            {
                if (isTeacher == value) { return; }
                isTeacher = value;
                RaisePropertyChanged(() => IsTeacher);
            }
        }

        double angle;
        public double Angle
        {
            get { return angle; }
            set
            {
                if (angle == value) return;
                angle = value;
                IsModified = true;
                RaisePropertyChanged(() => Angle);
            }
        }

        bool isRotating;
        public bool IsRotating
        {
            get => isRotating;
            // Plain flag with no notification and no effect on IsModified.
            set { isRotating = value; }
        }

        public Teacher Teacher => Entity;

        public string Name
        {
            get { return Entity.Name; }
            // FullName is derived from Name, so a change here also notifies FullName; LastName
            // does the same.
            set
            {
                if (Entity.Name == value)
                    return;

                IsModified = true;
                Entity.Name = value;
                RaisePropertyChanged(() => Name);
                RaisePropertyChanged(() => FullName);
            }
        }

        public string FullName
        {
            // Trim removes the separator when one part is empty, e.g. Name "Meyer" with empty
            // LastName gives "Meyer", not "Meyer ".
            get { return String.Format("{0} {1}", Entity.Name, Entity.LastName).Trim(); }
        }

        public string Title
        {
            get { return Entity.Title; }
            set
            {
                if (Entity.Title == value)
                    return;

                IsModified = true;
                Entity.Title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        Uri icon;
        public Uri Icon
        {
            get { return icon; }
            private set {
                icon = value; }
        }
        public ICommand CloseCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }
        public Boolean Closed { get; set; } = false;

        public string LastName
        {
            get { return Entity.LastName; }
            set
            {
                if (Entity.LastName == value)
                    return;

                IsModified = true;
                Entity.LastName = value;
                RaisePropertyChanged(() => LastName);
                RaisePropertyChanged(() => FullName);
            }
        }

        public string EMail
        {
            // Returns the trimmed address, or String.Empty when EMail is null; the setter stores
            // the value untrimmed, so "a@b " is saved as is but read back as "a@b".
            get { return Entity.Contact.EMail != null ? Entity.Contact.EMail.Trim() : String.Empty; }
            set
            {
                // Creating the Contact before the comparison means even a no-op
                // assignment leaves a new empty contact attached to the entity.
                if (Entity.Contact == null)
                {
                    Entity.Contact = new Contact();
                }

                if (Entity.Contact.EMail == value)
                    return;

                IsModified = true;
                Entity.Contact.EMail = value;
                RaisePropertyChanged(() => EMail);
            }
        }

        public DateTime? DateOfBirth
        {
            get { return Entity.DateOfBirth; }
        }

        public string ReachableAt
        {
            // ReachableAt, Phone and PhoneTwo follow the EMail pattern: trimmed on read, empty
            // string for null, stored untrimmed, and the Contact is created before comparing.
            get { return Entity.Contact.ReachableAt != null ? Entity.Contact.ReachableAt.Trim() : String.Empty; }
            set
            {
                if (Entity.Contact == null)
                {
                    Entity.Contact = new Contact();
                }

                if (Entity.Contact.ReachableAt == value)
                    return;

                IsModified = true;
                Entity.Contact.ReachableAt = value;
                RaisePropertyChanged(() => ReachableAt);
            }
        }

        public string Phone
        {
            get { return Entity.Contact.PhoneNumber != null ? Entity.Contact.PhoneNumber.Trim() : String.Empty; }
            set
            {
                if (Entity.Contact == null)
                {
                    Entity.Contact = new Contact();
                }

                if (Entity.Contact.PhoneNumber == value)
                    return;

                IsModified = true;
                Entity.Contact.PhoneNumber = value;
                RaisePropertyChanged(() => Phone);
            }
        }

        public string PhoneTwo
        {
            get { return Entity.Contact.PhoneNumberTwo != null ? Entity.Contact.PhoneNumberTwo.Trim() : String.Empty; }
            set
            {
                if (Entity.Contact == null)
                {
                    Entity.Contact = new Contact();
                }

                if (Entity.Contact.PhoneNumberTwo == value)
                    return;

                IsModified = true;
                Entity.Contact.PhoneNumberTwo = value;
                RaisePropertyChanged(() => PhoneTwo);
            }
        }

        public string Comment
        {
            get { return Entity.Comment; }
            set
            {
                if (Entity.Comment == value)
                    return;

                IsModified = true;
                Entity.Comment = value;
                RaisePropertyChanged(() => Comment);
            }
        }

        public string LetterGreeting
        {
            // Maps to the entity's LetterGretting member; the view model property is the spelling
            // bindings use.
            get { return Entity.LetterGretting; }
            set
            {
                if (Entity.LetterGretting == value)
                    return;

                IsModified = true;
                Entity.LetterGretting = value;
                RaisePropertyChanged(() => LetterGreeting);
            }
        }

        /// <summary>
        /// Evaluated anew on every read, so it tracks the current local time rather than the time
        /// of construction.
        /// </summary>
        public DateTime MaxDateOfBirth => DateTime.Now;

        public System.Collections.ObjectModel.ObservableCollection<String> LetterGreetingList
        {
            get
            {
                // Computed on each read from the current Name and LastName with a null Gender?;
                // Name and LastName changes do not raise a notification for this property.
                return Zenmezo.Common.LetterGreetingGenerator.GetLetterGreetings(Entity.Name, Entity.LastName, default(Gender?));
            }
        }

        public void SaveCommonData()
        {

        }

        public override void Save()
        {
            // Nothing is written unless a setter has marked the item modified since the last
            // successful save.
            if (IsModified)
            {
                using (UnitOfWork uow = new UnitOfWork())
                {
                    // The unit of work is disposed right after the update; if Update throws, the
                    // exception leaves the method before the next step, so IsModified stays true.
                    uow.TeacherRepository.Update(Entity);
                }
                IsModified = false;
            }
        }

        public override void RefreshItem()
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                // Looks the teacher up again by the current entity's Id; if no row matches,
                // FirstOrDefault yields null and that null becomes the wrapped entity.
                Entity = uow.TeacherRepository.GetAll().Where(f => f.Id == Entity.Id).FirstOrDefault();
            }
        }
    }
}
