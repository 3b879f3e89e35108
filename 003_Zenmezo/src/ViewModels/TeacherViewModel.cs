using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Helpers;
using Zenmezo.SeatingPlanner.Interfaces;
using Cyterix.Wpf.Mvvm;
using System;
using System.Data;
using System.Linq;
using System.Windows.Input;

namespace Zenmezo.ViewModels
{
    /// <summary>
    /// View model over one Teacher entity; name and contact setters write straight into that
    /// entity, so the entity holds unsaved edits until Save or RefreshItem.
    /// </summary>
    public class TeacherViewModel : EntityViewModelBase<Teacher>, ISeating
    {
        public TeacherViewModel(Teacher teacher) : base(teacher)
        { }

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
            set
            {
                seatingId = value;
                // Unlike the other setters this neither compares with the old value nor raises
                // PropertyChanged, so assigning the same Guid still marks the record as changed.
                NotifyChanges(true);
            }
        }

        bool isAssigned;
        public bool IsAssigned
        {
            get => isAssigned;
            set
            {
                // Assignment and checked/rotating state are view state only: they never call
                // NotifyChanges, so toggling them does not flag unsaved changes.
                if(isAssigned == value) { return; }
                isAssigned = value;
                RaisePropertyChanged(() => IsAssigned);
            }
        }

        double posX;
        public double PosX
        {
            get { return posX; }
            set
            {
                // Exact double comparison: a drag that lands on the same coordinate is ignored,
                // while any tiny difference marks the record as changed.
                if (posX == value) return;
                posX = value;
                NotifyChanges(true);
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
                NotifyChanges(true);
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
                NotifyChanges(true);
                RaisePropertyChanged(() => Angle);
            }
        }

        bool isRotating;
        public bool IsRotating
        {
            get => isRotating;
            set { isRotating = value; }
        }

        public Teacher Teacher => entity;

        public string Name
        {
            get { return entity.Name; }
            set
            {
                if (entity.Name == value)
                    return;

                // NotifyChanges runs before the entity is written, so a handler reacting to it
                // still reads the old name.
                NotifyChanges(true);
                entity.Name = value;
                RaisePropertyChanged(() => Name);
                // FullName has no backing field and is derived from Name and FirstName, so both
                // setters that feed it must raise it.
                RaisePropertyChanged(() => FullName);
            }
        }

        public string FullName
        {
            // Trim removes the separator when one part is empty, e.g. Name "Meyer" with empty
            // FirstName gives "Meyer", not "Meyer ".
            get { return String.Format("{0} {1}", entity.Name, entity.FirstName).Trim(); }
        }

        public string Title
        {
            get { return entity.Title; }
            set
            {
                if (entity.Title == value)
                    return;

                NotifyChanges(true);
                entity.Title = value;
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

        /// <summary>
        /// This property reads and writes FirstName despite its name; FullName puts entity.Name
        /// first.
        /// </summary>
        public string LastName
        {
            get { return entity.FirstName; }
            set
            {
                if (entity.FirstName == value)
                    return;

                NotifyChanges(true);
                entity.FirstName = value;
                RaisePropertyChanged(() => LastName);
                RaisePropertyChanged(() => FullName);
            }
        }

        public string EMail
        {
            get { return entity.CommunicationOther != null ? entity.CommunicationOther.Email.Trim() : String.Empty; }
            set
            {
                // Creating the CommunicationOther before the comparison means even a no-op
                // assignment leaves a new empty communication record attached to the entity.
                if (entity.CommunicationOther == null)
                {
                    entity.CommunicationOther = new CommunicationOther();
                }

                // The getter returns the trimmed value but this compares against the untrimmed
                // stored value, so writing back a displayed value that was trimmed counts as a
                // change.
                if (entity.CommunicationOther.Email == value)
                    return;

                NotifyChanges(true);
                entity.CommunicationOther.Email = value;
                RaisePropertyChanged(() => EMail);
            }
        }

        public DateTime? DateOfBirth
        {
            get { return entity.Birthdate; }
        }

        public string ReachableAt
        {
            get { return entity.CommunicationOther != null ? entity.CommunicationOther.Reachable.Trim() : String.Empty; }
            set
            {
                if (entity.CommunicationOther == null)
                {
                    entity.CommunicationOther = new CommunicationOther();
                }

                if (entity.CommunicationOther.Reachable == value)
                    return;

                NotifyChanges(true);
                entity.CommunicationOther.Reachable = value;
                RaisePropertyChanged(() => ReachableAt);
            }
        }

        public string Phone
        {
            get { return entity.CommunicationOther != null ? entity.CommunicationOther.Phone.Trim() : String.Empty; }
            set
            {
                if (entity.CommunicationOther == null)
                {
                    entity.CommunicationOther = new CommunicationOther();
                }

                if (entity.CommunicationOther.Phone == value)
                    return;

                NotifyChanges(true);
                entity.CommunicationOther.Phone = value;
                RaisePropertyChanged(() => Phone);
            }
        }

        public string PhoneTwo
        {
            get { return entity.CommunicationOther != null ? entity.CommunicationOther.PhoneTwo.Trim() : String.Empty; }
            set
            {
                if (entity.CommunicationOther == null)
                {
                    entity.CommunicationOther = new CommunicationOther();
                }

                if (entity.CommunicationOther.PhoneTwo == value)
                    return;

                NotifyChanges(true);
                entity.CommunicationOther.PhoneTwo = value;
                RaisePropertyChanged(() => PhoneTwo);
            }
        }

        public string Comment
        {
            get { return entity.Comment; }
            set
            {
                if (entity.Comment == value)
                    return;

                NotifyChanges(true);
                entity.Comment = value;
                RaisePropertyChanged(() => Comment);
            }
        }

        public string LetterGreeting
        {
            get { return entity.LetterGreeting; }
            set
            {
                if (entity.LetterGreeting == value)
                    return;

                NotifyChanges(true);
                entity.LetterGreeting = value;
                RaisePropertyChanged(() => LetterGreeting);
            }
        }

        public DateTime MaxDateOfBirth => DateTime.Now;

        public System.Collections.ObjectModel.ObservableCollection<String> LetterGreetingList
        {
            get
            {
                // Built anew on every read from the current names; gender is passed as null, so
                // the greetings do not depend on it.
                return Service.GetLetterGreetings(entity.FirstName, entity.Name, default(Gender?));
            }
        }

        public void SaveCommonData()
        {

        }

        public override void Save()
        {
            // Writes only when the base reports pending edits; the unit of work is disposed right
            // after Update, and the dirty flag is cleared only if Update returned without
            // throwing.
            if (IsEditing)
            {
                using (UnitOfWork uow = UnitOfWorkFactory.Create())
                {
                    uow.Teachers.Update(entity);
                }
                NotifyChanges(false);
            }
        }

        public override void RefreshItem()
        {
            using (UnitOfWork uow = UnitOfWorkFactory.Create())
            {
                // Replaces the entity with a fresh copy, dropping unsaved edits; if no row with
                // this Id exists, entity becomes null and every entity-backed property will then
                // throw. No PropertyChanged is raised here, so bound views keep showing old values
                // until refreshed some other way.
                entity = uow.Teachers.GetAll().Where(f => f.Id == entity.Id).FirstOrDefault();
            }
        }
    }
}
