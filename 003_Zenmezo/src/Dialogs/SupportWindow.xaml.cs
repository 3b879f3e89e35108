/*
 * Plain dialog whose OK and Cancel buttons close it, returning true or false to the caller of
 * ShowDialog.
 */
namespace Zenmezo.Dialogs;
using Singletons;

using System.Windows;
using DevExpress.Xpf.Core;


public partial class SupportWindow
{
	public SupportWindow()
	{
		InitializeComponent();
	}

	void OkButton_OnClick(object sender, RoutedEventArgs e)
	{
		DialogResult = true;
	}

	void CancelButton_OnClick(object sender, RoutedEventArgs e)
	{
		DialogResult = false;
	}
}
