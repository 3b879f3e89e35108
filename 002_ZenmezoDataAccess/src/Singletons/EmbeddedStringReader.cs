using System;

namespace Singletons
{
    /// <summary>
    /// Stand-in for the reader of the program's hidden strings, whose data is not here. It decodes
    /// nothing and holds no text: each offset gives a distinct GUID-shaped text made from the offset
    /// alone (never Guid.Empty).
    /// </summary>
    public static class EmbeddedStringReader
    {
        public static string ReadString(int offset)
        {
            return new Guid(offset + 1, 0, 0, new byte[8]).ToString();
        }
    }
}
