/*
 * Edits a bindable EMail address and offers a button that hands a mailto link for that address to
 * the shell, which opens the mail handler registered for mailto.
 */
namespace Zenmezo.Views;

using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using Zenmezo;

public partial class EMailEditControl : UserControl
{
    public EMailEditControl()
    {
        InitializeComponent();
    }

    public static readonly DependencyProperty EMailProperty =
        DependencyProperty.Register("EMail", typeof (string), typeof (EMailEditControl), new PropertyMetadata(null));

    public string EMail
    {
        get { return (string) GetValue(EMailProperty); }
        set { SetValue(EMailProperty, value); }
    }

    private void SendMailButton_OnClick(object sender, RoutedEventArgs e)
    {
        Process sendMailProcess = new Process();
        // Shell execution is what allows a mailto URI, rather than an executable path, to be
        // started. A null EMail interpolates to an empty string and yields a bare "mailto:" link.
        sendMailProcess.StartInfo.UseShellExecute = true;
        sendMailProcess.StartInfo.FileName = $"mailto:{EMail}";

        sendMailProcess.Start();
    }
}
