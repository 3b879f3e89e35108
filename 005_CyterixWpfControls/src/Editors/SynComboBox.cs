/*
 * Implements a templated WPF combo box whose text editor also works as an autocomplete search over
 * ItemsSource. Setting ItemsSource or DisplayMemberPath builds a list of SynAutoCompleteItem
 * names. Typing in the editor defers a search that fills FilteredItems with prefix matches and
 * opens the autocomplete popup. Picking a suggestion or a list entry writes Text, and the Text and
 * SelectedItem callbacks keep the two in step by matching display strings. Template parts are
 * looked up in OnApplyTemplate; handlers such as EditorKeyUp and the commands use PART_ListBox and
 * PART_Toggle directly, so they expect the template to provide them.
 */
using Cyterix.Wpf.Controls.Enums;
using Cyterix.Wpf.Controls.Lists;
using Cyterix.Wpf.Controls.Windows;
using Cyterix.Wpf.Mvvm.Commands;
using Cyterix.Wpf.Mvvm.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Cyterix.Wpf.Controls.Editors
{
    public class SynComboBox : ContentControl
    {
        #region Attributes
        /// <summary>
        /// Backing field for SearchAction, created lazily on first read.
        /// </summary>
        private DeferredAction _SearchAction;
        #endregion

        #region Publics
        public DeferredAction SearchAction
        {
            get
            {
                // Created once and then reused, so every keystroke's Defer call targets the same
                // DeferredAction running PerformAutocompleteSearch.
                return _SearchAction ?? (_SearchAction = DeferredAction.Create(PerformAutocompleteSearch));
            }
        }

        /// <summary>
        /// Names that the autocomplete searches and that Text is matched against. It is null until
        /// a non-null ItemsSource arrives and null again after ItemsSource is cleared; while null,
        /// the Text callback does no matching.
        /// </summary>
        protected List<SynAutoCompleteItem> AutoCompleteItems { get; set; }

        /// <summary>
        /// Suggestions currently shown in the autocomplete list. PerformAutocompleteSearch refills
        /// this same instance in place, so bindings to it stay attached.
        /// </summary>
        public ObservableCollection<SynAutoCompleteItem> FilteredItems
        {
            get { return (ObservableCollection<SynAutoCompleteItem>)GetValue(FilteredItemsProperty); }
            set { SetValue(FilteredItemsProperty, value); }
        }

        public static DependencyProperty FilteredItemsProperty = DependencyProperty.Register("FilteredItems",
            typeof(ObservableCollection<SynAutoCompleteItem>), typeof(SynComboBox));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
            typeof(IEnumerable), typeof(SynComboBox), new PropertyMetadata(null, (d, e) =>
            {
                // Rebuilds AutoCompleteItems from the new source. With DisplayMemberPath set, the
                // names are that property's values, sorted by name. Without it, each item's
                // ToString() is used in source order. For example, items {Label="b"},{Label="a"}
                // with DisplayMemberPath "Label" give the names ["a","b"].
                SynComboBox comboBox = (SynComboBox)d;

                // A null source leaves an empty suggestion list and no names. The Text callback
                // and the focus-loss check then skip matching.
                if (e.NewValue == null)
                {
                    comboBox.FilteredItems = new ObservableCollection<SynAutoCompleteItem>();
                    comboBox.AutoCompleteItems = null;
                    return;
                }

                if (comboBox.DisplayMemberPath != null)
                {
                    // The property is looked up on each item's own runtime type by exact,
                    // case-sensitive name. Items that lack it, or whose value is null, are dropped
                    // before the names are built.
                    IEnumerable<object> properties = ((IEnumerable)e.NewValue).Cast<object>().
                        Select(x => x.GetType().GetProperties().FirstOrDefault(z => z.Name == comboBox.DisplayMemberPath)?.GetValue(x));

                    comboBox.AutoCompleteItems = properties.Where(x => x != null).Select(x => new SynAutoCompleteItem { Name = x.ToString() }).OrderBy(x => x.Name).ToList();
                }
                else
                    comboBox.AutoCompleteItems = ((IEnumerable)e.NewValue).Cast<object>().Select(x => new SynAutoCompleteItem { Name = x.ToString() }).ToList();
            }));

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// ShowWatermark follows whether Watermark is non-null, so an empty string still counts as
        /// shown.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark",
            typeof(string), typeof(SynComboBox), new PropertyMetadata(null, (d, e) =>
            {
                ((SynComboBox)d).ShowWatermark = e.NewValue != null;
            }));

        public bool ShowWatermark
        {
            get { return (bool)GetValue(ShowWatermarkProperty); }
            set { SetValue(ShowWatermarkProperty, value); }
        }

        public static readonly DependencyProperty ShowWatermarkProperty = DependencyProperty.Register("ShowWatermark", typeof(bool), typeof(SynComboBox));

        public SolidColorBrush WatermarkForeground
        {
            get { return (SolidColorBrush)GetValue(WatermarkForegroundProperty); }
            set { SetValue(WatermarkForegroundProperty, value); }
        }

        public static readonly DependencyProperty WatermarkForegroundProperty = DependencyProperty.Register("WatermarkForeground",
            typeof(SolidColorBrush), typeof(SynComboBox));

        public bool IsNumeric
        {
            get { return (bool)GetValue(IsNumericProperty); }
            set { SetValue(IsNumericProperty, value); }
        }

        public static readonly DependencyProperty IsNumericProperty = DependencyProperty.Register("IsNumeric",
            typeof(bool), typeof(SynComboBox));

        public TextBoxInputMode InputMode
        {
            get { return (TextBoxInputMode)GetValue(InputModeProperty); }
            set { SetValue(InputModeProperty, value); }
        }

        /// <summary>
        /// Defaults to TextBoxInputMode.None.
        /// </summary>
        public static readonly DependencyProperty InputModeProperty = DependencyProperty.Register("InputMode",
            typeof(TextBoxInputMode), typeof(SynComboBox), new FrameworkPropertyMetadata(TextBoxInputMode.None));

        /// <summary>
        /// The autocomplete search delay in milliseconds, read by EditorKeyUp. It has no registered
        /// default, so it is 0 unless set.
        /// </summary>
        public double AutoCompleteSearchDelay
        {
            get { return (double)GetValue(AutoCompleteSearchDelayProperty); }
            set { SetValue(AutoCompleteSearchDelayProperty, value); }
        }

        public static DependencyProperty AutoCompleteSearchDelayProperty = DependencyProperty.Register("AutoCompleteSearchDelay", typeof(double), typeof(SynComboBox));

        public bool IsAutoComplete
        {
            get { return (bool)GetValue(IsAutoCompleteProperty); }
            set { SetValue(IsAutoCompleteProperty, value); }
        }

        public static DependencyProperty IsAutoCompleteProperty = DependencyProperty.Register("IsAutoComplete", typeof(bool), typeof(SynComboBox));

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public static DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(SynComboBox));

        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        /// <summary>
        /// When DisplayMemberPath changes, the ItemsSource callback runs again with the same
        /// collection as old and new value, so the names are rebuilt from the new property. If no
        /// source is set yet, nothing happens here; the ItemsSource callback reads the path later.
        /// </summary>
        public static DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register("DisplayMemberPath", typeof(string), typeof(SynComboBox),
            new PropertyMetadata(null, (d, e) =>
            {
                IEnumerable items = ((SynComboBox)d).ItemsSource;
                if (items != null)
                    ItemsSourceProperty.GetMetadata(typeof(SynComboBox)).PropertyChangedCallback(d, new DependencyPropertyChangedEventArgs(ItemsSourceProperty, items, items));
            }));

        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }

        public static DependencyProperty IsEditingProperty = DependencyProperty.Register("IsEditing", typeof(bool), typeof(SynComboBox));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static DependencyProperty TextProperty = DependencyProperty.Register("Text",
            typeof(string), typeof(SynComboBox), new PropertyMetadata(null, (d, e) =>
            {
                // Maps typed text back to a source item, but only when IsAutoComplete is on and
                // names exist.
                SynComboBox comboBox = (SynComboBox)d;

                if (!comboBox.IsAutoComplete || comboBox.AutoCompleteItems == null)
                    return;

                string text = e.NewValue as string;
                // Blank or whitespace-only text clears the selection.
                if (string.IsNullOrWhiteSpace(text))
                    d.SetValue(SelectedItemProperty, null);
                else
                {
                    // Only the typed text is trimmed and lower-cased; names are only lower-cased.
                    // For example, " apple " matches the name "Apple". When nothing matches,
                    // SelectedItem is left unchanged.
                    SynAutoCompleteItem textedEntryItem = comboBox.AutoCompleteItems?.FirstOrDefault(x => x.Name.ToLowerInvariant() == text.ToLowerInvariant().Trim());
                    if (textedEntryItem != null)
                    {
                        if (comboBox.DisplayMemberPath == null)
                        {
                            // The source item is then found by an exact, case-sensitive comparison
                            // of its display string with the matched name. With duplicate display
                            // strings, the first such item is chosen.
                            var _item = comboBox.ItemsSource.Cast<object>().FirstOrDefault(x => x.ToString() == textedEntryItem.Name);
                            d.SetValue(SelectedItemProperty, _item);
                        }
                        else
                        {
                            var _item = comboBox.ItemsSource.Cast<object>().FirstOrDefault(x => x.GetType().GetProperty(comboBox.DisplayMemberPath)?.GetValue(x)?.ToString() == textedEntryItem.Name);
                            d.SetValue(SelectedItemProperty, _item);
                        }
                    }
                }
            }));

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        public static DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(SynComboBox));

        public bool IsAutocompleteOpen
        {
            get { return (bool)GetValue(IsAutocompleteOpenProperty); }
            set { SetValue(IsAutocompleteOpenProperty, value); }
        }

        public static DependencyProperty IsAutocompleteOpenProperty = DependencyProperty.Register("IsAutocompleteOpen", typeof(bool), typeof(SynComboBox));

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public static DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(SynComboBox),
            new PropertyMetadata(null, (d, e) =>
            {
                // Writes the selected item's display value back into Text and FormattedText.
                // Setting Text here re-enters the Text callback. With IsAutoComplete on, that
                // callback can swap in the first source item with the same display string.
                SynComboBox comboBox = (SynComboBox)d;

                if (e.NewValue == null)
                {
                    comboBox.Text = null;
                    comboBox.FormattedText = null;
                }
                else
                {
                    object reference = e.NewValue;
                    if (comboBox.DisplayMemberPath != null)
                    {
                        // With DisplayMemberPath, the value of that property is displayed. A
                        // missing property or a null value falls into the clearing branch below.
                        reference = e.NewValue.GetType().GetProperty(comboBox.DisplayMemberPath)?.GetValue(e.NewValue);
                    }

                    if (reference == null)
                    {
                        comboBox.Text = null;
                        comboBox.FormattedText = null;
                        return;
                    }

                    comboBox.Text = reference.ToString();
                    // StringFormat is used as a composite format string. For a selected value 3.5
                    // with StringFormat "{0:N2}", Text is "3.5" and FormattedText is "3.50" under
                    // a culture that uses a dot as decimal separator.
                    comboBox.FormattedText = comboBox.StringFormat == null ? reference.ToString() : string.Format($"{comboBox.StringFormat}", reference);
                }
            }));

        public object SelectedAutoCompleteItem
        {
            get { return GetValue(SelectedAutoCompleteItemProperty); }
            set { SetValue(SelectedAutoCompleteItemProperty, value); }
        }

        public static DependencyProperty SelectedAutoCompleteItemProperty = DependencyProperty.Register("SelectedAutoCompleteItem", typeof(object), typeof(SynComboBox));

        public SynAutoCompleteItem HighlightedItem
        {
            get { return (SynAutoCompleteItem)GetValue(HighlightedItemProperty); }
            set { SetValue(HighlightedItemProperty, value); }
        }

        public static DependencyProperty HighlightedItemProperty = DependencyProperty.Register("HighlightedItem", typeof(SynAutoCompleteItem), typeof(SynComboBox));

        public SolidColorBrush ArrowBrush
        {
            get { return (SolidColorBrush)GetValue(ArrowBrushProperty); }
            set { SetValue(ArrowBrushProperty, value); }
        }

        public static DependencyProperty ArrowBrushProperty = DependencyProperty.Register("ArrowBrush", typeof(SolidColorBrush), typeof(SynComboBox));

        public SolidColorBrush ErrorBrush
        {
            get { return (SolidColorBrush)GetValue(ErrorBrushProperty); }
            set { SetValue(ErrorBrushProperty, value); }
        }

        public static DependencyProperty ErrorBrushProperty = DependencyProperty.Register("ErrorBrush", typeof(SolidColorBrush), typeof(SynComboBox));

        public bool IsTextFocused
        {
            get { return (bool)GetValue(IsTextFocusedProperty); }
            set { SetValue(IsTextFocusedProperty, value); }
        }

        public static DependencyProperty IsTextFocusedProperty = DependencyProperty.Register("IsTextFocused", typeof(bool), typeof(SynComboBox));

        public SolidColorBrush FocusBrush
        {
            get { return (SolidColorBrush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        public static DependencyProperty FocusBrushProperty = DependencyProperty.Register("FocusBrush", typeof(SolidColorBrush), typeof(SynComboBox));

        public SolidColorBrush DropDownBorderBrush
        {
            get { return (SolidColorBrush)GetValue(DropDownBorderBrushProperty); }
            set { SetValue(DropDownBorderBrushProperty, value); }
        }

        public static DependencyProperty DropDownBorderBrushProperty = DependencyProperty.Register("DropDownBorderBrush", typeof(SolidColorBrush), typeof(SynComboBox));

        public bool IsTextEditable
        {
            get { return (bool)GetValue(IsTextEditableProperty); }
            set { SetValue(IsTextEditableProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so the editor is the focus target and the key handling in EditorKeyUp
        /// applies.
        /// </summary>
        public static DependencyProperty IsTextEditableProperty = DependencyProperty.Register("IsTextEditable", typeof(bool), typeof(SynComboBox), new PropertyMetadata(true));

        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            set { SetValue(StringFormatProperty, value); }
        }

        public static DependencyProperty StringFormatProperty = DependencyProperty.Register("StringFormat", typeof(string), typeof(SynComboBox));

        public string FormattedText
        {
            get { return (string)GetValue(FormattedTextProperty); }
            set { SetValue(FormattedTextProperty, value); }
        }

        public static DependencyProperty FormattedTextProperty = DependencyProperty.Register("FormattedText", typeof(string), typeof(SynComboBox));

        public bool ShowSymbol
        {
            get { return (bool)GetValue(ShowSymbolProperty); }
            set { SetValue(ShowSymbolProperty, value); }
        }

        public static readonly DependencyProperty ShowSymbolProperty = DependencyProperty.Register("ShowSymbol", typeof(bool), typeof(SynComboBox));

        public string Symbol
        {
            get { return (string)GetValue(SymbolProperty); }
            set { SetValue(SymbolProperty, value); }
        }

        /// <summary>
        /// ShowSymbol follows whether Symbol is non-null.
        /// </summary>
        public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register("Symbol",
            typeof(string), typeof(SynComboBox), new PropertyMetadata(null, (d, e) =>
            {
                ((SynComboBox)d).ShowSymbol = e.NewValue != null;
            }));

        public Thickness FormattedTextMargin
        {
            get { return (Thickness)GetValue(FormattedTextMarginProperty); }
            set { SetValue(FormattedTextMarginProperty, value); }
        }

        public static DependencyProperty FormattedTextMarginProperty = DependencyProperty.Register("FormattedTextMargin", typeof(Thickness), typeof(SynComboBox));

        #endregion

        #region Properties
        /// <summary>
        /// Template parts found by name in OnApplyTemplate. Each is null if the template lacks it
        /// or it has a different type.
        /// </summary>
        private SynTextBox PART_Editor { get; set; }

        private SynListBox PART_ListBox { get; set; }

        private SynListBox PART_ListBoxAutocomplete { get; set; }

        private SynPopup PART_Popup { get; set; }

        private SynPopup PART_Autocomplete { get; set; }

        private SynToggleButton PART_Toggle { get; set; }
        #endregion

        #region Ctor
        static SynComboBox()
        {
            // Points the default style key at this type, so the control takes its template from
            // the style keyed by SynComboBox.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SynComboBox), new FrameworkPropertyMetadata(typeof(SynComboBox)));
        }

        public SynComboBox()
        {
            // Starts as an empty collection so the search can clear and fill it; assigning a null
            // ItemsSource replaces it with a new empty collection.
            FilteredItems = new ObservableCollection<SynAutoCompleteItem>();
            // Handles the control's own keyboard navigation when the text is not editable; see
            // SynComboBox_PreviewKeyDown.
            PreviewKeyDown += SynComboBox_PreviewKeyDown;
        }
        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Resolves the parts and wires the editor and popup events. Both list boxes are forced
            // to single selection because the navigation code moves a single SelectedIndex.
            PART_ListBox = Template.FindName("PART_ListBox", this) as SynListBox;
            PART_ListBoxAutocomplete = Template.FindName("PART_ListBoxAutocomplete", this) as SynListBox;

            PART_Popup = Template.FindName("PART_Popup", this) as SynPopup;
            PART_Toggle = Template.FindName("PART_Toggle", this) as SynToggleButton;

            PART_Autocomplete = Template.FindName("PART_Autocomplete", this) as SynPopup;

            PART_Editor = Template.FindName("PART_Editor", this) as SynTextBox;

            if (PART_ListBox != null)
                PART_ListBox.SelectionMode = SelectionMode.Single;

            if (PART_ListBoxAutocomplete != null)
                PART_ListBoxAutocomplete.SelectionMode = SelectionMode.Single;

            if (PART_Autocomplete != null)
            {
                PART_Autocomplete.Opened += PART_Autocomplete_Opened;
            }

            if (PART_Editor != null)
            {
                PART_Editor.PreviewGotKeyboardFocus += PART_Editor_PreviewGotKeyboardFocus;
                PART_Editor.PreviewKeyDown += PART_Editor_PreviewKeyDown;
                PART_Editor.PreviewKeyUp += EditorKeyUp;
                PART_Editor.PreviewLostKeyboardFocus += PART_Editor_PreviewLostKeyboardFocus;
            }

            if (PART_Popup != null)
            {
                PART_Popup.Opened += PART_Popup_Opened;
                PART_Popup.Closed += PART_Popup_Closed;
            }
        }

        /// <summary>
        /// Swallows Tab on key down while suggestions are open, so focus stays in the editor.
        /// HandleAutocompleteNavigation then commits the suggestion on key up and moves focus
        /// itself via TabToNextControl.
        /// </summary>
        private void PART_Editor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (IsAutocompleteOpen && e.Key == Key.Tab)
                e.Handled = true;
        }

        private void PART_Autocomplete_Opened(object sender, EventArgs e)
        {
            //Reset Selection so that it does not open and close Listbox again
            PART_ListBoxAutocomplete.SelectedItem = null;
            // Also closes the main drop-down, so the suggestion popup and the item list are never
            // open together.
            PART_Popup.IsOpen = false;
        }

        private void PART_Editor_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // IsTextFocused and IsEditing are raised when the editor gains focus and lowered again
            // in PART_Editor_PreviewLostKeyboardFocus.
            IsTextFocused = true;
            IsEditing = true;
        }

        /// <summary>
        /// On leaving the editor, closes suggestions and discards text that does not name an item.
        /// </summary>
        private void PART_Editor_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            IsTextFocused = false;
            IsAutocompleteOpen = false;
            IsEditing = false;

            if (SelectedItem == null)
            {
                Text = null;
                FormattedText = null;
                return;
            }

            // Text that matches no name (ignoring case, typed text trimmed) is cleared even though
            // an item is selected. For example, with "Apple" selected and "App" typed, Text
            // becomes null. When IsAutoComplete is on, the Text callback then clears SelectedItem
            // too.
            if (!string.IsNullOrWhiteSpace(Text) && AutoCompleteItems != null)
            {
                if (AutoCompleteItems.FirstOrDefault(x => x.Name.ToLowerInvariant() == Text.ToLowerInvariant().Trim()) == null)
                {
                    Text = null;
                    FormattedText = null;
                }
            }
        }

        /// <summary>
        /// Runs on key up, after the editor has applied the keystroke, so Text already holds the
        /// new input when the search is scheduled.
        /// </summary>
        private void EditorKeyUp(object sender, KeyEventArgs e)
        {
            //Skip if not IsTextEditable
            if (!IsTextEditable || IsReadOnly)
                return;

            // Navigation and commit keys go to the open suggestion list first, or otherwise to the
            // item list while the toggle is checked. With neither open, they do nothing.
            if (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Return || e.Key == Key.Tab)
            {
                if (IsAutocompleteOpen)
                    HandleAutocompleteNavigation(e);
                else if (PART_Toggle.IsChecked == true)
                    HandleListboxNavigation(e);
            }
            else if (IsAutoComplete)
                SearchAction.Defer(TimeSpan.FromMilliseconds(AutoCompleteSearchDelay));
        }

        /// <summary>
        /// Moves through or commits the suggestion list.
        /// </summary>
        private void HandleAutocompleteNavigation(KeyEventArgs e)
        {
            // Up and Down drop the highlight set by the search, so from then on the list's own
            // selection decides what is committed. Return and Tab keep the highlight.
            if (e.Key != Key.Return && e.Key != Key.Tab)
            {
                //Remove Highlight from last High lighted item
                if (HighlightedItem != null)
                {
                    HighlightedItem.IsHighlighted = false;
                    HighlightedItem = null;
                }
            }

            // The selection is reset to -1 when the popup opens, so the first Down selects index
            // 0. Up stops at -1, meaning no selection.
            if (e.Key == Key.Down)
                PART_ListBoxAutocomplete.SelectedIndex++;
            else if (e.Key == Key.Up)
            {
                if (PART_ListBoxAutocomplete.SelectedIndex > -1)
                    PART_ListBoxAutocomplete.SelectedIndex--;
            }
            else
            {
                // The highlight takes precedence. For example, after a search for "ap" gives
                // [Apple, Apricot], Apple is highlighted and Enter commits it. After Down, Down,
                // the highlight is gone and Enter commits Apricot from the list selection.
                if (HighlightedItem != null)
                {
                    AutoCompleteSelectionChangedCommand.Execute(HighlightedItem);
                }
                else if (PART_ListBoxAutocomplete.SelectedItem != null)
                    AutoCompleteSelectionChangedCommand.Execute(PART_ListBoxAutocomplete.SelectedItem);

                if (e.Key == Key.Tab)
                    TabToNextControl();

                IsAutocompleteOpen = false;
            }
        }

        /// <summary>
        /// Same stepping rule as the suggestion list. Any other key passed in commits the current
        /// list selection, including null, which clears Text.
        /// </summary>
        private void HandleListboxNavigation(KeyEventArgs e)
        {
            if (e.Key == Key.Down)
                PART_ListBox.SelectedIndex++;
            else if (e.Key == Key.Up)
            {
                if (PART_ListBox.SelectedIndex > -1)
                    PART_ListBox.SelectedIndex--;
            }
            else
                SelectionChangedCommand.Execute((PART_ListBox.SelectedItem));
        }

        private void SynComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // In non-editable mode the control handles the navigation keys itself and marks them
            // handled; other keys, Tab included, pass on.
            if (IsTextEditable || (e.Key != Key.Down && e.Key != Key.Up && e.Key != Key.Return)) return;

            HandleListboxNavigation(e);
            e.Handled = true;
        }

        #region Popup
        /// <summary>
        /// Only acts in autocomplete mode. It preselects the source item whose display string
        /// matches Text ignoring case; here Text is not trimmed.
        /// </summary>
        private void PART_Popup_Opened(object sender, EventArgs e)
        {
            if (!IsAutoComplete) return;

            IsDropDownOpen = true;

            if (string.IsNullOrWhiteSpace(Text) || ItemsSource == null)
            {
                PART_ListBox.SelectedItem = null;
                return;
            }

            //Sync with listbox so that it selects selected value
            PART_ListBox.IsSynchronizedWithCurrentItem = true;

            // A non-null ItemsSource means its callback has already built AutoCompleteItems.
            SynAutoCompleteItem textedItem = AutoCompleteItems.FirstOrDefault(x => x.Name.ToLowerInvariant() == Text?.ToLowerInvariant());

            if (textedItem != null)
            {
                if (DisplayMemberPath != null)
                    PART_ListBox.SelectedItem = ItemsSource.Cast<object>().FirstOrDefault(x => x.GetType().GetProperty(DisplayMemberPath)?.GetValue(x)?.ToString() == textedItem.Name);
                else
                    PART_ListBox.SelectedItem = ItemsSource.Cast<object>().FirstOrDefault(x => x.ToString() == textedItem.Name);
            }
            else
                PART_ListBox.SelectedItem = null;

            SetCaretPosition();
        }

        /// <summary>
        /// Copies the list selection's display string into Text on close. Through the Text callback
        /// this also sets SelectedItem when IsAutoComplete is on. With no list selection, Text is
        /// left as it was.
        /// </summary>
        private void PART_Popup_Closed(object sender, EventArgs e)
        {
            IsDropDownOpen = false;

            if (PART_ListBox.SelectedItem != null)
                if (DisplayMemberPath == null)
                    Text = PART_ListBox.SelectedItem.ToString();
                else
                    Text = PART_ListBox.SelectedItem.GetType().GetProperty(DisplayMemberPath)?.GetValue(PART_ListBox.SelectedItem)?.ToString();

            PART_ListBox.IsSynchronizedWithCurrentItem = false;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read returns a new command. Executing it sets Text to the suggestion's name,
        /// selects the source item with exactly that display string in the main list, and moves the
        /// caret to the end.
        /// </summary>
        public ICommand AutoCompleteSelectionChangedCommand
        {
            get
            {
                return new DelegateCommand<SynAutoCompleteItem>(x =>
                {
                    Text = x.Name;

                    if (DisplayMemberPath != null)
                        PART_ListBox.SelectedItem = ItemsSource.Cast<object>().FirstOrDefault(y => y.GetType().GetProperty(DisplayMemberPath)?.GetValue(y)?.ToString() == Text);
                    else
                        PART_ListBox.SelectedItem = ItemsSource.Cast<object>().FirstOrDefault(y => y.ToString() == Text);

                    SetCaretPosition();
                });
            }
        }

        /// <summary>
        /// Each read returns a new command. It sets Text from the item's display string (null for a
        /// null item), mirrors the item into the main list, and unchecks the toggle. Unchecking
        /// ends list navigation in EditorKeyUp.
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                return new DelegateCommand<object>(x =>
                {
                    string text = null;

                    if (x != null)
                    {
                        if (DisplayMemberPath != null)
                            text = x.GetType().GetProperty(DisplayMemberPath)?.GetValue(x)?.ToString();
                        else
                            text = x.ToString();
                    }

                    Text = text;
                    PART_ListBox.SelectedItem = x;

                    PART_Toggle.IsChecked = false;
                });
            }
        }

        /// <summary>
        /// Each read returns a new command that moves the caret to the end and then focuses the
        /// editor or the toggle via Focus.
        /// </summary>
        public ICommand ToggleCheckedCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    SetCaretPosition();
                    Focus();
                });
            }
        }

        /// <summary>
        /// Case-insensitive prefix search over the names; typed text is not trimmed. For example,
        /// names [Apple, Apricot, Banana] and Text "AP" give Apple and Apricot, with Apple
        /// highlighted. Since names are sorted only when DisplayMemberPath is set, the highlighted
        /// first match is otherwise the first in source order.
        /// </summary>
        private void PerformAutocompleteSearch()
        {
            bool canOpen = false;

            try
            {
                string text = Text;

                if (ItemsSource == null || string.IsNullOrWhiteSpace(text))
                    return;

                text = text.ToLowerInvariant();

                List<SynAutoCompleteItem> searchResult = AutoCompleteItems.Where(x => x.Name.ToLowerInvariant().StartsWith(text)).ToList();
                // With no matches, FilteredItems keeps its previous contents, but the popup is
                // closed.
                if (searchResult.Count > 0)
                {
                    FilteredItems.Clear();
                    searchResult.ToList().ForEach(x => FilteredItems.Add(x));

                    //Set Highlighted Item to first Item
                    SetHighlightedItem(searchResult.First());

                    canOpen = true;
                }
            }
            finally
            {
                // Runs on every exit path, including the early return and exceptions, so the popup
                // is open only when this call found matches.
                IsAutocompleteOpen = canOpen;
            }
        }

        /// <summary>
        /// Puts the caret after the last character, so typing continues at the end after Text is
        /// replaced. Empty or whitespace-only text is left alone.
        /// </summary>
        private void SetCaretPosition()
        {
            if (!string.IsNullOrWhiteSpace(PART_Editor?.Text))
                PART_Editor.CaretIndex = PART_Editor.Text.Length;
        }

        /// <summary>
        /// Clears the previous item's flag first, so only the most recently highlighted item
        /// carries IsHighlighted.
        /// </summary>
        private void SetHighlightedItem(SynAutoCompleteItem item)
        {
            if (HighlightedItem != null)
                HighlightedItem.IsHighlighted = false;

            item.IsHighlighted = true;

            HighlightedItem = item;
        }
        #endregion

        private void TabToNextControl()
        {
            // Moves focus from the focused element (normally the editor) to the next control in
            // tab order. This stands in for the Tab that PART_Editor_PreviewKeyDown swallowed.
            TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
            if (Keyboard.FocusedElement is UIElement uiElement)
                uiElement.MoveFocus(request);
        }

        /// <summary>
        /// Sends focus to the editor when text is editable, otherwise to the toggle button. Calls
        /// made through a SynComboBox reference reach this method instead of the inherited Focus.
        /// </summary>
        public void Focus()
        {
            if (IsTextEditable)
                PART_Editor?.Focus();
            else
                PART_Toggle?.Focus();
        }
    }
}
