using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Zenmezo.SeatingPlanner.Helpers
{
	/// <summary>
	/// Base of the seating planner's view model: raises PropertyChanged by name or by property lambda.
	/// </summary>
	public abstract class NotificationObject : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
		{
			RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
		}
	}
}
