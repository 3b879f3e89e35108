/*
 * Holds the Guid identifiers of the mark systems, which the mark system classes return from
 * MarkSystemTypeId and put into their default configs. Every field except NotDefined is built at
 * type initialization by parsing a string read from StringPool by a numeric index. The Guid
 * constructor throws FormatException on text that isn't in a Guid format, which would surface as a
 * TypeInitializationException on the first use of the class. The fields are readonly, so their
 * values are fixed once initialized.
 */
using System;
using Singletons;

namespace Zenmezo.Utils.Marks
{
    public static class MarkSystemTypeIds
    {
        public static readonly Guid NotDefined = Guid.Empty;

        public static readonly Guid Mark_1_6 = new Guid(StringPool.ReadInternedString(29718));

        public static readonly Guid Mark_1_5 = new Guid(StringPool.ReadInternedString(29791));

        public static readonly Guid Mark_A_F = new Guid(StringPool.ReadInternedString(29864));

        public static readonly Guid Mark_A_E = new Guid(StringPool.ReadInternedString(29937));

        public static readonly Guid Sek_2 = new Guid(StringPool.ReadInternedString(30010));

        public static readonly Guid Mark_100_0 = new Guid(StringPool.ReadInternedString(30083));

        public static readonly Guid Mark_20_0 = new Guid(StringPool.ReadInternedString(30156));

        public static readonly Guid Mark_5_1 = new Guid(StringPool.ReadInternedString(30229));

        public static readonly Guid Mark_6_1 = new Guid(StringPool.ReadInternedString(30302));

        public static readonly Guid Mark_1_8 = new Guid(StringPool.ReadInternedString(30375));

        public static readonly Guid Mark_E1_E4G1_G6 = new Guid(StringPool.ReadInternedString(30448));

        public static readonly Guid Mark_1_10 = new Guid(StringPool.ReadInternedString(30521));

        public static readonly Guid Mark_V1_V5G3_V5 = new Guid(StringPool.ReadInternedString(30594));

        public static readonly Guid Mark_10_1 = new Guid(StringPool.ReadInternedString(30667));

        public static readonly Guid Mark_10_0 = new Guid(StringPool.ReadInternedString(30740));

        public static readonly Guid Mark_L1_G6 = new Guid(StringPool.ReadInternedString(30813));
    }
}
