using System;

namespace Singletons
{
    /// <summary>
    /// Stand-in for the reader of the program's hidden strings, whose data is not here. It decodes
    /// nothing and holds no text: each offset gives a distinct GUID-shaped text made from the offset
    /// alone (never Guid.Empty).
    /// </summary>
    public static class StringPool
    {
        public static string ReadInternedString(int offset)
        {
            return new Guid(offset + 1, 0, 0, new byte[8]).ToString();
        }
    }
}
