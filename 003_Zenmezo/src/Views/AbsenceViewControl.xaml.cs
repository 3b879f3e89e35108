/*
 * Code-behind for a WPF view that shows a pupil's absences in a DevExpress grid and a chart. The
 * constructor links grid focus to the view model's selected absence, and whenever a non-null
 * DataContext arrives it hands the grid, scroller and chart to the AbsencesViewModel. Grid
 * handlers commit each cell edit at once, block the Duration editor on rows without a duration,
 * and save a dirty absence when its editor closes. After saving, a refresh message is broadcast.
 * Chart mouse handlers build a hover tooltip from the hit series point.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Absences;

namespace Zenmezo.Views {
	/// <summary>
	///     Interaction logic for AbsenceViewControl.xaml
	/// </summary>
	public partial class AbsenceViewControl {

		#region Constructor

		public AbsenceViewControl() {
			this.InitializeComponent();

			this.absencesTableView.FocusedRowChanged += this.absencesTableView_FocusedRowChanged;

			// DataContext is cast directly, so any non-null context that is not an
			// AbsencesViewModel throws InvalidCastException here.
			this.DataContextChanged += (x, y) => {
				if( this.DataContext == null ) { return; }

				( (AbsencesViewModel)this.DataContext ).GridControl = this.AbsencesGridControl;
				( (AbsencesViewModel)this.DataContext ).Scroller = this.Scroller;
				( (AbsencesViewModel)this.DataContext ).ChartLoaded( this.chart );
			};
		}

		#endregion

		#region AbsenceMonthRow Event Handlers

		/// <summary>
		/// Saves only rows that have an Absence and are flagged dirty, then clears the flag.
		/// </summary>
		private void absencesTableView_HiddenEditor( object sender, EditorEventArgs e ) {
			AbsenceItemViewModel itemViewModel = e.Row as AbsenceItemViewModel;

			if( itemViewModel == null ) { return; }

			if( itemViewModel.Absence == null || !itemViewModel.IsDirty ) { return; }

			// save changes here
			using( UnitOfWork uof = new UnitOfWork( false ) ) {
				uof.Save( itemViewModel.Absence );
				itemViewModel.IsDirty = false;
			}

			// Broadcasts the pupil id with refreshAbsenceMonthRows set, so the month rows are
			// rebuilt after the save.
			Messenger.Default.Send( new RefreshAbsencesMessage( itemViewModel.Pupil.Pupil.Id, refreshAbsenceMonthRows: true ) );
		}

		/// <summary>
		/// Posting the editor on every change pushes the value into the bound row right away, not
		/// only when the editor closes.
		/// </summary>
		private void GridControl_OnCellValueChanging( object sender, CellValueChangedEventArgs e ) {
			TableView tableView = sender as TableView;

			if( tableView != null ) {
				tableView.PostEditor();
			}
		}

		private void TableView_ShowingEditor( object sender, ShowingEditorEventArgs e ) {
			if( e.Column.FieldName == "Duration" ) {
				// The cast assumes every grid row is an AbsenceItemViewModel.
				AbsenceItemViewModel itemViewModel = (AbsenceItemViewModel)this.AbsencesGridControl.GetRow( e.RowHandle );

				// A blank or whitespace AbsenceDuration cancels editing of the Duration cell.
				e.Cancel = string.IsNullOrWhiteSpace( itemViewModel.AbsenceDuration );
			}
		}

		#endregion

		#region Chart Mouse events

		private void chart_MouseLeave( object sender, MouseEventArgs e ) {
			this.tooltip1.IsOpen = false;
		}

		/// <summary>
		/// Hit-tests the cursor and picks the tooltip template from the series name and the point
		/// value.
		/// </summary>
		private void chart_MouseMove( object sender, MouseEventArgs e ) {
			ChartHitInfo hitInfo = this.chart.CalcHitInfo( e.GetPosition( this.chart ) );
			if( hitInfo != null && hitInfo.SeriesPoint != null ) {
				SeriesPoint elem = hitInfo.SeriesPoint;
				Series series = elem.Series;

				string message = string.Empty;

				string explanation = "unentschuldigt";

				double value = elem.Value;

				// The excused and partly excused series switch the wording, and all other series
				// keep the default.
				if( series.Name == "ExcusedDailySeries" || series.Name == "PartlyExcusedSeries" ) {
					explanation = "entschuldigt";
				}

				if( series.Name == "ExcusedDailySeries" || series.Name == "DailyNotExcusedSeries" ) {
					if( value == 1 ) {
						message = "{0} ganzen Tag {1} im {2}";
					} else if( value > 1 ) {
						message = "{0} ganze Tage {1} im {2}";
					}
				} else if( series.Name == "PartlyExcusedSeries" || series.Name == "PartlyNotExcusedSeries" ) {
					// Partial-day series take the hour count from the tagged ChartItemViewModel's
					// Duration, not from the point value.
					ChartItemViewModel absenceMonthRow = elem.Tag as ChartItemViewModel;

					if( absenceMonthRow != null ) {
						value = absenceMonthRow.Duration;
						if( value == 1 ) {
							message = "{0} Stunde {1} im {2}";
						} else if( value > 1 ) {
							message = "{0} Stunden {1} im {2}";
						}
					}
				}

				// For example, a PartlyNotExcusedSeries point whose tag Duration is 3 uses the
				// plural hours template. A value of 0 or less matches no template, so the tooltip
				// text is empty.
				this.tooltip_text.Text = string.Format( message, value, explanation, elem.Argument );

				this.tooltip1.Placement = PlacementMode.Mouse;
				this.tooltip1.IsOpen = true;

				this.Cursor = System.Windows.Input.Cursors.Hand;
			} else {
				this.tooltip1.IsOpen = false;
				this.Cursor = System.Windows.Input.Cursors.Arrow;
			}
		}

		#endregion

		#region Grid Event Handlers

		/// <summary>
		/// A focused row that is not an AbsenceItemViewModel sets SelectedAbsence to null.
		/// </summary>
		private void absencesTableView_FocusedRowChanged( object sender, FocusedRowChangedEventArgs e ) {
			AbsencesViewModel viewModel = this.DataContext as AbsencesViewModel;

			if( viewModel == null ) { return; }

			viewModel.SelectedAbsence = e.NewRow as AbsenceItemViewModel;
		}

		#endregion
	}
}
