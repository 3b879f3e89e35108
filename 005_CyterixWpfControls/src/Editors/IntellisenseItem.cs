namespace Cyterix.Wpf.Controls.Editors
{
    public class IntellisenseItem
    {
        public string Prefix { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Plain settable holder pairing a Prefix and a Value with a highlighted flag.
        /// </summary>
        public bool IsHighlighted { get; set; }
    }
}
