/*
 * Builds separator-joined lists: a null or whitespace-only source is replaced by the item, so
 * "a".AppendItem(", ", "b") gives "a, b".
 */
namespace Zenmezo.Utils
{
    public static class StringExtension
    {
        public static string AppendItem(this string source, string separator, string item)
        {
            if (!string.IsNullOrWhiteSpace(source))
            {
                source += separator + item;
            }
            else
            {
                source = item;
            }

            return source;
        }
    }
}
