// Stand-in for DevExpress.Xpf.Editors (DevExpress WPF Editors): each editor is the matching WPF control with an
// EditValue kept in step with the control's own value. BaseEdit and TextEditBase are interfaces here, because the
// editors derive from different WPF classes.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace DevExpress.Xpf.Editors
{
    public interface BaseEdit
    {
        object EditValue { get; set; }
    }

    public interface TextEditBase : BaseEdit
    {
        string Text { get; set; }
    }

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    public class CustomDisplayTextEventArgs : RoutedEventArgs
    {
        public object EditValue { get; set; }

        public string DisplayText { get; set; }
    }

    public class ProcessNewValueEventArgs : RoutedEventArgs
    {
        public string DisplayText { get; set; }
    }

    public delegate void ProcessNewValueEventHandler(DependencyObject sender, ProcessNewValueEventArgs e);

    public enum PopupCloseMode
    {
        Normal,
        Cancel
    }

    public class ClosePopupEventArgs : RoutedEventArgs
    {
        public ClosePopupEventArgs(PopupCloseMode closeMode)
        {
            CloseMode = closeMode;
        }

        public PopupCloseMode CloseMode { get; }
    }

    static class EditValueRegistration
    {
        public static DependencyProperty Register(Type ownerType, PropertyChangedCallback changed)
        {
            return DependencyProperty.Register("EditValue", typeof(object), ownerType,
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, changed));
        }
    }

    public class TextEdit : TextBox, TextEditBase
    {
        public static readonly DependencyProperty EditValueProperty = EditValueRegistration.Register(typeof(TextEdit),
            (d, e) => ((TextEdit)d).OnEditValueChanged(e.OldValue, e.NewValue));

        /// <summary>The input mask; the stand-in keeps it but does not apply it.</summary>
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(
            "Mask", typeof(string), typeof(TextEdit), new PropertyMetadata(null));

        public event EventHandler<EditValueChangedEventArgs> EditValueChanged;

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
            var text = Convert.ToString(newValue);
            if (Text != text)
                Text = text;
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(oldValue, newValue));
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (Convert.ToString(EditValue) != Text)
                EditValue = Text;
        }
    }

    public class ButtonInfo : FrameworkContentElement
    {
        public event RoutedEventHandler Click;

        public GlyphKind GlyphKind { get; set; }
    }

    public enum GlyphKind
    {
        None,
        User,
        Regular,
        Apply,
        Cancel
    }

    public class ButtonInfoCollection : ObservableCollection<ButtonInfo>
    {
    }

    /// <summary>
    /// Buttons, AllowDefaultButton and ShowText are only stored here. No buttons are drawn, so
    /// ButtonInfo.Click never fires. DevExpress shows the buttons beside the text and raises Click
    /// when one is pressed.
    /// </summary>
    public class ButtonEdit : TextEdit
    {
        public bool AllowDefaultButton { get; set; } = true;

        public bool ShowText { get; set; } = true;

        public ButtonInfoCollection Buttons { get; } = new ButtonInfoCollection();
    }

    public class SpinEdit : TextEdit
    {
        public bool IsFloatValue { get; set; } = true;

        /// <summary>Without float values only whole numbers can be typed.</summary>
        protected override void OnPreviewTextInput(System.Windows.Input.TextCompositionEventArgs e)
        {
            if (!IsFloatValue && e.Text.Trim('-', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9').Length > 0)
                e.Handled = true;
            base.OnPreviewTextInput(e);
        }

        public decimal Increment { get; set; } = 1m;

        /// <summary>
        /// Typing leaves the text string in EditValue here, and this getter converts it with
        /// Convert.ToDecimal in the current culture. DevExpress SpinEdit keeps a decimal EditValue.
        /// </summary>
        public decimal Value
        {
            get { return EditValue == null ? 0m : Convert.ToDecimal(EditValue); }
            set { EditValue = value; }
        }

        public void SpinUp()
        {
            Value += Increment;
        }

        public void SpinDown()
        {
            Value -= Increment;
        }
    }

    public class ComboBoxEdit : ComboBox, BaseEdit
    {
        public static readonly DependencyProperty EditValueProperty = EditValueRegistration.Register(typeof(ComboBoxEdit),
            (d, e) => ((ComboBoxEdit)d).OnEditValueChanged(e.OldValue, e.NewValue));

        public event EventHandler<EditValueChangedEventArgs> EditValueChanged;

        /// <summary>
        /// Never raised in this stub, so the shown text is always the WPF ComboBox text; DevExpress
        /// raises it so handlers can replace the displayed text.
        /// </summary>
        public event EventHandler<CustomDisplayTextEventArgs> CustomDisplayText;

        public event EventHandler<ClosePopupEventArgs> PopupClosing;

        public event EventHandler<ClosePopupEventArgs> PopupClosed;

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public string DisplayMember
        {
            get { return DisplayMemberPath; }
            set { DisplayMemberPath = value; }
        }

        public string DisplayText
        {
            get { return Text; }
        }

        /// <summary>The member of an item that EditValue holds; without one EditValue is the item itself.</summary>
        public string ValueMember
        {
            get { return SelectedValuePath; }
            set { SelectedValuePath = value; }
        }

        public bool IsPopupOpen
        {
            get { return IsDropDownOpen; }
        }

        public bool IsTextEditable
        {
            get { return IsEditable; }
            set { IsEditable = value; }
        }

        public void ShowPopup()
        {
            IsDropDownOpen = true;
        }

        public void ClosePopup()
        {
            IsDropDownOpen = false;
        }

        public void AcceptPopupValue()
        {
            EditValue = string.IsNullOrEmpty(ValueMember) ? SelectedItem : SelectedValue;
        }

        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
            if (string.IsNullOrEmpty(ValueMember))
            {
                if (!Equals(SelectedItem, newValue))
                    SelectedItem = newValue;
            }
            else if (!Equals(SelectedValue, newValue))
                SelectedValue = newValue;
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(oldValue, newValue));
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            var value = string.IsNullOrEmpty(ValueMember) ? SelectedItem : SelectedValue;
            if (!Equals(EditValue, value))
                EditValue = value;
        }

        /// <summary>
        /// Both events are raised here only after the drop-down has already closed, and always with
        /// PopupCloseMode.Normal. In DevExpress PopupClosing comes before the popup closes, and the
        /// mode is Cancel when the user cancels it, as with Escape.
        /// </summary>
        protected override void OnDropDownClosed(EventArgs e)
        {
            PopupClosing?.Invoke(this, new ClosePopupEventArgs(PopupCloseMode.Normal));
            base.OnDropDownClosed(e);
            PopupClosed?.Invoke(this, new ClosePopupEventArgs(PopupCloseMode.Normal));
        }
    }

    public class DateEdit : DatePicker, BaseEdit
    {
        public static readonly DependencyProperty EditValueProperty = EditValueRegistration.Register(typeof(DateEdit),
            (d, e) => ((DateEdit)d).OnEditValueChanged(e.OldValue, e.NewValue));

        public event EventHandler<EditValueChangedEventArgs> EditValueChanged;

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public DateTime DateTime
        {
            get { return EditValue is DateTime date ? date : DateTime.MinValue; }
            set { EditValue = value; }
        }

        public DateTime? MinValue
        {
            get { return DisplayDateStart; }
            set { DisplayDateStart = value; }
        }

        public DateTime? MaxValue
        {
            get { return DisplayDateEnd; }
            set { DisplayDateEnd = value; }
        }

        public bool HasValidationError
        {
            get { return Validation.GetHasError(this); }
        }

        public void ShowPopup()
        {
            IsDropDownOpen = true;
        }

        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
            var date = newValue as DateTime?;
            if (SelectedDate != date)
                SelectedDate = date;
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(oldValue, newValue));
        }

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            if (!Equals(EditValue as DateTime?, SelectedDate))
                EditValue = SelectedDate;
        }
    }

    public class CheckEdit : CheckBox, BaseEdit
    {
        /// <summary>
        /// EditValue here is a plain property over IsChecked, not a dependency property, so it
        /// cannot be a binding target and no EditValueChanged is raised; in DevExpress EditValue is
        /// a bindable dependency property.
        /// </summary>
        public object EditValue
        {
            get { return IsChecked; }
            set { IsChecked = value as bool?; }
        }
    }

    public class ListBoxEdit : ListBox, BaseEdit
    {
        public static readonly DependencyProperty EditValueProperty = EditValueRegistration.Register(typeof(ListBoxEdit),
            (d, e) => ((ListBoxEdit)d).OnEditValueChanged(e.NewValue));

        /// <summary>As in the suite: the selected item, or with several selectable a List&lt;object&gt; of them.</summary>
        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public string DisplayMember
        {
            get { return DisplayMemberPath; }
            set { DisplayMemberPath = value; }
        }

        /// <summary>
        /// Only in single selection mode does a new EditValue move the selection. With several
        /// items selectable, a list assigned to EditValue selects nothing here, whereas DevExpress
        /// selects the listed items.
        /// </summary>
        void OnEditValueChanged(object newValue)
        {
            if (SelectionMode == SelectionMode.Single && !Equals(SelectedItem, newValue))
                SelectedItem = newValue;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            EditValue = SelectionMode == SelectionMode.Single ? SelectedItem : new System.Collections.Generic.List<object>(System.Linq.Enumerable.Cast<object>(SelectedItems));
            base.OnSelectionChanged(e);
        }
    }

    public class ProgressBarEdit : ProgressBar, BaseEdit
    {
        public object EditValue
        {
            get { return Value; }
            set { Value = Convert.ToDouble(value); }
        }
    }

    public class PasswordBoxEdit : ContentControl, TextEditBase
    {
        public static readonly DependencyProperty EditValueProperty = EditValueRegistration.Register(typeof(PasswordBoxEdit),
            (d, e) => ((PasswordBoxEdit)d).OnEditValueChanged(e.NewValue));

        readonly PasswordBox passwordBox = new PasswordBox();

        public PasswordBoxEdit()
        {
            Content = passwordBox;
            passwordBox.PasswordChanged += (sender, e) =>
            {
                if (Convert.ToString(EditValue) != passwordBox.Password)
                    EditValue = passwordBox.Password;
            };
        }

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public string Password
        {
            get { return passwordBox.Password; }
            set { EditValue = value; }
        }

        string TextEditBase.Text
        {
            get { return Password; }
            set { Password = value; }
        }

        void OnEditValueChanged(object newValue)
        {
            var password = Convert.ToString(newValue);
            if (passwordBox.Password != password)
                passwordBox.Password = password;
        }
    }

    public class DateNavigator : Calendar
    {
    }

    public class BaseEditStyleSettings : DependencyObject
    {
    }

    /// <summary>Lets a combo box's items be checked; its value is then a List&lt;object&gt; of them.</summary>
    public class CheckedComboBoxStyleSettings : BaseEditStyleSettings
    {
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : DependencyObject
    {
    }

    public class ImageEditSettings : BaseEditSettings
    {
        public double MaxWidth { get; set; }
    }

    public class TextEditSettings : BaseEditSettings
    {
        public string Mask { get; set; }
    }

    public class ComboBoxEditSettings : BaseEditSettings
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(object), typeof(ComboBoxEditSettings), new PropertyMetadata(null));

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        public string SeparatorString { get; set; }

        public BaseEditStyleSettings StyleSettings { get; set; }
    }
}

namespace DevExpress.Xpf.Grid.LookUp
{
    public class LookUpEdit : Editors.ComboBoxEdit
    {
        public event Editors.ProcessNewValueEventHandler ProcessNewValue;

        /// <summary>On leaving the editor, typed text that names no item is handed to ProcessNewValue.</summary>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if (!IsKeyboardFocusWithin && IsEditable && SelectedItem == null && !string.IsNullOrWhiteSpace(Text))
                ProcessNewValue?.Invoke(this, new Editors.ProcessNewValueEventArgs { DisplayText = Text });
        }
    }
}
