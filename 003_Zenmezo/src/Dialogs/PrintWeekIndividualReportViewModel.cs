/*
 * Edits the hour range for the individual week report. The view model starts from the static
 * SystemParameter values, and the view edits HoursFrom and HoursTo with change notification.
 * SaveCommand then writes them back as doubles. SystemParameter holds the range only in static
 * memory, so it returns to 1 and 24 each time the program starts.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.Common;
using log4net;
using Cyterix.Wpf.Mvvm;

namespace Zenmezo.Dialogs
{
    /// <summary>
    /// 导出工时周报个人统计的视图模型
    /// </summary>
    public class PrintWeekIndividualReportViewModel : ViewModelBase
    {
        public PrintWeekIndividualReportViewModel() 
        {
        }
        
        /// <summary>
        /// Fixed limits of 1 and 24, exposed read-only; the HoursFrom and HoursTo setters do not
        /// check values against them.
        /// </summary>
        public decimal MaxHours => 24;
        public decimal MinHours => 1;

        private decimal _hoursFrom = Convert.ToDecimal(SystemParameter.WeekReportStartedHours);
        public decimal HoursFrom
        {
            get => _hoursFrom;
            set
            {
                if (_hoursFrom == value) return;
                _hoursFrom = value;
                RaisePropertyChanged(() => HoursFrom);
            }
        }

        private decimal _hoursTo = Convert.ToDecimal(SystemParameter.WeekReportEndHours);
        public decimal HoursTo
        {
            get => _hoursTo;
            set
            {
                if (_hoursTo == value) return;
                _hoursTo = value;
                RaisePropertyChanged(() => HoursTo);
            }
        }

        /// <summary>
        /// Each get builds a new DelegateCommand; running it copies the current range back, e.g.
        /// HoursFrom 8.5m becomes 8.5 in SystemParameter.
        /// </summary>
        public ICommand SaveCommand => new DelegateCommand(() =>
        {
            SystemParameter.WeekReportStartedHours = Convert.ToDouble(HoursFrom);
            SystemParameter.WeekReportEndHours = Convert.ToDouble(HoursTo);
        });
    }

    /// <summary>
    /// The hour range of the individual week report, kept for the running program.
    /// </summary>
    public static class SystemParameter
    {
        /// <summary>
        /// Start values match MinHours and MaxHours, so a fresh run covers the full 1 to 24 range.
        /// </summary>
        public static double WeekReportStartedHours { get; set; } = 1;

        public static double WeekReportEndHours { get; set; } = 24;
    }
}
