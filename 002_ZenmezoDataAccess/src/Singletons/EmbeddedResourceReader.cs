namespace Singletons
{
    /// <summary>
    /// Stand-in for the reader of the program's hidden numbers, whose data is not here. It decodes
    /// nothing: every number reads as 0.
    /// </summary>
    public static class EmbeddedResourceReader
    {
        public static int ReadInt32(int offset)
        {
            return 0;
        }

        public static double ReadDouble(int offset)
        {
            return 0;
        }
    }
}
