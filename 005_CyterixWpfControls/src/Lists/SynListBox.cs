/*
 * A ListBox that generates a SynListBoxItem container for every item, even items that are already
 * controls. It adds a VerticalScrollBarHeight value for styles to bind to. When AutoClosePopup is
 * set, releasing the mouse inside the list closes any popups that contain it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Cyterix.Wpf.Controls.Lists
{
	public class SynListBox : ListBox
	{
		public static readonly DependencyProperty VerticalScrollBarHeightProperty = DependencyProperty.Register("VerticalScrollBarHeight", typeof(double), typeof(SynListBox));

		public static readonly DependencyProperty AutoClosePopupProperty          = DependencyProperty.Register("AutoClosePopup",       typeof(bool),   typeof(SynListBox));

		static SynListBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata( typeof( SynListBox ),
			                                          new FrameworkPropertyMetadata( typeof( SynListBox ) ) );
		}

		#region Base-Overrides

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new SynListBoxItem();
		}

		/// <summary>
		/// Returning false makes WPF wrap every item, including UIElements, in a SynListBoxItem.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride( object item )
		{
			return false;
		}

		#endregion

		public double VerticalScrollBarHeight
		{
			get { return ( double )GetValue( VerticalScrollBarHeightProperty ); }
			set { SetValue( VerticalScrollBarHeightProperty , value ); }
		}
		
		public bool AutoClosePopup
		{
			get { return ( bool )GetValue( AutoClosePopupProperty ); }
			set { SetValue( AutoClosePopupProperty , value ); }
		}

		protected override void OnPreviewMouseUp( MouseButtonEventArgs e )
		{
			
			if ( AutoClosePopup )
			{
				FrameworkElement parent = this;
				// This walks the logical Parent chain, not the visual tree, up to the root. It
				// keeps going after a match, so nested popups are all closed.
				while ( ( parent = parent.Parent as FrameworkElement ) != null )
				{
					if ( parent is Popup popup )
					{
						popup.IsOpen = false;
					}
				}
			}
			// The base handler runs after the popups are closed, so selection still happens on the
			// same click.
			base.OnPreviewMouseUp( e );
		}
	}
}
