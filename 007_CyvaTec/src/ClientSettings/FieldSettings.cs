/*
 * FieldSettings is an immutable record filled once through its constructor. Only fieldType is
 * required. Text, tooltip and default value fall back to null, and the flags fall back to false,
 * except Visible, which falls back to true.
 */
namespace CyvaTec.ClientSettings
{
    /// <summary>
    /// One customer detail field of the licence window: caption, tooltip and how it is shown.
    /// </summary>
    public class FieldSettings
    {
        public FieldSettings(FieldType fieldType, string text = null, string tooltip = null, string defaultValue = null,
            bool requirePrivateKey = false, bool readOnly = false, bool visable = true)
        {
            FieldType = fieldType;
            Text = text;
            Tooltip = tooltip;
            DefaultValue = defaultValue;
            RequirePrivateKey = requirePrivateKey;
            ReadOnly = readOnly;
            // The visable argument is what sets Visible.
            Visible = visable;
        }

        public FieldType FieldType { get; }
        public string Text { get; }
        public string Tooltip { get; }
        public string DefaultValue { get; }
        public bool RequirePrivateKey { get; }
        public bool ReadOnly { get; }
        public bool Visible { get; }
    }
}
