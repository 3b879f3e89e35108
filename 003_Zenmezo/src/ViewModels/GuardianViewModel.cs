/*
 * Wraps one Guardian entity for editing in a WPF view. Each property setter writes straight into
 * the entity, sets IsModified and raises change notifications. Save writes the entity through a
 * new UnitOfWork only when IsModified is set, and RefreshItem reloads the entity from the
 * repository. The commands copy e-mail, phone, address or last name into this guardian, either
 * from the pupil found in ZenmezoService.Instance.AllPupils or from another GuardianViewModel
 * passed as the parameter. Guardians, the guardian menu headers and the slot visibility flags all
 * read from the owning PupilViewModel.
 */
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Cyterix.Wpf.Mvvm.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Zenmezo.ViewModels
{
    public class GuardianViewModel : EntityViewModelBase<Guardian>
    {
        /// <summary>
        /// Owning pupil, set only by the two-argument constructor. The other constructors leave it
        /// null, so Guardians, the three guardian header properties and the slot visibility flags
        /// need a GuardianViewModel built with a PupilViewModel.
        /// </summary>
        PupilViewModel pupilViewModel;
        public GuardianViewModel(Guardian guardian)
            : base(guardian)
        {
        }

        public GuardianViewModel(Guardian guardian, PupilViewModel pupilViewModel)
            : base(guardian)
        {
            this.pupilViewModel = pupilViewModel;
        }

        /// <summary>
        /// Wraps a fresh Guardian with no Contact or Address. The first write to an e-mail, phone
        /// or address property creates those objects.
        /// </summary>
        public GuardianViewModel() : this(new Guardian())
        {
                
        }

        public Guardian Guardian => Entity;

        public string Name
        {
            get => Entity.Name;
            set
            {
                if (Entity.Name == value) return;
                // The equality check above has already returned on an equal value, so this
                // comparison is always true at this point.
                IsModified = Name != value;
                Entity.Name = value;
                RaisePropertyChanged();
                RaisePropertyChanged("GuardiansFullName");
            }
        }

        public string LastName
        {
            get => Entity.LastName;
            set
            {
                if (Entity.LastName == value) return;
                // As in Name, this always yields true because equal values have already returned.
                IsModified = LastName != value;
                Entity.LastName = value;
                RaisePropertyChanged();
                RaisePropertyChanged("GuardiansFullName");
                // The slot headers of the menus show the last name.
                RaisePropertyChanged("ContextMenuGuardian0Header");
                RaisePropertyChanged("ContextMenuGuardian1Header");
                RaisePropertyChanged("ContextMenuGuardian2Header");
            }
        }

        public string EMail
        {
            get
            {
                // E-mail and phone share one Contact object. Either getter returns empty while it is
                // null.
                if (Entity.Contact == null) return String.Empty;
                return Entity.Contact.EMail;
            }
            set
            {
                if (Entity.Contact == null)
                {
                    // The Contact object is created on first write, so setting only a phone also
                    // creates the holder for the e-mail.
                    Entity.Contact = new Contact();
                }

                // Reached only after Contact exists, so comparing against a null e-mail here still
                // marks the guardian modified when an empty string arrives.
                if (Entity.Contact.EMail == value) return;
                IsModified = true;
                Entity.Contact.EMail = value;
                RaisePropertyChanged();
            }
        }

        public string Phone
        {
            get
            {
                if (Entity.Contact == null) return String.Empty;
                return Entity.Contact.PhoneNumber;
            }
            set
            {
                if (Entity.Contact == null)
                {
                    Entity.Contact = new Contact();
                }

                // Same pattern as EMail: Contact was created above if needed, and any differing
                // value, including empty for a null number, sets IsModified.
                if (Entity.Contact.PhoneNumber == value) return;
                IsModified = true;
                Entity.Contact.PhoneNumber = value;
                RaisePropertyChanged();
            }
        }

        public string LetterGreeting
        {
            // The entity property is named LetterGretting, and this view model maps it to
            // LetterGreeting.
            get => Entity.LetterGretting;
            set
            {
                if (Entity.LetterGretting == value) return;
                IsModified = true;
                Entity.LetterGretting = value;
                RaisePropertyChanged();
            }
        }

        public string Zip
        {
            get
            {
                if (Entity.Address == null) return string.Empty;
                return Entity.Address.Zip;
            }
            set
            {
                if (Entity.Address == null)
                {
                    Entity.Address = new Address();
                }

                // Unlike Country, a null stored Zip compared with an incoming empty string counts
                // as a change and sets IsModified.
                if (Entity.Address.Zip == value) return;
                IsModified = true;
                Entity.Address.Zip = value;
                RaisePropertyChanged();
            }
        }

        public string Street
        {
            get
            {
                if (Entity.Address == null) return string.Empty;
                return Entity.Address.Street;
            }
            set
            {
                if (Entity.Address == null)
                {
                    Entity.Address = new Address();
                }

                if (Entity.Address.Street == value) return;
                IsModified = true;
                Entity.Address.Street = value;
                RaisePropertyChanged();
            }
        }

        public string City
        {
            get
            {
                if (Entity.Address == null) return string.Empty;
                return Entity.Address.City;
            }
            set
            {
                if (Entity.Address == null)
                {
                    Entity.Address = new Address();
                }

                if (Entity.Address.City == value) return;
                IsModified = true;
                Entity.Address.City = value;
                RaisePropertyChanged();
            }
        }

        public string Country
        {
            get
            {
                if (Entity.Address == null) return string.Empty;
                return Entity.Address.Country;
            }
            set
            {
                if (Entity.Address == null)
                {
                    Entity.Address = new Address();
                }

                // A stored null and an incoming empty string count as equal here, so clearing an
                // unset country raises no notification and leaves IsModified alone. Example: with
                // no Address, setting Country to "" creates the Address, finds Country null and
                // value empty, and returns.
                if (Entity.Address.Country == null && value == string.Empty ||
                    Entity.Address.Country == value) return;
                IsModified = true;
                Entity.Address.Country = value;
                RaisePropertyChanged();
            }
        }

        public string Comment
        {
            get => Entity.Comment;
            set
            {
                if (Entity.Comment == value) return;
                IsModified = true;
                Entity.Comment = value;
                RaisePropertyChanged();
            }
        }

        public string Role
        {
            get
            {
                // An empty or whitespace role is shown as Zenmezo.Common.Constants.NotAssigned, so the getter
                // never returns blank. The setter stores whatever it gets.
                if (Entity == null || String.IsNullOrWhiteSpace(Entity.Role)) { return Zenmezo.Common.Constants.NotAssigned; }
                return Entity.Role;
            }
            set
            {
                if (Entity.Role == value) return;
                IsModified = true;
                Entity.Role = value;
                RaisePropertyChanged();
                RaisePropertyChanged("GuardiansFullName");
            }
        }

        /// <summary>
        /// Static, so every guardian shares the same list from the service.
        /// </summary>
        public static List<string> RoleSuggestions { get => ZenmezoService.Instance.GuardianRoles; }

        public ObservableCollection<string> LetterGreetingList
        {
            get
            {
                // Built anew on each read from the current Name, LastName and Role. Role may be
                // the NotAssigned constant when no role is set. No change notification is raised
                // for this list when those properties change.
                return Zenmezo.Common.LetterGreetingGenerator.GetLetterGreetings(Name, LastName, null, Role);
            }
        }
        public IEnumerable<string> Countries => ZenmezoService.Instance.Countries;
        
        /// <summary>
        /// Plain auto-property with no change notification and no link to the entity.
        /// </summary>
        public String PupilFullname { get; set; }

        public string ContextMenuPupilHeader { get => Zenmezo.Properties.Resources.Label_Pupil; }
        public string ContextMenuGuardian0Header { get => pupilViewModel.ContextMenuGuardian0Header; }
        public string ContextMenuGuardian1Header { get => pupilViewModel.ContextMenuGuardian1Header; }
        public string ContextMenuGuardian2Header { get => pupilViewModel.ContextMenuGuardian2Header; }

        /// <summary>
        /// True when the pupil has fewer than one guardian, or when this instance is Guardians[0]
        /// by the == comparison. Example: with two guardians and this at index 0, slot 0 is true,
        /// slot 1 is false because Guardians[1] is another instance, and slot 2 is true because the
        /// count is below three.
        /// </summary>
        public bool IsGuardian0Visible
        {
            get
            {
                if (Guardians.Count < 1) { return true; }
                if ((this == Guardians[0]))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same rule for index 1: true when the list has fewer than two entries or this is the
        /// second guardian.
        /// </summary>
        public bool IsGuardian1Visible
        {
            get
            {
                if (Guardians.Count < 2) { return true; }
                if ((this == Guardians[1]))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same rule for index 2: true when the list has fewer than three entries or this is the
        /// third guardian.
        /// </summary>
        public bool IsGuardian2Visible
        {
            get
            {
                if (Guardians.Count < 3) { return true; }
                if ((this == Guardians[2]))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Each read of this property creates a new DelegateCommand instance. The other command
        /// properties below do the same.
        /// </summary>
        public DelegateCommand GetEmailFromPupilCommand { get => new DelegateCommand(GetEmailFromPupil); }

        public void GetEmailFromPupil()
        {
            // The pupil is found by PupilId among the loaded pupils. If none
            // matches, nothing is copied.
            var pupil = ZenmezoService.Instance.AllPupils.Where(x => x.Id == Entity.PupilId).FirstOrDefault();
            if (pupil != null)
            {
                EMail = pupil.Contact.EMail;
            }
        }

        public DelegateCommand GetPhoneFromPupilCommand { get => new DelegateCommand(GetPhoneFromPupil); }

        public void GetPhoneFromPupil()
        {
            // Same lookup as GetEmailFromPupil. The value goes through the Phone setter, so
            // IsModified is set only when the number actually differs.
            var pupil = ZenmezoService.Instance.AllPupils.Where(x => x.Id == Entity.PupilId).FirstOrDefault();
            if (pupil != null)
            {
                Phone = pupil.Contact.PhoneNumber;
            }
        }

        public DelegateCommand GetAddressFromPupilCommand { get => new DelegateCommand(GetAddressFromPupil); }

        public void GetAddressFromPupil()
        {
            // Copies the four fields through their setters in turn. Each setter creates the
            // Address if needed, raises its own notification and sets IsModified only on a real
            // change.
            var pupil = ZenmezoService.Instance.AllPupils.Where(x => x.Id == Entity.PupilId).FirstOrDefault();
            if (pupil != null)
            {
                City = pupil.Address.City;
                Street = pupil.Address.Street;
                Zip = pupil.Address.Zip;
                Country = pupil.Address.Country;
            }
        }
        
        public DelegateCommand<object> GetGuardianAddressCommand { get => new DelegateCommand<object>(GetGuardianAddress); }

        public void GetGuardianAddress(object parameter)
        {
            // Any parameter that is not a GuardianViewModel, including null, is ignored.
            var guardian = parameter as GuardianViewModel;
            if (guardian != null)
            {
                // The source getters return empty strings when the source has no Address. Example:
                // when neither guardian has an Address, the City setter creates one here, finds
                // null versus "" unequal and stores "" with IsModified set. Country stays null
                // because of its null-or-empty rule.
                City = guardian.City;
                Street = guardian.Street;
                Country = guardian.Country;
                Zip = guardian.Zip;
            }
        }

        public DelegateCommand<object> GetLastNameOfGuardianCommand { get => new DelegateCommand<object>(GetLastNameOfGuardian); }

        public void GetLastNameOfGuardian(object parameter)
        {
            var guardian = parameter as GuardianViewModel;
            if (guardian != null)
            {
                // Goes through the LastName setter, so the full-name and menu header notifications
                // are raised too.
                LastName = guardian.LastName;
            }
        }

        public DelegateCommand<object> GetEmailOfGuardianCommand { get => new DelegateCommand<object>(GetEmailOfGuardian); }

        public void GetEmailOfGuardian(object parameter)
        {
            var guardian = parameter as GuardianViewModel;
            if (guardian != null)
            {
                // Reads through the source's EMail getter, so a source without a Contact copies an
                // empty string and still creates a Contact here.
                EMail = guardian.EMail;
            }
        }

        public DelegateCommand<object> GetPhoneOfGuardianCommand { get => new DelegateCommand<object>(GetPhoneOfGuardian); }

        public void GetPhoneOfGuardian(object parameter)
        {
            var guardian = parameter as GuardianViewModel;
            if (guardian != null)
            {
                Phone = guardian.Phone;
            }
        }

        public ObservableCollection<GuardianViewModel> Guardians
        {
            get
            {
                // The list is owned by the PupilViewModel, so every guardian of that pupil sees
                // the same collection.
                return pupilViewModel.Guardians;
            }
        }

        public override void Save()
        {
            if (IsModified)
            {
                // A new UnitOfWork is opened and disposed for each save. No unit of work is opened
                // when nothing changed.
                using (var unitOfWork = new UnitOfWork())
                {
                    unitOfWork.GuardianRepository.Save(Entity);
                }
                // The flag is cleared only after the unit of work is disposed. If Save throws,
                // the guardian stays marked as modified.
                IsModified = false;
            }
        }

        public override void RefreshItem()
        {
            // Reads by the current entity's Id. This must happen before Entity is replaced,
            // because Guardian is simply Entity.
            using (var unitOfWork = new UnitOfWork())
            {
                // This replaces the wrapped entity. If no guardian with this Id is found, Entity
                // becomes null, and only the Role getter guards against that.
                Entity = unitOfWork.GuardianRepository.Get(Guardian.Id);
            }
        }
    }
}
