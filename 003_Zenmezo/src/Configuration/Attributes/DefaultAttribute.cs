/*
 * Holds a property's default value, which UserSettingsService applies when no settings are stored.
 */
namespace Zenmezo.Configuration.Attributes
{
    public class DefaultAttribute : System.Attribute
    {
        public DefaultAttribute(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
