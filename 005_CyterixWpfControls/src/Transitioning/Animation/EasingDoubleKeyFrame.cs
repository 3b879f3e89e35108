/*
 * A double key frame that passes its progress through an optional IEasingFunction before it blends
 * linearly from the base value to Value.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace Cyterix.Wpf.Controls.Transitioning.Animation
{
	internal class EasingDoubleKeyFrame : DoubleKeyFrame
	{
		internal static readonly DependencyProperty EasingFunctionProperty =
			DependencyProperty.Register( "EasingFunction",
			                             typeof( IEasingFunction ),
			                             typeof( EasingDoubleKeyFrame ) );

		/// <summary>
		/// Freezable needs this factory so that the frame can be cloned and frozen.
		/// </summary>
		protected override Freezable CreateInstanceCore()
		{
			return new EasingDoubleKeyFrame();
		}

		internal IEasingFunction EasingFunction
		{
			get { return ( IEasingFunction )GetValue( EasingFunctionProperty ); }
			set { SetValue( EasingFunctionProperty, value ); }
		}

		protected override double InterpolateValueCore( double baseValue, double keyFrameProgress )
		{
			// The endpoints return exactly, so an easing function cannot move the first or last
			// value.
			if ( keyFrameProgress == 0 )
				return baseValue;

			if ( keyFrameProgress == 1 )
				return Value;

			double easedProgress = keyFrameProgress;

			if ( EasingFunction != null )
				easedProgress = EasingFunction.Ease( keyFrameProgress );

			// For example, base 10, Value 20, progress 0.5 and QuadraticEase give 0.25 eased
			// progress, so the result is 12.5.
			return InterpolateValueEase( baseValue, easedProgress );
		}

		double InterpolateValueEase( double baseValue, double easedProgress )
		{
			return baseValue + ( ( Value - baseValue ) * easedProgress );
		}
	}
}
