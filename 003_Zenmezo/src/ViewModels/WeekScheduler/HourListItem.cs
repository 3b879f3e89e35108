/*
 * Bindable hour number with a check flag that raises PropertyChanged only when its value changes.
 */
namespace Zenmezo.ViewModels.WeekScheduler
{
	public class HourListItem : ViewModelBase
	{
		private bool _IsChecked;

		public HourListItem(int hour)
		{
			Hour = hour;
		}

		public int Hour { get; set; }

		public bool IsChecked
		{
			get
			{
				return _IsChecked;
			}
			set
			{
				if (_IsChecked != value)
				{
					_IsChecked = value;
					RaisePropertyChanged(nameof(IsChecked));
				}
			}
		}
	}
}
