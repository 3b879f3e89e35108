using System;
using System.Globalization;

using DevExpress.Mvvm;

namespace Zenmezo.ViewModels.Marks
{
	/// <summary>
	/// Kontext einer Note zur direkten Eingabe in einem <see cref="EditableListViewModel"/>
	/// </summary>
	public class MarkScaleItemViewModel : BindableBase
	{
		/// <summary>
		/// Ctor
		/// </summary>
		public MarkScaleItemViewModel()
		{
			// Listeners of OnScoreChanged and OnPercentageChanged are notified by default; set
			// CanRaiseChangedEvents to false to mute them, for example during bulk loading.
			this.CanRaiseChangedEvents = true;
		}

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="infoText">Infotext zum Bereich</param>
		/// <param name="mark"><see cref="Mark"/></param>
		/// <param name="percentage">Prozentuale Angabe</param>
		public MarkScaleItemViewModel(string infoText, Mark mark, double percentage)
			: this()
		{
			this.InfoText = infoText;
			this.Mark = mark;
			// Goes through the setter, so a nonzero percentage raises the change event while still
			// inside the constructor, before any handler can be attached.
			this.Percentage = percentage;
		}

		private string areaText;

		/// <summary>
		/// THU-Schlüssel
		/// </summary>
		public string AreaText
		{
			get
			{
				return this.areaText;
			}
			set
			{
				if (this.areaText == value)
					return;

				this.areaText = value;

				this.RaisePropertyChanged(() => this.AreaText);
			}
		}

		private string infoText;

		/// <summary>
		/// Infotext
		/// </summary>
		public string InfoText
		{
			get
			{
				return this.infoText;
			}
			set
			{
				if (this.infoText == value)
					return;

				this.infoText = value;

				this.RaisePropertyChanged(() => this.InfoText);
			}
		}

		private Mark mark;

		/// <summary>
		/// <see cref="Mark"/>
		/// </summary>
		public Mark Mark
		{
			get
			{
				return this.mark;
			}
			set
			{
				this.mark = value;
			}
		}

		private double score;

		/// <summary>
		/// Punkte
		/// </summary>
		public double Score
		{
			get
			{
				return this.score;
			}
			set
			{
				// A change is skipped only when the difference is below double.Epsilon, in effect
				// only for an identical value; for example 2.0 to 2.0000001 still counts as a
				// change.
				if (Math.Abs(this.score - value) < double.Epsilon)
					return;

				this.score = value;
				// ScoreDisplayValue is derived from score, so it has to be re-notified together
				// with Score.
				this.RaisePropertyChanged("ScoreDisplayValue");
				this.RaisePropertyChanged("Score");
				this.RaiseScoreChanged();
			}
		}

		private string scoreDisplayValue;

		/// <summary>
		/// Anzeigewert des Scores
		/// </summary>
		public string ScoreDisplayValue
		{
			get
			{
				// Formatted fresh on every read with the current culture; under a German culture
				// 2.5 shows as "2,5".
				this.scoreDisplayValue = this.score.ToString(CultureInfo.CurrentCulture);
				return this.scoreDisplayValue;
			}
		}

		public delegate void OnScoreChangedHandler(object sender, EventArgs args);
		public event OnScoreChangedHandler OnScoreChanged;

		private double percentage;

		/// <summary>
		/// Percent
		/// </summary>
		public double Percentage
		{
			get
			{
				return this.percentage;
			}
			set
			{
				if (Math.Abs(this.percentage - value) < double.Epsilon)
					return;

				this.percentage = value;
				// The name must match the property spelling PercentagteDisplayValue exactly, or
				// the display binding will not refresh.
				this.RaisePropertyChanged("PercentagteDisplayValue");
				this.RaisePropertyChanged("Percentage");
				this.RaisePercentageChanged();
			}
		}

		/// <summary>
		/// Anzeigewert für percentage
		/// </summary>
		public string PercentagteDisplayValue
		{
			get
			{
				double x = this.Percentage;
				// Shows at most two decimals with no trailing zeros: 33.333 becomes "33.33" and 50
				// becomes "50".
				return x.ToString("0.##", CultureInfo.CurrentCulture);
			}
		}

		public delegate void OnPercentageChangedHandler(object sender, EventArgs args);
		public event OnPercentageChangedHandler OnPercentageChanged;

		private bool isValid;

		/// <summary>
		/// Wider Notenreihe
		/// </summary>
		public bool IsValid
		{
			get
			{
				return this.isValid;
			}
			set
			{
				if (this.isValid == value)
					return;

				this.isValid = value;

				this.RaisePropertyChanged(() => this.IsValid);
			}
		}

		private bool canRaiseChangedEvents;

		/// <summary>
		/// Explizites Feuern der Ereignisse
		/// </summary>
		public bool CanRaiseChangedEvents
		{
			get { return this.canRaiseChangedEvents; }
			set { this.canRaiseChangedEvents = value; }
		}

		/// <summary>
		/// Feuern von OnScoreChanged
		/// </summary>
		private void RaiseScoreChanged()
		{
			if (this.OnScoreChanged == null)
				return;

			if (this.CanRaiseChangedEvents == false)
				return;

			// Passes null as the event arguments, so handlers must not read args.
			this.OnScoreChanged(this, null);
		}

		/// <summary>
		/// Feuern von OnPercentageChanged
		/// </summary>
		private void RaisePercentageChanged()
		{
			// Does nothing when there are no subscribers or when event raising is muted;
			// property-changed notifications are raised either way.
			if (this.OnPercentageChanged == null)
				return;

			if (this.CanRaiseChangedEvents == false)
				return;

			this.OnPercentageChanged(this, null);
		}

		private bool isBaseItem;

		/// <summary>
		/// Gibt an, ob es sich hierbei um einen Vorgabewert handelt, oder, falls nein, um einen Notenbildungswert
		/// </summary>
		public bool IsBaseItem
		{
			get { return this.isBaseItem; }
			set { this.isBaseItem = value; }
		}

		/// <summary>
		/// Range text "(bound &gt;= x score)" shown for the row.
		/// </summary>
		public string InitialScore
		{
			get { return this.GetValue<string>(); }
			set { this.SetValue(value); }
		}

		/// <summary>
		/// Set when the row's score lies past its bound.
		/// </summary>
		public bool IsOutOfRange
		{
			get { return this.GetValue<bool>(); }
			set { this.SetValue(value); }
		}
	}
}
