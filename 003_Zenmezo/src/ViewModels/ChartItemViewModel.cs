/*
 * Holds one chart point per month, carrying the month, an absence count and a duration.
 */
using DevExpress.Mvvm;
using System;

namespace Zenmezo.ViewModels
{
    public class ChartItemViewModel : BindableBase
    {
        public ChartItemViewModel(DateTime month)
        {
            this.Month = month;
        }
        /// <summary>
        /// Unlike Month and Abcenses, this is a plain auto-property and raises no change
        /// notification, so bound views won't see later updates.
        /// </summary>
        public double Duration
        {
            get;
            set;
        }
        public DateTime Month
        {
            get { return GetProperty(() => Month); }
            set { SetProperty(() => Month, value); }
        }
        public int Abcenses
        {
            get { return GetProperty(() => Abcenses); }
            set { SetProperty(() => Abcenses, value); }
        }
    }
}
