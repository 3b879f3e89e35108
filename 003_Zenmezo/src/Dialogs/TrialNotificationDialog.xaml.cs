/*
 * Shows a trial message in a window owned by the application's main window. The title and message
 * come from the constructor, and the button handler closes the window.
 */
using DevExpress.Xpf.Core;
using System.Windows;

namespace Zenmezo.Dialogs
{
	/// <summary>
	/// TrialNotificationDialog.xaml 的交互逻辑
	/// </summary>
	public partial class TrialNotificationDialog : DXWindow
	{
		public static readonly DependencyProperty MessageProperty =
			DependencyProperty.Register(nameof(Message), typeof(string), typeof(TrialNotificationDialog));

		public TrialNotificationDialog(string message, string title)
		{
			Owner = Application.Current.MainWindow;
			Title = title;
			// Message is set before InitializeComponent, so the text is already present when the
			// XAML content is built.
			Message = message;

			InitializeComponent();
		}


		public string Message
		{
			get => (string)GetValue(MessageProperty);
			set => SetValue(MessageProperty, value);
		}

		private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
