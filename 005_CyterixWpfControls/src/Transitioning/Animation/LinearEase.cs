/*
 * An easing function that returns its input unchanged.
 */
using System.Windows.Media.Animation;

namespace Cyterix.Wpf.Controls.Transitioning.Animation
{
	internal class LinearEase : IEasingFunction
	{
		/// <summary>
		/// Because this is an explicit implementation, Ease can only be called through
		/// IEasingFunction.
		/// </summary>
		double IEasingFunction.Ease( double normalizedTime )
		{
			return normalizedTime;
		}
	}
}
