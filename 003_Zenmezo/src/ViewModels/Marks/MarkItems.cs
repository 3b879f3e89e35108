using System.Collections.Generic;
using System.Windows;

using Zenmezo.ViewModels.Marks;

using Cyterix.Wpf.Mvvm;

namespace Zenmezo.ViewModels.Marks
{
	/// <summary>
	/// Fasst die Listen aus den verschiedenen Noten bzw. Notenbildretungsmodi zusammen.
	/// </summary>
	public class MarkItems : BindableBase
	{
		/// <summary>
		/// Base is fixed at construction; Detailed is a notifying property and can be replaced
		/// later.
		/// </summary>
		private readonly List<MarkScaleItemViewModel> baseItems;
		private readonly bool showAllMarks;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="baseItems">Liste mit den Noten</param>
		public MarkItems(List<MarkScaleItemViewModel> baseItems)
		{
			// With this constructor Detailed stays unset and ShowAllMarks is false, so Visible
			// always returns Base.
			this.baseItems = baseItems;
		}

		/// <summary>
		/// Ctor 2
		/// </summary>
		/// <param name="baseItems">Liste mit den Noten</param>
		/// <param name="detailed">Liste mit ausführlichen Noten</param>
		/// <param name="showAllMarks">Alle Noten anzeigen?</param>
		public MarkItems(List<MarkScaleItemViewModel> baseItems, List<MarkScaleItemViewModel> detailed, bool showAllMarks)
		{
			this.baseItems = baseItems;
			this.Detailed = detailed;
			this.showAllMarks = showAllMarks;
		}

		/// <summary>
		/// Noten als <see cref="List"/>
		/// </summary>
		public List<MarkScaleItemViewModel> Base
		{
			get { return this.baseItems; }
		}

		/// <summary>
		/// Noten als <see cref="List"/> nach Notengiebungsverfahren "Detailliert"
		/// </summary>
		public List<MarkScaleItemViewModel> Detailed
		{
			get { return this.Get<List<MarkScaleItemViewModel>>(() => this.Detailed); }
			// The third argument to Set is passed as true by this setter.
			set { this.Set(value, () => this.Detailed, true); }
		}

		/// <summary>
		/// Alle Noten, die im aktuellen Kontext sichtbar sein sollen
		/// </summary>
		public List<MarkScaleItemViewModel> Visible
		{
			get
			{
				// Picks the list by mode: false gives Base, true gives Detailed, which may be
				// unset when built with the first constructor.
				return this.ShowAllMarks == false ? this.Base : this.Detailed;
			}
		}

		/// <summary>
		/// Alle Noten anzeigen?
		/// </summary>
		public bool ShowAllMarks
		{
			get { return this.showAllMarks; }
		}
	}
}
