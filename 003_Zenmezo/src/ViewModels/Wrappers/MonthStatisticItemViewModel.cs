/*
 * Item for month statistics that is either a placeholder showing a given name or a real month. A
 * real month's caption is built once from the current culture's month name and the year.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;

namespace Zenmezo.ViewModels.Wrappers
{
	public class MonthStatisticItemViewModel : BindableBase
	{
		#region Fields

		private int _month;

		private int _year;

		private readonly string _monthName;

		private readonly bool _isPlaceholder;

		#endregion

		#region Construction

		public MonthStatisticItemViewModel(string monthName)
		{
			_monthName = monthName;
			// Month and Year stay at 0 for placeholders.
			_isPlaceholder = true;
		}

		public MonthStatisticItemViewModel(DateTime date)
		{
			Year = date.Year;
			Month = date.Month;
			// For month 3 under an English culture, the caption is "March" followed by a space and
			// the year. It is fixed here, so later changes to Month or Year do not update it.
			_monthName = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(Month) + " " + Year;
		}

		#endregion

		#region Properties

		public int Month
		{
			get { return _month; }
			set { _month = value; }
		}

		public int Year
		{
			get { return _year; }
			set { _year = value; }
		}

		public string MonthName
		{
			get { return _monthName; }
		}

		public bool IsPlaceholder
		{
			get { return _isPlaceholder; }
		}

		#endregion
	}
}
