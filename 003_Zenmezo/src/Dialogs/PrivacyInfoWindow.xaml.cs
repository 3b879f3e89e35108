/*
 * Shows a privacy notice fetched from the service and lets the user opt out of seeing it again. On
 * load, the checkbox is prefilled from the stored setting. OK writes the checkbox state back to
 * that setting and closes the dialog with true.
 */
namespace Zenmezo.Dialogs;
using Zenmezo.Configuration;

using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using DevExpress.Xpf.Core;


/// <summary>
/// Interaction logic for PrivacyInfoWindow.xaml
/// </summary>
public partial class PrivacyInfoWindow : DXWindow
{
	public PrivacyInfoWindow()
	{
		InitializeComponent();
	}

	void OkButton_OnClick(object sender, RoutedEventArgs e)
	{
		var dontShowFurther = false;
		// An indeterminate checkbox has no value, so it is stored as false and the notice keeps
		// showing.
		if (this.agreeCheckEdit.IsChecked.HasValue)
		{
			dontShowFurther = this.agreeCheckEdit.IsChecked.Value;
		}

		UserSettings.Default.DoNotShowPrivacyNotice = dontShowFurther;
		DialogResult = true;
	}

	void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
	{
		// UseShellExecute lets the shell open the URL with its default handler, and marking the
		// event handled stops any further navigation.
		var _ = Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
		e.Handled = true;
	}

	void PrivacyInfoWindow_OnLoaded(object sender, RoutedEventArgs e)
	{
		this.privacyText.Text = ZenmezoService.Instance.GetPrivacyNotice();
		this.agreeCheckEdit.IsChecked = UserSettings.Default.DoNotShowPrivacyNotice;
	}
}
