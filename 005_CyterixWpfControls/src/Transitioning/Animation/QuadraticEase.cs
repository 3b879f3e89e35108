/*
 * An easing function that squares its input, so 0.5 becomes 0.25.
 */
using System.Windows.Media.Animation;

namespace Cyterix.Wpf.Controls.Transitioning.Animation
{
	internal class QuadraticEase : IEasingFunction
	{
		double IEasingFunction.Ease( double normalizedTime )
		{
			return normalizedTime * normalizedTime;
		}
	}
}
