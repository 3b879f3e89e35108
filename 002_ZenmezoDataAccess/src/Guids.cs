/*
 * Holds fixed Guid identifiers: five with a Minus suffix, five named as positive counts, and an
 * ordered array of identifiers for week-scheduler hours. HigherThanZero classifies an identifier
 * by exclusion. Anything that is neither the empty Guid nor one of the five Minus values counts as
 * above zero.
 */
using System;

namespace Zenmezo.DataAccess
{
    public static class Guids
    {
        /// <summary>
        /// The five Minus fields are the whole exclusion set that HigherThanZero checks, so adding
        /// another negative identifier means extending that method as well.
        /// </summary>
        public static Guid OneMinus = new Guid("68FBF8D9-65B4-49AB-A1EA-36425CC2F63C");
        public static Guid TwoMinus = new Guid("F15772DC-6C0E-42F1-96C1-6A0E95E2C1F2");
        public static Guid ThreeMinus = new Guid("BEB4406E-8F58-4965-A184-0AF157903B6B");
        public static Guid FourMinus = new Guid("96D99955-8208-4882-B1E5-7B959506E17B");
        public static Guid FiveMinus = new Guid("FA184FD7-2B9A-4D28-8921-4B0C5D70A4B4");
        /// <summary>
        /// HigherThanZero never compares against these five fields; they pass its test only because
        /// they are absent from the exclusion set.
        /// </summary>
        public static Guid One = new Guid("095A658D-AE97-4673-AF3F-1D7372393623");
        public static Guid Two = new Guid("7B704F14-B7BF-44BD-BCC0-1CCCB838BDAA");
        public static Guid Three = new Guid("D83CEE85-7D5E-4F8C-A2A7-F2E5E1CAD5B7");
        public static Guid Four = new Guid("4E969489-C24C-4AB0-8132-4FCE82133792");
        public static Guid Five = new Guid("09F1AD06-CBC0-4956-98BF-4E057DE1D2F3");

        /// <summary>
        /// Holds 23 entries, so reordering or inserting an entry changes which identifier each
        /// index yields.
        /// </summary>
        public static Guid[] WeekSchedulerHourGuids = 
        {
            new Guid("340c9413-7674-41b7-bcd2-b4f6883386bb"),
            new Guid("ddb94dfa-7a92-441a-a3c3-bf5352d9bba5"),
            new Guid("2fdf90ed-bc74-44f5-b2a0-5a32c357a33e"),
            new Guid("59142052-00b3-4f07-be22-976838ab7771"),
            new Guid("4eb969ef-d44f-408b-8124-8181a182a06d"),
            new Guid("9f16f362-3d33-4a01-9909-04ef60ef01e9"),
            new Guid("cf781559-2451-4874-a860-27fd95dfaeb7"),
            new Guid("10255a3d-3c6e-450f-8457-d922e7660f2b"),
            new Guid("bfec3fad-2c2f-40e0-9b4f-94fb4a8b7026"),
            new Guid("f338cc5d-918b-49e4-9aa8-4924ac7e5948"),
            new Guid("1ea1186f-f9af-431f-9fcb-8677d2c0b203"),
            new Guid("7cecf97e-dfb0-4235-b7d7-11530f7e8611"),
            new Guid("471d8e2f-e4f6-4d59-82b3-ff14a580f8c3"),
            new Guid("01ad0789-bd46-404c-8cdd-b89865a4aad4"),
            new Guid("9de4e298-dcc3-46bb-95dd-a38ce244f4a5"),
            new Guid("d7941134-c3df-4f70-911e-1f55f39d342c"),
            new Guid("a79a6b1c-3bdd-40ce-b3ef-f34bc024af7a"),
            new Guid("9e09a55b-4546-42c9-abcf-3155a300596e"),
            new Guid("7d17b599-dee7-408b-a59d-26184ff45317"),
            new Guid("1ee580f3-a2ca-4563-9c59-2e397f5ccbc3"),
            new Guid("f3ac5a47-06c7-493c-bc63-064b150f66b2"),
            new Guid("3c2777ee-6126-40f1-a7da-149aa8b921dd"),
            new Guid("0b3b3d69-0f2f-4a36-8cb1-cebf51948293")
        };

        public static bool HigherThanZero(Guid guid)
        {
            // Returns true for any Guid outside the exclusion list, including ones never declared
            // here. For example, Guid.NewGuid() yields true, while default(Guid) or FiveMinus
            // yields false.
            return guid != default(Guid) && 
                guid != OneMinus && 
                guid != TwoMinus && 
                guid != ThreeMinus && 
                guid != FourMinus && 
                guid != FiveMinus;
        }
    }
}
