/*
 * A circular easing curve, 1 - sqrt(1 - t²), that can be run forward or mirrored. For example, t =
 * 0.6 gives 0.2 with EaseIn and 0.8 with EaseOut at t = 0.4.
 */
using System;
using System.Windows.Media.Animation;

namespace Cyterix.Wpf.Controls.Transitioning.Animation
{
	public class CircleEase : EasingFunctionBase, IEasingFunction
	{
		public double Ease( double normalizedTime )
		{
			if ( EasingMode == EasingMode.EaseIn )
				return f( normalizedTime );

			if ( EasingMode == EasingMode.EaseOut )
				return 1 - f( 1 - normalizedTime );

			// EaseInOut is not handled and falls back to linear.
			return normalizedTime;
		}

		static double f( double t )
		{
			return 1 - Math.Sqrt( 1 - t * t );
		}
	}
}
