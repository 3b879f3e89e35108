/*
 * Dialog shell whose OK and Cancel buttons close it with true or false. The Loaded handler reads
 * whether the window is shown in the designer and discards the result.
 */
namespace Zenmezo.Dialogs;

using System.ComponentModel;
using System.Windows;
using Singletons;

using DevExpress.Xpf.Core;


/// <summary>
/// Interaction logic for WeekSchedulerReportWindow.xaml
/// </summary>
public partial class WeekSchedulerReportWindow : DXWindow
{
	public WeekSchedulerReportWindow()
	{
		InitializeComponent();
	}

	void WeekSchedulerReportWindow_OnLoaded(object sender, RoutedEventArgs e)
	{
		var _ = DesignerProperties.GetIsInDesignMode(this);
	}

	void CancelButton_OnClick(object sender, RoutedEventArgs e)
	{
		DialogResult = false;
	}

	/// <summary>
	/// Closes the dialog; the caller sees true from ShowDialog.
	/// </summary>
	void OkButton_OnClick(object sender, RoutedEventArgs e)
	{
		DialogResult = true;
	}
}
