/*
 * Pairs a PupilViewModel with a checked flag and an enabled flag for a list where pupils are
 * picked for adding, and turns those flags plus the pupil's gender into a display brush. The
 * remaining properties pass the pupil's picture, names and gender through for binding.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Mvvm;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.ViewModels
{
    public class PupilForAddViewModel : ViewModelBase
    {
        public PupilForAddViewModel(PupilViewModel pupilViewModel, bool enabled)
        {
            Pupil = pupilViewModel;
            IsEnabled = enabled;
        }

        public PupilViewModel Pupil { get; private set; }
        private bool _isChecked;

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value) return;

                // A disabled row refuses a check and stores false instead of the requested value.
                if (IsEnabled == false)
                {
                    _isChecked = false;
                    return;
                }
                _isChecked = value;
                RaisePropertyChanged(nameof(PupilColor));
            }
        }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled == value)
                    return;
                // Turning IsEnabled off does not clear a check that is already set; only later
                // IsChecked writes are refused.
                _isEnabled = value;
                RaisePropertyChanged(nameof(PupilColor));
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// Unchecked rows are gray. A checked pupil with no gender is black, one whose gender has
        /// integer value 2 is blue, and any other gender is red.
        /// </summary>
        public Brush PupilColor
        {
            get
            {
                if (IsChecked == true)
                {
                    if (Pupil.Gender.HasValue)
                    {
                        if ((int)Pupil.Gender.Value != 2)
                        {
                            return System.Windows.Media.Brushes.Red;
                        }
                        return System.Windows.Media.Brushes.Blue;
                    }
                    return System.Windows.Media.Brushes.Black;
                }
                return System.Windows.Media.Brushes.Gray;
                
            }
        }

        public BitmapImage Picture
        {
            get { return Pupil.Picture; }
        }

        public string Name { get
            {
                return Pupil.Name;
            } }
        public string LastName
        {
            get { return Pupil.LastName; }
        }

        public Gender? Gender
        {
            get { return Pupil.Gender; }
        }
    }
}
