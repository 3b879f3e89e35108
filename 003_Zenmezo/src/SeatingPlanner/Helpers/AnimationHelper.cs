using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Zenmezo.SeatingPlanner
{
	/// <summary>
	/// Starts a double animation of one dependency property, as the seating plan's zoom rectangle
	/// fades out.
	/// </summary>
	public static class AnimationHelper
	{
		/// <summary>
		/// Animates the property from its current value to toValue in animationDurationSeconds; the
		/// handler, when given, runs once the animation has completed.
		/// </summary>
		public static void StartAnimation(UIElement animatedElement, DependencyProperty dependencyProperty, double toValue, double animationDurationSeconds, EventHandler completedEvent)
		{
			var fromValue = (double)animatedElement.GetValue(dependencyProperty);

			var animation = new DoubleAnimation();
			animation.From = fromValue;
			animation.To = toValue;
			animation.Duration = TimeSpan.FromSeconds(animationDurationSeconds);
			animation.Completed += delegate(object sender, EventArgs e)
			{
				// The final value is set before the animation is removed, so the property keeps it.
				animatedElement.SetValue(dependencyProperty, animatedElement.GetValue(dependencyProperty));
				CancelAnimation(animatedElement, dependencyProperty);
				if (completedEvent != null)
				{
					completedEvent(sender, e);
				}
			};

			animation.Freeze();
			animatedElement.BeginAnimation(dependencyProperty, animation);
		}

		/// <summary>
		/// Removes a running animation from the property.
		/// </summary>
		public static void CancelAnimation(UIElement animatedElement, DependencyProperty dependencyProperty)
		{
			animatedElement.BeginAnimation(dependencyProperty, null);
		}
	}
}
