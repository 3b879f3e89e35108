/*
 * Lets the user pick an hour and a minute. The caller sets Hour and Minute and shows the window as
 * a dialog. When DialogResult is true, the caller reads back the edited values and HasChanges.
 */
using System.Windows;

namespace Zenmezo.Dialogs
{
	/// <summary>
	/// TimeInputWindow.xaml 的交互逻辑
	/// </summary>
	public partial class TimeInputWindow : Window
	{
		public TimeInputWindow()
		{
			InitializeComponent();
		}

		public int Hour { get; set; }

		public int Minute { get; set; }

		/// <summary>
		/// 标记是否有修改值
		/// </summary>
		public bool HasChanges { get; set; } = false;

		private void Window_Initialized(object sender, System.EventArgs e)
		{
			var position = System.Windows.Forms.Control.MousePosition;
			var point = new System.Windows.Point { X = position.X, Y = position.Y };
			Top = point.Y;
			Left = point.X;

			this.HourEdit.Value = Hour;
			this.MinuteEdit.Value = Minute;
		}

		private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// The values are copied again here because values the caller assigns after
			// construction are not yet set when Initialized runs.
			this.HourEdit.Value = Hour;
			this.MinuteEdit.Value = Minute;
		}


		private void OkBtn_Click(object sender, RoutedEventArgs e)
		{
			int hour = (int)this.HourEdit.Value;
			int minute = (int)this.MinuteEdit.Value;

			// For example, editing 9:30 to 9:45 gives true. Both values are cut to int before they
			// are compared.
			HasChanges = hour != Hour || minute != Minute;
			Hour = hour;
			Minute = minute;
			DialogResult = true;
		}

		private void CancelBtn_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}
	}
}
