/*
 * Extends a text box with a completion popup for dotted member access. Each text change, each new
 * ItemsSource and each Ctrl+Space filters ItemsSource against the text before the caret. The part
 * before the last dot gives a prefix that must match an item's Prefix. The part after it gives a
 * suffix that an item's Value must start with, and both comparisons are in lower case. Matches are
 * deduplicated by Value into FilteredItems, which drives HasFilteredItems and IsPopupOpen. While
 * the popup is open, Up and Down move the template's PART_LIST selection, and Return or Tab run
 * IntellisenseItemSelectedCommand, which replaces the typed suffix with the chosen Value.
 */
using Cyterix.Wpf.Controls.Lists;
using Cyterix.Wpf.Mvvm;
using Cyterix.Wpf.Mvvm.Commands;
using Cyterix.Wpf.Mvvm.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Cyterix.Wpf.Controls.Editors
{
    public class TextBoxIntellisense : TextBox
    {
        public static DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
                                                                                            typeof(IEnumerable<IntellisenseItem>),
                                                                                            typeof(TextBoxIntellisense),
                                                                                            new PropertyMetadata(null, ItemsSourceChanged));

        /// <summary>
        /// Re-runs the unforced filter so that a newly assigned source is matched against the
        /// current text at once.
        /// </summary>
        private static void ItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TextBoxIntellisense)d).RefreshFilteredItems(false);
        }

        public IEnumerable<IntellisenseItem> ItemsSource
        {
            get { return (IEnumerable<IntellisenseItem>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }



        public static DependencyProperty FilteredItemsProperty = DependencyProperty.Register("FilteredItems",
                                                                                           typeof(IEnumerable<IntellisenseItem>),
                                                                                           typeof(TextBoxIntellisense), new PropertyMetadata(null, FilteredItemsChanged));

        /// <summary>
        /// Keeps HasFilteredItems in step with FilteredItems: false for null or an empty sequence,
        /// true otherwise.
        /// </summary>
        private static void FilteredItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBoxIntellisense owner = (TextBoxIntellisense)d;
            var value = (IEnumerable<IntellisenseItem>)e.NewValue;
            owner.HasFilteredItems = value != null && value.Count() != 0;
        }

        public IEnumerable<IntellisenseItem> FilteredItems
        {
            get { return (IEnumerable<IntellisenseItem>)GetValue(FilteredItemsProperty); }
            // Written only by RefreshFilteredItems; outside code can read the filtered list but
            // not replace it.
            private set { SetValue(FilteredItemsProperty, value); }
        }



        public static DependencyProperty HasFilteredItemsProperty = DependencyProperty.Register("HasFilteredItems",
                                                                                           typeof(bool),
                                                                                           typeof(TextBoxIntellisense));

        /// <summary>
        /// Derived flag, written only by FilteredItemsChanged.
        /// </summary>
        public bool HasFilteredItems
        {
            get { return (bool)GetValue(HasFilteredItemsProperty); }
            private set { SetValue(HasFilteredItemsProperty, value); }
        }



        public static readonly DependencyProperty FocusBrushProperty =
            DependencyProperty.Register("FocusBrush", typeof(SolidColorBrush), typeof(TextBoxIntellisense));

        public SolidColorBrush FocusBrush
        {
            get { return (SolidColorBrush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }



        public static readonly DependencyProperty ErrorBrushProperty =
            DependencyProperty.Register("ErrorBrush", typeof(SolidColorBrush), typeof(TextBoxIntellisense));

        public SolidColorBrush ErrorBrush
        {
            get { return (SolidColorBrush)GetValue(ErrorBrushProperty); }
            set { SetValue(ErrorBrushProperty, value); }
        }



        /// <summary>
        /// ShowWatermark follows only whether a watermark string is set, not whether the box holds
        /// text; any non-null value, even an empty string, makes it true.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark",
                                        typeof(string),
                                        typeof(TextBoxIntellisense),
                                        new PropertyMetadata(null, (d, e) =>
                                                                    {
                                                                        var owner = (TextBoxIntellisense)d;
                                                                        owner.ShowWatermark = e.NewValue != null;
                                                                    }));

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }



        public static readonly DependencyProperty ShowWatermarkProperty =
            DependencyProperty.Register("ShowWatermark", typeof(bool),
                                        typeof(TextBoxIntellisense));

        public bool ShowWatermark
        {
            get { return (bool)GetValue(ShowWatermarkProperty); }
            set { SetValue(ShowWatermarkProperty, value); }
        }



        public static readonly DependencyProperty WatermarkForegroundProperty =
            DependencyProperty.Register("WatermarkForeground",
                                        typeof(SolidColorBrush),
                                        typeof(TextBoxIntellisense));

        public SolidColorBrush WatermarkForeground
        {
            get { return (SolidColorBrush)GetValue(WatermarkForegroundProperty); }
            set { SetValue(WatermarkForegroundProperty, value); }
        }



        public static readonly DependencyProperty IsPopupOpenProperty =
            DependencyProperty.Register("IsPopupOpen", typeof(bool),
                                        typeof(TextBoxIntellisense));

        /// <summary>
        /// Within this class it is opened only by a refresh that finds matches. Escape, Return,
        /// Tab, a refresh with no match or the selection command close it. PreviewKeyDown reads it
        /// to decide whether navigation keys are intercepted.
        /// </summary>
        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }



        public static readonly DependencyProperty HighlightedItemProperty =
            DependencyProperty.Register("HighlightedItem", typeof(IntellisenseItem),
                                        typeof(TextBoxIntellisense));

        /// <summary>
        /// When set, it wins over the list's selection on Return or Tab; Up and Down clear it and
        /// reset its IsHighlighted flag so list navigation takes over.
        /// </summary>
        public IntellisenseItem HighlightedItem
        {
            get { return (IntellisenseItem)GetValue(HighlightedItemProperty); }
            set { SetValue(HighlightedItemProperty, value); }
        }



        /// <summary>
        /// Lock object held for the whole of each selection command run.
        /// </summary>
        private readonly object _Sync = new object();

        /// <summary>
        /// The template's suggestion list, looked up in OnApplyTemplate; navigation moves its
        /// SelectedIndex and reads its SelectedItem.
        /// </summary>
        private SynListBox PART_LIST;

        static TextBoxIntellisense()
        {
            // Points the default style key at this type so the theme style declared for
            // TextBoxIntellisense is applied instead of the plain TextBox style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxIntellisense), new FrameworkPropertyMetadata(typeof(TextBoxIntellisense)));
        }

        public TextBoxIntellisense()
        {
            TextChanged += TextBoxIntellisense_TextChanged;
            // PreviewKeyDown tunnels before the text box handles the key, so navigation keys can
            // be consumed before they move the caret or focus.
            PreviewKeyDown += TextBoxIntellisense_PreviewKeyDown;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as cast leaves PART_LIST null when the template has no element of that name or
            // the element is not a SynListBox.
            PART_LIST = Template.FindName("PART_LIST", this) as SynListBox;
        }

        private void TextBoxIntellisense_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // These four keys are intercepted only while the popup is open; otherwise they
                // keep their normal text box behaviour.
                case Key.Tab:
                case Key.Return:
                case Key.Up:
                case Key.Down:
                    if (IsPopupOpen)
                        HandleAutocompleteNavigation(e);
                    break;
                // Escape closes the popup but leaves e.Handled false, so the key still reaches the
                // text box.
                case Key.Escape:
                    if (IsPopupOpen)
                        IsPopupOpen = false;
                    break;
                case Key.Space:
                    // The comparison is exact: Ctrl alone triggers the forced refresh, but
                    // Ctrl+Shift+Space does not. Handling the key keeps the space out of the text.
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        RefreshFilteredItems(true);
                        e.Handled = true;
                    }
                    break;
            }
        }

        private void HandleAutocompleteNavigation(KeyEventArgs e)
        {
            // Only Up and Down drop the highlighted item, so Return and Tab can still commit it
            // below.
            if (e.Key != Key.Return && e.Key != Key.Tab)
                if (HighlightedItem != null)
                {
                    HighlightedItem.IsHighlighted = false;
                    HighlightedItem = null;
                }

            if (e.Key == Key.Down)
            {
                PART_LIST.SelectedIndex++;
            }
            else if (e.Key == Key.Up)
            {
                // Stops at -1, meaning no selection, so Up on the first entry clears the selection
                // instead of going lower.
                if (PART_LIST.SelectedIndex > -1)
                    PART_LIST.SelectedIndex--;
            }
            else
            {
                // With neither a highlight nor a list selection, the popup just closes and nothing
                // is inserted.
                if (HighlightedItem != null)
                {
                    IntellisenseItemSelectedCommand.Execute(HighlightedItem);
                }
                else if (PART_LIST.SelectedItem != null)
                {
                    IntellisenseItemSelectedCommand.Execute(PART_LIST.SelectedItem);
                }

                IsPopupOpen = false;
            }

            // Every navigation key that reaches here is consumed, so the text box never sees it.
            e.Handled = true;
        }

        private void TextBoxIntellisense_TextChanged(object sender, TextChangedEventArgs e)
        {
            RefreshFilteredItems(false);
        }

        private void RefreshFilteredItems(bool forced)
        {
            // Needs a source, non-blank text and a caret past the first character; any other case
            // falls through and closes the popup. Only text before the caret is examined.
            if (ItemsSource != null && !String.IsNullOrWhiteSpace(Text) && CaretIndex > 0)
            {
                var content = Text.Substring(0, CaretIndex);
                // Completion applies only after a dot. Example: 'x foo.ba' gives prefix 'foo' and
                // suffix 'ba', so items with Prefix 'foo' whose Value starts with 'ba' are kept.
                if (content.Contains("."))
                {
                    var suffix = GetSuffix(content);
                    var items = GetItemsByPrefix(content, forced);
                    // GetSuffix always returns a string; an empty one, with the caret right after
                    // the dot, keeps every item that matched the prefix.
                    if (suffix != null)
                        items = items.Where(x => x.Value.ToLowerInvariant().StartsWith(suffix));

                    // Items sharing a Value, for instance from several matching prefixes in forced
                    // mode, are listed once.
                    FilteredItems = items.DistinctBy(x => x.Value);
                    IsPopupOpen = FilteredItems != null && FilteredItems.Count() != 0;

                    return;
                }
            }
            // FilteredItems keeps its previous value here; only the popup is closed.
            IsPopupOpen = false;
        }

        private IEnumerable<IntellisenseItem> GetItemsByPrefix(string content, bool forced)
        {
            IEnumerable<IntellisenseItem> items = null;
            // Normal typing needs one exact prefix. Ctrl+Space accepts any trailing part of the
            // word before the dot, so 'myfoo.' still finds items with Prefix 'foo'.
            if (!forced)
            {
                var prefix = GetPrefix(content);
                // Prefix is lowercased for the comparison, and GetPrefix already returns lower
                // case, so matching ignores case.
                items = ItemsSource.Where(x => x.Prefix.ToLowerInvariant() == prefix);
            }
            else
            {
                var prefixes = GetAvailablePrefixes(content);
                items = ItemsSource.Where(x => prefixes.Contains(x.Prefix.ToLowerInvariant()));
            }

            return items;
        }

        private static List<string> GetAvailablePrefixes(string content)
        {
            // Unlike GetPrefix, only a space ends the word here, so a '(' stays inside the
            // candidates.
            var prefix = content.Substring(0, content.LastIndexOf("."));
            if (prefix.Contains(" "))
                prefix = prefix.Substring(prefix.LastIndexOf(" ") + 1);

            var validPrefixes = new List<string>();
            var prefixItems = prefix.ToLowerInvariant().Trim().ToArray();

            var substring = "";
            // Builds every trailing substring, shortest first. Example: 'foo' yields 'o', 'oo' and
            // 'foo'. An empty word yields an empty list, so nothing matches.
            for (int i = prefixItems.Length - 1; i >= 0; i--)
            {
                substring = prefixItems[i] + substring;
                validPrefixes.Add(substring);
            }

            return validPrefixes;
        }

        private static string GetPrefix(string content)
        {
            // Takes the text up to the last dot and cuts it after whichever of space or '(' occurs
            // last. Example: 'call(obj.Na' gives 'call(obj', the delimiter '(' and the prefix
            // 'obj'.
            var prefix = content.Substring(0, content.LastIndexOf("."));
            var prefixDelimiter = GetPrefixDelimiter(prefix);
            if (prefixDelimiter != null && prefix.Contains(prefixDelimiter))
                prefix = prefix.Substring(prefix.LastIndexOf(prefixDelimiter) + 1);

            return prefix.Trim().ToLowerInvariant();
        }

        private static string GetPrefixDelimiter(string prefix)
        {
            var x1 = prefix.LastIndexOf(" ");
            var x2 = prefix.LastIndexOf("(");
            // The two indexes are equal only when both are -1, since one position can't hold both
            // characters; the whole text then becomes the prefix.
            if (x1 == x2)
                return null;

            if (x1 > x2)
                return " ";

            return "(";
        }

        private static string GetSuffix(string content)
        {
            // Everything after the last dot, lowercased for comparison with lowercased Values;
            // empty when the caret sits right after the dot.
            var suffix = content.Substring(content.LastIndexOf(".") + 1).ToLowerInvariant();
            return suffix;
        }

        public System.Windows.Input.ICommand IntellisenseItemSelectedCommand
        {
            get
            {
                // Each read of the property builds a new command, and all runs share _Sync.
                return new DelegateCommand<IntellisenseItem>(item =>
                {
                    lock (_Sync)
                    {
                        IsPopupOpen = false;

                        // Unhooking TextChanged stops the Text writes below from triggering a
                        // refresh; the handler is hooked again afterwards.
                        TextChanged -= TextBoxIntellisense_TextChanged;

                        // A null item clears the whole text instead of inserting anything.
                        if (item == null)
                        {
                            Text = null;
                        }
                        else
                        {
                            InsertIntellisenseItem(item.Value);
                            // The caret moves to the end of the whole text, not to the end of the
                            // inserted value.
                            CaretIndex = this.Text.Length;
                        }

                        TextChanged += TextBoxIntellisense_TextChanged;
                    }
                }
                );
            }
        }

        /// <summary>
        /// Replaces the suffix typed after the last dot before the caret with value and keeps the
        /// text after the caret. Example: 'obj.na' with the caret at 6 gives index 4 and suffix
        /// 'na'; two characters are removed and 'Name' is inserted, giving 'obj.Name'. With no dot
        /// before the caret, index is 0 and everything before the caret is replaced.
        /// </summary>
        private void InsertIntellisenseItem(string value)
        {
            var content = Text.Substring(0, CaretIndex);
            var suffix = GetSuffix(content);
            var index = content.LastIndexOf(".") + 1;            
            Text = Text.Remove(index, suffix.Length).Insert(index, value);
        }
    }
}
