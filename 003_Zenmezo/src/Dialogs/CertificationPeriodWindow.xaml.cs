using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;

using Zenmezo.Common;
using Zenmezo.ViewModels;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace Zenmezo.Dialogs
{
    /// <summary>
    /// Logique d'interaction pour CertificationPeriodWindow.xaml
    /// </summary>
    public partial class CertificationPeriodWindow : DXWindow
    {
        /// <summary>
        /// Course whose LastPeriodDate is set and saved when OK is pressed with a date inside the
        /// allowed range.
        /// </summary>
        private readonly CourseViewModel _courseViewModel;
        private readonly DateTime _lastDate;
        private readonly DateTime _upper;

        public CertificationPeriodWindow(CourseViewModel courseViewModel)
        {
            _courseViewModel = courseViewModel;

            InitializeComponent();

            // Earliest accepted date: today minus (Constants.Certification.Period - 1) years. With
            // two periods, today 2024-06-10 gives 2023-06-10.
            _lastDate = DateTime.Today.AddYears(-(Constants.Certification.Period - 1));
            // Latest accepted date is 18 years after the earliest one, so 2023-06-10 gives
            // 2041-06-10.
            _upper = _lastDate.AddYears(18);

            // The editor limits match the IsValid bounds, so the picker offers the same range that
            // OK checks.
            LastPeriodEdit.MinValue = _lastDate;
            LastPeriodEdit.MaxValue = _upper;
        }

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            if (IsValid)
            {
                // The course is assigned before the update so the saved record carries the new
                // date.
                _courseViewModel.Entity.LastDateOfPeriod1 = LastPeriodDate;

                // update course model
                using (var unitOfWork = new DataAccess.UnitOfWork())
                {
                    unitOfWork.CourseRepository.Update(_courseViewModel.Entity);
                }

                DialogResult = true;
                return;
            }

            // Invalid date: the dialog stays open and the message shows both bounds as short
            // dates.
            var message = string.Format(Properties.Resources.CertificationPeriodWindow_Ok_OnClick_Ok_, _lastDate.Date.ToShortDateString(), _upper.Date.ToShortDateString());
            DXMessageBox.Show(this, message, Properties.Resources.Ok, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
        }

        private bool IsValid => LastPeriodEdit.DateTime >= _lastDate && LastPeriodEdit.DateTime <= _upper;

        private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// The time part is dropped, so the stored value is always midnight of the chosen day.
        /// </summary>
        public DateTime? LastPeriodDate => LastPeriodEdit.DateTime.Date;
    }
}
