/*
 * Runs a license window: it shows the license state and module list reported by LicenseCheck, and
 * sends entered customer details and a key to LicenseCheck for activation. An optional settings
 * object can set the window background and choose which of the seven customer fields appear, in
 * what order, with what caption, tooltip and read-only flag. The constructor pairs each configured
 * field with its label and text box, removes the unchosen ones from the grid, and stacks the
 * chosen ones in grid rows 1 to 7.
 */
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CyvaTec
{
	/// <summary>
	/// The License Manager Window
	/// </summary>
	public partial class LicenseManagerWindow : Window
	{
		/// <summary>
		/// Pairs a customer field type with its label and text box; Setting stays null until a
		/// visible setting of that type is matched in the constructor.
		/// </summary>
		private class FieldInfo
		{
			public ClientSettings.FieldType FieldType;
			public ClientSettings.FieldSettings Setting;
			public Label Label;
			public TextBox TextBox;
		}

		/// <summary>
		/// Initializes a new instance of the LicenseManagerWindow class.
		/// </summary>
		public LicenseManagerWindow() : this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the LicenseManagerWindow class.
		/// </summary>
		/// <param name="settings">Settings for the fields and appearance of the License Manager</param>
		public LicenseManagerWindow(ClientSettings.Settings settings)
		{
			InitializeComponent();
			ShowLicenseState();

			if (settings != null)
			{
				if (settings.WindowBackground != null)
				{
					Background = settings.WindowBackground;
				}

				if (settings.Fields != null)
				{
					// A fresh set of seven FieldInfo objects is built on each call, so the
					// matching and the Except below compare these same instances by reference.
					var allFields = GetAllFieldInfo();

					var fieldsWeWant = new List<FieldInfo>();

					// Fields are kept in settings order, which later decides their rows.
					foreach (var field in settings.Fields.Where(fs => fs.Visible))
					{
						var f = allFields.FirstOrDefault(fi => fi.FieldType == field.FieldType);
						f.Setting = field;
						fieldsWeWant.Add(f);
					}

					var fieldsWeDontWant = allFields.Except(fieldsWeWant);
					foreach (var field in fieldsWeDontWant)
					{
						mainGrid.Children.Remove(field.Label);
						mainGrid.Children.Remove(field.TextBox);
					}

					// Rows 1 to 7 follow the kept order; for example, with Email then Company
					// visible, Email goes to row 1, Company to row 2, and rows 3 to 7 collapse to
					// height zero.
					for (int i = 1; i < 8; i++)
					{
						var f = i - 1 < fieldsWeWant.Count ? fieldsWeWant[i - 1] : null;
						if (f != null)
						{
							mainGrid.RowDefinitions[i].Height = GridLength.Auto;
							Grid.SetRow(f.Label, i);
							Grid.SetRow(f.TextBox, i);
							f.Label.Visibility = System.Windows.Visibility.Visible;
							f.TextBox.Visibility = System.Windows.Visibility.Visible;
							f.TextBox.IsReadOnly = f.Setting.ReadOnly;

							// An empty caption or tooltip leaves the label text and tooltips
							// already on the controls.
							if (!string.IsNullOrEmpty(f.Setting.Text))
							{
								f.Label.Content = f.Setting.Text;
							}
							if (!string.IsNullOrEmpty(f.Setting.Tooltip))
							{
								f.Label.ToolTip = f.Setting.Tooltip;
								f.TextBox.ToolTip = f.Setting.Tooltip;
							}
						}
						else
						{
							mainGrid.RowDefinitions[i].Height = new GridLength(0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Sends the entered customer details with the entered key to the licensing library,
		/// then shows the state it reports.
		/// </summary>
		private void Activate_Click(object sender, RoutedEventArgs e)
		{
			// Empty boxes leave the stored LicenseCheck values as they were; only Company, Email
			// and FullName are sent, and the key is sent even when empty.
			if (!string.IsNullOrEmpty(tbCompany.Text)) LicenseCheck.Company = tbCompany.Text;
			if (!string.IsNullOrEmpty(tbEmail.Text)) LicenseCheck.Email = tbEmail.Text;
			if (!string.IsNullOrEmpty(tbFullName.Text)) LicenseCheck.UserName = tbFullName.Text;
			LicenseCheck.Register(tbLicenseKey.Text);
			ShowLicenseState();
		}

		private void ShowLicenseState()
		{
			ModulesListBox.ItemsSource = LicenseCheck.GetModuleInfosList();
			// When not activated, the status also shows the last status LicenseCheck reported.
			txtStatus.Text = LicenseCheck.IsActivated ? "Activated" : "Not activated (" + LicenseCheck.GetLastStatus() + ")";
		}

		FieldInfo[] GetAllFieldInfo()
		{
			FieldInfo[] fi = new FieldInfo[] {
				new FieldInfo { FieldType = ClientSettings.FieldType.Company, Label = lblCompany, TextBox = tbCompany },
				new FieldInfo { FieldType = ClientSettings.FieldType.Email, Label = lblEmail, TextBox = tbEmail },
				new FieldInfo { FieldType = ClientSettings.FieldType.FamilyName, Label = lblFamilyName, TextBox = tbFamilyName },
				new FieldInfo { FieldType = ClientSettings.FieldType.Forename, Label = lblForename, TextBox = tbForename },
				new FieldInfo { FieldType = ClientSettings.FieldType.FullName, Label = lblFullName, TextBox = tbFullName },
				new FieldInfo { FieldType = ClientSettings.FieldType.UserDefined1, Label = lblUserDefined1, TextBox = tbUserDefined1 },
				new FieldInfo { FieldType = ClientSettings.FieldType.UserDefined2, Label = lblUserDefined2, TextBox = tbUserDefined2 }
			};
			return fi;
		}
	}
}
