using System;
using System.Windows;

using DevExpress.Mvvm;

using Zenmezo.DataAccess.Entities;

namespace Zenmezo.ViewModels.Marks
{
	/// <summary>
	/// Kontext einer Zeugnisnote (CertificationItem)
	/// </summary>
	public class CertificationItemViewModel : BindableBase
	{
		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="certificationItem"><see cref="CertificationItem"/></param>
		public CertificationItemViewModel(CertificationItem certificationItem)
		{
			// Fields are copied directly rather than through the setters, so loading the entity
			// never marks the view model dirty or raises change notifications.
			this.CertificationItem = certificationItem;

			this.calculatedValue = certificationItem.CalculatedValue;
			this.displayValue = certificationItem.DisplayValue;
			this.comment = certificationItem.Comment;
			this.date = certificationItem.Date;
			this.isLocked = certificationItem.IsLocked;
			this.pupilId = certificationItem.PupilId;
			this.subjectId = certificationItem.SubjectId;

			// A new entity starts dirty so it gets saved even if the user changes nothing; an
			// existing one starts clean.
			this.IsDirty = this.CertificationItem.Id == Guid.Empty;
		}

		/// <summary>
		/// <see cref="CertificationItem"/>
		/// </summary>
		public CertificationItem CertificationItem { get; set; }

		private string calculatedValue;

		/// <summary>
		/// Berechneter Wert
		/// </summary>
		public string CalculatedValue
		{
			get { return this.calculatedValue; }
			set
			{
				if (this.calculatedValue == value)
					return;

				this.calculatedValue = value;
				// Any real change to a value, comment or lock state marks the item dirty; setting
				// the same value again returns early and leaves IsDirty unchanged.
				this.IsDirty = true;

				this.RaisePropertyChanged(() => this.CalculatedValue);
			}
		}

		private string displayValue;

		/// <summary>
		/// Displayvalue
		/// </summary>
		public string DisplayValue
		{
			get { return this.displayValue; }
			set
			{
				if (this.displayValue == value)
					return;

				this.displayValue = value;
				this.IsDirty = true;

				this.RaisePropertyChanged(() => this.DisplayValue);
			}
		}

		private string comment;

		/// <summary>
		/// Kommentar
		/// </summary>
		public string Comment
		{
			get { return this.comment; }
			set
			{
				if (this.comment == value)
					return;

				this.comment = value;
				this.IsDirty = true;

				this.RaisePropertyChanged(() => this.Comment);
			}
		}

		/// <summary>
		/// Date, pupil and subject are read-only here and keep the values taken from the entity at
		/// construction.
		/// </summary>
		private DateTime? date;

		/// <summary>
		/// Datum
		/// </summary>
		public DateTime? Date
		{
			get { return this.date; }
			set { this.date = value; }
		}

		private Guid? pupilId;

		/// <summary>
		/// <see cref="Pupil"/>
		/// </summary>
		public Guid? PupilId
		{
			get { return this.pupilId; }
		}

		private Guid? subjectId;

		/// <summary>
		/// <see cref="Subject"/>
		/// </summary>
		public Guid? SubjectId
		{
			get { return this.subjectId; }
		}

		private bool isLocked;

		/// <summary>
		/// Zeugnis eingesperrt? (Kein Ändern mehr möglich)
		/// </summary>
		public bool IsLocked
		{
			get { return this.isLocked; }
			set
			{
				if (this.isLocked == value)
					return;

				this.isLocked = value;
				this.IsDirty = true;

				this.RaisePropertyChanged(() => this.IsLocked);
			}
		}

		/// <summary>
		/// IsDirty raises no change notification, so bindings are not told when it changes.
		/// </summary>
		private bool isDirty;

		/// <summary>
		/// Wert wurde geändert?
		/// </summary>
		public bool IsDirty
		{
			get { return this.isDirty; }
			set { this.isDirty = value; }
		}

		/// <summary>
		/// Zeugnisabschnitt
		/// </summary>
		public int Period
		{
			get
			{
				// Read live from the entity rather than from a copy, so it follows later changes
				// to CertificationItem.
				return this.CertificationItem.Period;
			}
		}

		/// <summary>
		/// Aktueller Durchschnitt
		/// </summary>
		/// <summary>Period 0 is the half-year certificate, any other the year certificate.</summary>
		public CertificationType CertificationType => this.Period == 0 ? CertificationType.HalfYear : CertificationType.FullYear;

		public string CurrentAverage { get; set; }

		/// <summary>
		/// Zeugnisnotenvorschlag
		/// </summary>
		public string CertificationMarkProposal { get; set; }

		/// <summary>
		/// Durchschnitt des Faches
		/// </summary>
		public string SubjectAverage { get; set; }

		/// <summary>
		/// Zeugnisdurchschnitt des Faches
		/// </summary>
		public string SubjectCertificationAverage { get; set; }

		/// <summary>
		/// Plain field with no notification; bindings will not see a new config assigned after they
		/// read it.
		/// </summary>
		private CertificationItemConfig certificationItemConfig;

		/// <summary>
		/// Gibt oder setzt die aktuelle <see cref="CertificationItemConfig"/>
		/// </summary>
		public CertificationItemConfig CertificationItemConfig
		{
			get { return this.certificationItemConfig; }
			set { this.certificationItemConfig = value; }
		}
	}
}
