/*
 * Wraps a PasswordBox part and a SynTextBox part so the same secret can be typed masked or as
 * plain text, mirroring each edit into the other box and into the Password property. Only one
 * direction of syncing is attached at a time: PasswordChanged while ShowPassword is false and
 * TextChanged while it is true. This stops a copied value from echoing back through the other
 * handler. ErrorMessage drives the read-only HasError flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Cyterix.Wpf.Controls.Editors
{
    public class SynPasswordBox : ContentControl
    {
        private static readonly DependencyProperty ShowPasswordProperty =
            DependencyProperty.Register("ShowPassword", typeof(bool), typeof(SynPasswordBox), 
            new PropertyMetadata(false, OnShowPasswordChanged));

        private static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(SynPasswordBox));

        private static readonly DependencyProperty ErrorMessageProperty =
            DependencyProperty.Register("ErrorMessage", typeof(string), typeof(SynPasswordBox),
                new PropertyMetadata(null, OnErrorMessageChanged));

        private static readonly DependencyProperty HasErrorProperty =
            DependencyProperty.Register("HasError", typeof(bool), typeof(SynPasswordBox));

        private const string PasswordBoxElement = "PART_PasswordBox";
        private const string PasswordBoxTextElement = "PART_TextBox";

        private PasswordBox passwordBox;
        private SynTextBox textBox;

        static SynPasswordBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SynPasswordBox), new FrameworkPropertyMetadata(typeof(SynPasswordBox)));
        }

        /// <summary>
        /// HasError is true only for a message with some non-whitespace text; null, empty or "   "
        /// all give false.
        /// </summary>
        private static void OnErrorMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var passwordBox = (SynPasswordBox) d;
            passwordBox.HasError = !string.IsNullOrWhiteSpace(e.NewValue as string);
        }

        public bool HasError
        {
            get { return (bool) GetValue(HasErrorProperty); }
            // Private setter: the flag is only ever derived from ErrorMessage.
            private set { SetValue(HasErrorProperty, value); }
        }

        public string ErrorMessage
        {
            get { return (string) GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        public bool ShowPassword
        {
            get { return (bool) GetValue(ShowPasswordProperty); }
            set { SetValue(ShowPasswordProperty, value); }
        }

        public string Password
        {
            get { return (string) GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Both template parts must exist, since the copy handlers and ClearPassword use them
            // without a null check.
            passwordBox = (PasswordBox)Template.FindName(PasswordBoxElement, this);
            passwordBox.PasswordChanged += PasswordBox_PasswordChanged;

            textBox = (SynTextBox) Template.FindName(PasswordBoxTextElement, this);
            // ShowPassword may have been set before the parts existed, when its change callback
            // returned early, so the text box handler is swapped in here instead.
            if (ShowPassword)
                OnShowPassword();
        }

        /// <summary>
        /// Active only while ShowPassword is true. Setting passwordBox.Password here does not loop
        /// back, because PasswordChanged is detached in that mode.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Password = textBox.Text;
            passwordBox.Password = textBox.Text;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            Password = passwordBox.Password;
            textBox.Text = passwordBox.Password;
        }

        private static void OnShowPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = (SynPasswordBox)d;
            // Before OnApplyTemplate has found both parts there is nothing to rewire; the current
            // value is applied there later.
            if (obj.passwordBox == null || obj.textBox == null)
                return;

            if ((bool) e.NewValue)
                obj.OnShowPassword();
            else
                obj.OnHidePassword();
        }

        private void OnShowPassword()
        {
            passwordBox.PasswordChanged -= PasswordBox_PasswordChanged;
            textBox.TextChanged += TextBox_TextChanged;
        }

        private void OnHidePassword()
        {
            textBox.TextChanged -= TextBox_TextChanged;
            passwordBox.PasswordChanged += PasswordBox_PasswordChanged;
        }

        public void ClearPassword()
        {
            // Whichever handler is attached fires on its own box's change and copies the empty
            // string into Password and into the other box, so Password ends empty in either mode.
            textBox.Text = string.Empty;
            passwordBox.Password = string.Empty;
        }

        /// <summary>
        /// Declared without override, so it hides UIElement.Focus, and a call through a UIElement
        /// or Control reference runs the inherited method instead. Focus goes to the text box when
        /// ShowPassword is true and to the password box otherwise.
        /// </summary>
        public void Focus()
        {
            if (ShowPassword)
            {
                textBox.Focus();
                Keyboard.Focus(textBox);
            }
            else
            {
                passwordBox.Focus();
                Keyboard.Focus(passwordBox);
            }
        }
    }
}
