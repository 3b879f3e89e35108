/*
 * Shows a login dialog that asks for a password and a database file. OK and Cancel only set the
 * dialog result, and the caller reads both values from the controls afterwards.
 */
using System.Windows;

namespace Zenmezo.Dialogs
{
  /// <summary>
  /// Interaktionslogik für LoginWindow.xaml
  /// </summary>
  public partial class LoginWindow
  {
    public LoginWindow()
    {
      InitializeComponent();
    }

    private void OkButton_OnClick(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
    }

    private void CancelButton_OnClick(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }

    public string Password => passwordBox.Password;

    /// <summary>
    /// The database file the user chose.
    /// </summary>
    public string DataBaseLocation => dataBaseLocationEdit.Text;

    private void LoginWindow_OnLoaded(object sender, RoutedEventArgs e)
    {
      // Focus starts in the password box so the user can type at once.
      passwordBox.Focus();
    }
  }
}
