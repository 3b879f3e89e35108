/*
 * A popup that positions itself through its own placement callback, putting its top-left corner at
 * the point given by the OffsetX and OffsetY dependency properties, measured from the placement
 * target.
 */
using System;
using System.Windows.Controls.Primitives;


namespace Zenmezo.Controls
{
    public class CustomPopup : System.Windows.Controls.Primitives.Popup
	{
		public CustomPopup()
		{
			// Combining keeps any callback already assigned; when none is assigned, the result is
			// just this one.
			this.CustomPopupPlacementCallback = (CustomPopupPlacementCallback)
				System.Delegate.Combine(this.CustomPopupPlacementCallback,
				new CustomPopupPlacementCallback(PlacementCallback));
		}

		/// <summary>
		/// Registered without metadata, so both offsets default to 0, and the popup then sits at
		/// the target's top-left corner.
		/// </summary>
		public static readonly System.Windows.DependencyProperty OffsetXProperty =
			System.Windows.DependencyProperty.Register("OffsetX",
			typeof(int), typeof(CustomPopup));
		public static readonly System.Windows.DependencyProperty OffsetYProperty =
			System.Windows.DependencyProperty.Register("OffsetY",
			typeof(int), typeof(CustomPopup));

		public int OffsetX
		{
			get
			{
				return (int)this.GetValue(OffsetXProperty);
			}
			set
			{
				this.SetValue(OffsetXProperty, value);
			}
		}

		public int OffsetY
		{
			get
			{
				return (int)this.GetValue(OffsetYProperty);
			}
			set
			{
				this.SetValue(OffsetYProperty, value);
			}
		}

		private CustomPopupPlacement[] PlacementCallback(
			System.Windows.Size popupSize, System.Windows.Size targetSize,
			System.Windows.Point offset)
		{
			System.Windows.Point point = new System.Windows.Point();

			point.Y = this.OffsetY;
			point.X = this.OffsetX;

			CustomPopupPlacement[] ttplaces =
				new CustomPopupPlacement[2];

			// Position the popup.
			ttplaces[0] = new CustomPopupPlacement(point,
				PopupPrimaryAxis.Horizontal);
			return ttplaces;
		}
	}
}
