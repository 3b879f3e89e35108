/*
 * A DependencyObject base that holds an EasingMode as a dependency property, so derived easing
 * functions can pick their curve direction through bindings or styles.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace Cyterix.Wpf.Controls.Transitioning.Animation
{
	public abstract class EasingFunctionBase : DependencyObject
	{
		/// <summary>
		/// No metadata is given, so the default is the enum's zero value.
		/// </summary>
		public static readonly DependencyProperty EasingModeProperty =
			DependencyProperty.Register( "EasingMode",
			                             typeof( EasingMode ),
			                             typeof( EasingFunctionBase ),
			                             null );

		public EasingMode EasingMode
		{
			get { return ( EasingMode )GetValue( EasingModeProperty ); }
			set { SetValue( EasingModeProperty, value ); }
		}
	}
}
