using System.Windows.Media;

namespace CyvaTec.ClientSettings
{
    /// <summary>
    /// Appearance and fields of the licence window.
    /// </summary>
    public class Settings
    {
        public Brush WindowBackground { get; set; }

        /// <summary>
        /// The fields to show, in order. Null shows every field.
        /// </summary>
        public FieldSettings[] Fields { get; set; }
    }
}
