/*
 * Lays out one month of absences as a fixed 31-slot, per-day collection for display. AbsencesByDay
 * is built lazily on first read from AbsenceItemViewModels. Days without an absence get an empty
 * item, and slots past the month's end get placeholders with IsValid false. AddAbsence and
 * RemoveAbsence replace single slots by day index. None of the shown members raise
 * PropertyChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Zenmezo.Definitions;
using JetBrains.Annotations;
using Zenmezo.ViewModels.Absences;

namespace Zenmezo.Views.Absences {

	/// <summary>
	///     One month in the absences view
	/// </summary>
	public class AbsenceMonthRow : INotifyPropertyChanged {

		private ObservableCollection<AbsenceItemViewModel> absencesByDay;

		public int Month { get; set; }
		public int Year { get; set; }

		/// <summary>
		/// AbsenceItemViewModels must be non-null before AbsencesByDay is first read. Later changes
		/// to it are not reflected, because the slots are built only once.
		/// </summary>
		public AbsenceMonthRow( DateTime startOfMonth, ObservableCollection<AbsenceItemViewModel> absenceItemViewModels ) {
			this.StartOfMonth = startOfMonth;
			this.AbsenceItemViewModels = absenceItemViewModels;

			this.Month = startOfMonth.Month;
			this.Year = startOfMonth.Year;

			// For example, February 2024 gives 29, so slots at index 29 and 30 become invalid
			// placeholders.
			this.DaysInMonth = DateTime.DaysInMonth( startOfMonth.Year, startOfMonth.Month );
		}

		protected int DaysInMonth { get; set; }

		public string MonthDisplayName {
			get {
				return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName( this.Month ) + " " + this.Year;
			}
		}

		public DateTime StartOfMonth { get; set; }

		/// <summary>
		/// Accepts only absences dated in this row's year and month. A date on the 15th replaces
		/// slot 14.
		/// </summary>
		public bool AddAbsence( AbsenceItemViewModel absence ) {

			if( absence != null ) {
				if( absence.Date.HasValue ) {
					if( absence.Date.Value.Year == Year ) {
						if( absence.Date.Value.Month == Month ) {
							var index = absence.Date.Value.Day - 1;
							this.AbsencesByDay[ index ] = absence;
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Replaces the first slot holding this exact item with a blank item dated for that day. It
		/// returns false if the item is not in any slot.
		/// </summary>
		public bool RemoveAbsence( AbsenceItemViewModel absence ) {
			if( absence != null ) {
				if( this.AbsencesByDay.Contains( absence ) ) {
					var index = this.AbsencesByDay.IndexOf( absence );
					this.AbsencesByDay[ index ] = new AbsenceItemViewModel {
						Date = new DateTime( this.StartOfMonth.Year, this.StartOfMonth.Month, index + 1 )
					};
					return true;
				}
			}

			return false;
		}

		public ObservableCollection<AbsenceItemViewModel> AbsenceItemViewModels { get; set; }

		public ObservableCollection<AbsenceItemViewModel> AbsencesByDay {
			get {
				if( this.absencesByDay == null ) {
					this.absencesByDay = new ObservableCollection<AbsenceItemViewModel>();

					DateTime currentDayOfMonth = this.StartOfMonth;

					// Always produces 31 entries, so a day-minus-one index from AddAbsence is
					// always in range.
					for( int i = 0; i < 31; i++ ) {
						if( i + 1 <= this.DaysInMonth ) {
							// Compares dates only. When several items share a day, only the first
							// is used.
							AbsenceItemViewModel item  = this.AbsenceItemViewModels.FirstOrDefault( a => a.Date.HasValue && a.Date.Value.Date == currentDayOfMonth.Date) ?? new AbsenceItemViewModel {
								Date = currentDayOfMonth
							};
							this.absencesByDay.Add( item );
							currentDayOfMonth = currentDayOfMonth.AddDays( 1 );
						}
						else {
							this.absencesByDay.Add( new AbsenceItemViewModel { IsValid = false } );
						}
					}
				}

				return this.absencesByDay;
			}
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged( string propertyName ) {
			// Copying the handler to a local keeps an unsubscribe between the null check and the
			// invoke from causing a null reference.
			var handler = this.PropertyChanged;
			if( handler != null ) {
				handler.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
			}
		}

		#endregion

	}
}
