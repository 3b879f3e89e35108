/*
 * Edits a note's tags as one separator-delimited string, with a popup list for picking tags and a
 * filtered autocomplete list for the tag being typed. Text is the shared state: ViewModelChanged
 * loads it from the view model's Tag, key presses, popup selection and item picks rewrite it, and
 * losing keyboard focus tidies it and writes it back to ViewModel.Tag. Handlers are attached only
 * once the template supplies PART_Editor and PART_Popup. The CancelChanges flag, set while
 * autocomplete has matches, stops a popup close from overwriting the typed text with the list
 * selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Mvvm;
using Zenmezo.ViewModels;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Zenmezo.Controls
{
  public class NoteBox : Control
  {
    private TextBox PART_Editor;
    private ListBox PART_ListBox;
    private ListBox PART_ListBoxAutocomplete;
    private Popup PART_Popup;
    private Popup PART_Autocomplete;
    private ToggleButton PART_Toggle;
    /// <summary>
    /// True after a key press found autocomplete matches, which makes PART_Popup_Closed leave Text
    /// alone. Focus loss, PageUp/PageDown, an item pick and any key press without matches clear it
    /// again.
    /// </summary>
    private bool CancelChanges;
    public string InitialTag { get; set; }

    public NoteBox()
    {
      // Each control gets its own collection, so the clear-and-fill in EditorKeyUp always has one
      // to work on.
      AutocompleteItems = new ObservableCollection<string>();
    }

    public static DependencyProperty IsEditingProperty = DependencyProperty.Register("IsEditing", typeof(bool), typeof(NoteBox));

    public static DependencyProperty IsNewNoteProperty = DependencyProperty.Register("IsNewNote", typeof(bool), typeof(NoteBox));

    public static DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(NoteBox));

    /// <summary>
    /// Defaults to ","; every split uses it, and rebuilt text joins tags with it plus a space, so
    /// "a,b" comes back as "a, b".
    /// </summary>
    public static DependencyProperty SeparatorStringProperty = DependencyProperty.Register("SeparatorString", typeof(string), typeof(NoteBox), new PropertyMetadata(","));

    public static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(NoteBox), new PropertyMetadata(null, null));

    public static DependencyProperty IsAutocompleteOpenProperty = DependencyProperty.Register("IsAutocompleteOpen", typeof(bool), typeof(NoteBox));

    public static DependencyProperty AutocompleteItemsProperty = DependencyProperty.Register("AutocompleteItems", typeof(ObservableCollection<string>), typeof(NoteBox));

    #region Properties

    public bool IsEditing
    {
      get { return (bool)GetValue(IsEditingProperty); }
      set { SetValue(IsEditingProperty, value); }
    }

    public bool IsNewNote
    {
      get { return (bool)GetValue(IsNewNoteProperty); }
      set { SetValue(IsNewNoteProperty, value); }
    }

    public IEnumerable ItemsSource
    {
      get { return (IEnumerable)GetValue(ItemsSourceProperty); }
      set { SetValue(ItemsSourceProperty, value); }
    }

    public string SeparatorString
    {
      get { return (string)GetValue(SeparatorStringProperty); }
      set { SetValue(SeparatorStringProperty, value); }
    }

    public string Text
    {
      get { return (string)GetValue(TextProperty); }
      set { SetValue(TextProperty, value); }
    }

    public bool IsAutocompleteOpen
    {
      get { return (bool)GetValue(IsAutocompleteOpenProperty); }
      set { SetValue(IsAutocompleteOpenProperty, value); }
    }

    public ObservableCollection<string> AutocompleteItems
    {
      get { return (ObservableCollection<string>)GetValue(AutocompleteItemsProperty); }
      set { SetValue(AutocompleteItemsProperty, value); }
    }

    /// <summary>
    /// A new view model copies its Tag into Text through ViewModelChanged.
    /// </summary>
    public static DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(NoteViewModel), typeof(NoteBox), new PropertyMetadata(null,ViewModelChanged));

    public NoteViewModel ViewModel
    {
      get { return (NoteViewModel)GetValue(ViewModelProperty); }
      set { SetValue(ViewModelProperty,value); }
    }

    #endregion

    #region Events

    /// <summary>
    /// Any template part that is missing stays null. Focusing the editor here and moving the caret
    /// to the end means typing appends to the existing tags.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      PART_Editor = Template.FindName("PART_Editor", this) as TextBox;
      PART_ListBox = Template.FindName("PART_ListBox", this) as ListBox;
      PART_Popup = Template.FindName("PART_Popup", this) as Popup;
      PART_Autocomplete = Template.FindName("PART_Autocomplete", this) as Popup;
      PART_Toggle = Template.FindName("PART_Toggle", this) as ToggleButton;
      PART_ListBoxAutocomplete = Template.FindName("PART_ListBoxAutocomplete", this) as ListBox;

      if (PART_Editor != null && PART_Popup != null)
      {
        PART_Editor.PreviewKeyDown += EditorKeyUp;

        PART_Popup.Opened += PART_Popup_Opened;
        PART_Popup.Closed += PART_Popup_Closed;

        PART_Editor.PreviewLostKeyboardFocus += PART_Editor_PreviewLostKeyboardFocus;

        PART_Editor.Focus();
        Keyboard.Focus(PART_Editor);
        MoveCaretToEnd();
      }
    }

    private static void ViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Null or any other object leaves Text as it is, so clearing ViewModel keeps the last tags
      // shown.
      if (!(e.NewValue is NoteViewModel)) return;
      var notebox = (NoteBox)d;
      var viewmodel = (NoteViewModel)e.NewValue;
      notebox.Text = viewmodel.Tag;
    }

    #endregion

    /// <summary>
    /// The finally block ends edit mode even if tidying or writing back throws.
    /// </summary>
    private void PART_Editor_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      try
      {
        // Clears a pending autocomplete cancel, so a later popup close applies the list selection
        // again.
        CancelChanges = false;
        // Sanitize and tidy before Applyvalue, so it compares the final text with ViewModel.Tag.
        Text = SanitizeNoteTags(Text);
        
        UpdateAutocomplete();
        Applyvalue();
        
      }
      finally
      {
        IsEditing = false;
      }
    }

    /// <summary>
    /// Writes only when Text differs from Tag, so an unchanged value causes no view-model update;
    /// with no view model nothing is written.
    /// </summary>
    private void Applyvalue()
    {
      if (ViewModel == null)
      {
        return;
      }

      if (Text != ViewModel.Tag)
      {
        ViewModel.Tag = Text;
        // Shows what the view model holds, so the control matches it.
        Text = ViewModel.Tag;
      }
    }


    /// <summary>
    /// Hooked to PreviewKeyDown, so it runs before the editor handles the key and sees Text as it
    /// was before this keystroke. With the popup open, Up and Down move the list selection (Up
    /// stops at index 0) and PageUp/PageDown apply the selected item as the current tag; other keys
    /// fall through to the autocomplete search.
    /// </summary>
    internal void EditorKeyUp(object sender, KeyEventArgs e)
    {
      if (PART_Popup.IsOpen)
      {
        if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.PageUp || e.Key == Key.PageDown)
        {
          if (e.Key == Key.Down)
          {
            PART_ListBox.SelectedIndex = PART_ListBox.SelectedIndex + 1;
          }
          else if (e.Key == Key.Up)
          {
            if (PART_ListBox.SelectedIndex > 0)
            {
              PART_ListBox.SelectedIndex = PART_ListBox.SelectedIndex - 1;
            }
          }
          else
          {
            CancelChanges = false;
            if (PART_ListBox.SelectedItem != null)
            {
              ListBoxItem_MouseUp((string)PART_ListBox.SelectedItem);
            }
          }

          return;
        }
      }


      // CancelChanges is assigned from this in finally, so every early return for blank text or no
      // tags clears the flag.
      var cancel = false;
      try
      {
        var text = Text;
        if (string.IsNullOrWhiteSpace(text))
          return;

        // RemoveEmptyEntries drops empty pieces, but blank ones such as " " remain and are caught
        // by the check below.
        var aryList = text.Split(new[] { SeparatorString }, StringSplitOptions.RemoveEmptyEntries).ToList();
        if (aryList.Count == 0)
          return;

        var lastTag = aryList[aryList.Count - 1];
        if (string.IsNullOrWhiteSpace(lastTag))
          return;

        // The last piece is the tag being typed and becomes a lowercase prefix; the earlier pieces
        // stay as exclusions. Example: "home, h" gives prefix "h" and exclusions ["home"], so
        // "hobby" matches and "home" does not.
        var newTag = lastTag.ToLowerInvariant().Trim();
        aryList.RemoveAt(aryList.Count - 1);

        var filtered = ItemsSource.Cast<string>().Where(a => StartsStringsequence(a.ToLowerInvariant(), newTag, aryList));

        if (filtered != null)
        {
          // Matches replace the autocomplete list and set the flag; with none, the list keeps its
          // previous items and the flag is cleared.
          if (filtered.Count() != 0)
          {
            AutocompleteItems.Clear();
            filtered.ToList().ForEach(AddItemToAutocomplete);
            cancel = true;
            return;
          }
        }

        cancel = false;
      }
      finally
      {
        CancelChanges = cancel;
      }
    }

    /// <summary>
    /// Preselects each typed tag, trimmed, in the popup list, so the list opens in step with Text.
    /// </summary>
    private void PART_Popup_Opened(object sender, EventArgs e)
    {
      IsAutocompleteOpen = true;
      PART_ListBox.SelectedItems.Clear();
      if (string.IsNullOrWhiteSpace(Text))
        return;

      var tags = Text.Split(new[] { SeparatorString }, StringSplitOptions.RemoveEmptyEntries);
      for (var i = 0; i < tags.Length; i += 1)
      {
        var tag = tags[i];
        PART_ListBox.SelectedItems.Add(tag.Trim());
      }
    }

    /// <summary>
    /// Unless autocomplete cancelled it, the list selection replaces Text: no selection sets Text
    /// to null, otherwise the tags are joined with a trailing separator, so selected "home" and
    /// "work" give "home, work, " ready for the next tag.
    /// </summary>
    private void PART_Popup_Closed(object sender, EventArgs e)
    {
      if (CancelChanges) return;

      if (PART_ListBox.SelectedItems.Count == 0)
      {
        Text = null;
        return;
      }

      var items = PART_ListBox.SelectedItems.Cast<string>();

      Text = string.Join(SeparatorString + " ", items) + SeparatorString + " ";

      MoveCaretToEnd();
    }

    /// <summary>
    /// Each command getter builds a new DelegateCommand on every read.
    /// </summary>
    public ICommand AbortCommand { get { return new DelegateCommand(Abort); } }

    public ICommand OkCommand { get { return new DelegateCommand(Ok); } }
    public ICommand AutocompleteSelectionChangedCommand { get { return new DelegateCommand<string>(AutocompleteSelectionChanged); } }

    public ICommand TogglePressedCommand { get { return new DelegateCommand(TogglePressed); } }

    public ICommand StartEditingCommand { get { return new DelegateCommand(StartEditing); } }

    #region Private methods

    /// <summary>
    /// Puts the chosen item in place of the last typed tag and clears CancelChanges; autocomplete
    /// selection and PageUp/PageDown both end up here.
    /// </summary>
    private void ListBoxItem_MouseUp(string item)
    {
      CancelChanges = false;
      var selectedTags = new List<string>();
      // Null Text counts as empty; blank pieces are dropped and the rest trimmed before the last
      // one is replaced.
      var aryList = (Text ?? string.Empty).Split(new[] { SeparatorString }, StringSplitOptions.RemoveEmptyEntries).ToList();
      aryList.ForEach(a =>
      {
        if (!string.IsNullOrWhiteSpace(a))
          selectedTags.Add(a.Trim());
      });

      // Replaces the tag being typed with the chosen one; "work, ho" plus "home" gives "work,
      // home, ". An empty or blank line gets the chosen one as its only tag.
      if (selectedTags.Count == 0)
        selectedTags.Add(item);
      else
        selectedTags[selectedTags.Count - 1] = item;

      var text = string.Join(SeparatorString + " ", selectedTags);

      Text = text + SeparatorString + " ";

      MoveCaretToEnd();
    }

    /// <summary>
    /// Returns a value indicating whether the field starts with the specified value and is not one of the given tags
    /// </summary>
    private bool StartsStringsequence(string fieldValue, string value, List<string> aryList)
    {
      // fieldValue arrives lowercased; a candidate equal to any earlier tag, trimmed and
      // lowercased, is rejected before the prefix test, which uses culture-sensitive StartsWith.
      var item = aryList.FirstOrDefault(a => a.ToLowerInvariant().Trim() == fieldValue);
      if (item != null)
        return false;

      return fieldValue.StartsWith(value);
    }

    /// <summary>
    /// Each tag is trimmed and lowercased and takes the spelling from
    /// ZenmezoService.Instance.AllNoteTags when one matches ignoring case. The HashSet drops
    /// repeats ignoring case, keeping the first, and the result is sorted with the default
    /// comparer. Example: "Work, home ,work" with "Work" in AllNoteTags gives "home, Work", with no
    /// trailing separator.
    /// </summary>
    private void UpdateAutocomplete()
    {
      if (string.IsNullOrWhiteSpace(Text))
        return;

      var values = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      var tags = Text.Split(new[] { SeparatorString }, StringSplitOptions.RemoveEmptyEntries).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
      for (var i = 0; i < tags.Count; i += 1)
      {
        var tag = tags[i];
        if (string.IsNullOrWhiteSpace(tag))
          continue;
        tag = tag.Trim().ToLowerInvariant();
        var match = ZenmezoService.Instance.AllNoteTags.FirstOrDefault(a => a.ToLowerInvariant() == tag);
        if (match != null)
        {
          values.Add(match);
        }
        else
        {
          values.Add(tag);
        }
      }

      List<string> sortedTags = values.ToList();
      sortedTags.Sort();


      Text = string.Join(SeparatorString + " ", sortedTags);

      MoveCaretToEnd();
    }

    /// <summary>
    /// Reads the editor's own text and does nothing without the template part or when that text is
    /// blank.
    /// </summary>
    private void MoveCaretToEnd()
    {
      if (PART_Editor == null) return;

      if (!string.IsNullOrWhiteSpace(PART_Editor.Text))
      {
        PART_Editor.CaretIndex = PART_Editor.Text.Length;
      }
    }

    private void AddItemToAutocomplete(string value)
    {
      AutocompleteItems.Add(value);
    }

    /// <summary>
    /// Closing the popup runs PART_Popup_Closed, which applies the list selection unless
    /// CancelChanges is set.
    /// </summary>
    private void Abort()
    {
      IsAutocompleteOpen = false;
      PART_Popup.IsOpen = false;
    }

    /// <summary>
    /// Takes the same steps as Abort.
    /// </summary>
    private void Ok()
    {
      IsAutocompleteOpen = false;
      PART_Popup.IsOpen = false;
    }

    private void AutocompleteSelectionChanged(string item)
    {
      ListBoxItem_MouseUp(item);
    }

    /// <summary>
    /// Tags trimmed, empty ones dropped, joined by SeparatorString.
    /// </summary>
    private string SanitizeNoteTags(string text)
    {
      // With "," as separator, " a, ,b " becomes "a,b", joined without spaces.
      return string.Join(SeparatorString, (text ?? string.Empty).Split(new[] { SeparatorString }, StringSplitOptions.RemoveEmptyEntries)
        .Select(x => x.Trim()).Where(x => x.Length > 0));
    }

    /// <summary>
    /// Tidies Text as focus loss does, but leaves the view model untouched.
    /// </summary>
    private void TogglePressed()
    {
      Text = SanitizeNoteTags(Text);
      UpdateAutocomplete();
    }

    private void StartEditing()
    {
      // Focus loss on the editor sets this back to false.
      IsEditing = true;
    }

    #endregion
  }
}
