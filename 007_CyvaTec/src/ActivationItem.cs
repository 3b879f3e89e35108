using System.Collections.Generic;

namespace CyvaTec
{
    /// <summary>
    /// One activation item the native library reports, with its key/value details.
    /// </summary>
    public class ActivationItem
    {
        public ActivationItem(string activationItemId, Dictionary<string, string> values)
        {
            ActivationItemId = activationItemId;
            Values = values;
        }

        public string ActivationItemId { get; }

        public Dictionary<string, string> Values { get; }
    }
}
