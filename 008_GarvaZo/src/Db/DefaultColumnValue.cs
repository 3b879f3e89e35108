/*
 * Holds one value that a Column constructor copies out. The parameterless form holds null.
 */
namespace GarvaZo.Db
{
    public class DefaultColumnValue
    {
        public object DefaultValue { get; private set; }

        public DefaultColumnValue(object value) 
        {
            DefaultValue = value;
        }

        public DefaultColumnValue() : this(null)
        {}
    }
}
