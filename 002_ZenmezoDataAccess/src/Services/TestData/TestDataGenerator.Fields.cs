/*
 * Builds the word pools and shared state that TestDataGenerator draws on. Ten string arrays are
 * filled by EmbeddedStringReader.ReadString calls in field initializers, so none of their text is
 * written in this source. C# runs those initializers before the constructor body, so every new
 * generator reads all of its strings at construction. The constructor then stores the supplied
 * AbsenceGenerator and creates one Random for the instance. All of these are instance fields, so
 * each generator builds and holds its own arrays and its own Random.
 */
#region using

using System;
using Singletons;

#endregion using


namespace Zenmezo.DataAccess.Services.TestData
{

    public partial class TestDataGenerator
    {
        #region Fields

        /// <summary>
        /// Holds five entries, so valid indexes run from 0 to 4. Each entry is whatever ReadString
        /// returns for its argument. To change the pool, change the arguments here or what the
        /// reader returns for them. This pool is separate from emailDomains further down, which has
        /// seven entries, so a pick must be bounded by the Length of the array it actually reads.
        /// </summary>
        string[] emailDomains2 = new string[]
        {
            EmbeddedStringReader.ReadString(12470), EmbeddedStringReader.ReadString(12479), EmbeddedStringReader.ReadString(12488),
            EmbeddedStringReader.ReadString(12495), EmbeddedStringReader.ReadString(12504),
        };

        /// <summary>
        /// Holds eight entries, indexes 0 to 7. Random.Next excludes its upper bound, so
        /// random.Next(sampleTextsB.Length) is Next(8) and yields 0 through 7, never 8. Bounding
        /// picks by Length instead of a literal keeps them in range if entries are added or
        /// removed. The field is not readonly, so a method of the class could also replace the
        /// array.
        /// </summary>
        string[] sampleTextsB = new string[]
        {
            EmbeddedStringReader.ReadString(12511), EmbeddedStringReader.ReadString(12516), EmbeddedStringReader.ReadString(12521),
            EmbeddedStringReader.ReadString(12526), EmbeddedStringReader.ReadString(12533), EmbeddedStringReader.ReadString(12540),
            EmbeddedStringReader.ReadString(12545), EmbeddedStringReader.ReadString(12550),
        };

        /// <summary>
        /// Holds 151 entries: thirty rows of five plus one, indexes 0 to 150. Nine of its
        /// ReadString arguments also appear in lastNames, among them 12555 and 12624. If equal
        /// arguments yield equal text, a full name built from this array and lastNames can repeat
        /// the same word in both positions.
        /// </summary>
        string[] maleFirstNames = new string[]
        {
            EmbeddedStringReader.ReadString(12555), EmbeddedStringReader.ReadString(12570), EmbeddedStringReader.ReadString(12585), EmbeddedStringReader.ReadString(12598), EmbeddedStringReader.ReadString(12609),
            EmbeddedStringReader.ReadString(12624), EmbeddedStringReader.ReadString(12635), EmbeddedStringReader.ReadString(12648), EmbeddedStringReader.ReadString(12667), EmbeddedStringReader.ReadString(12680),
            EmbeddedStringReader.ReadString(12691), EmbeddedStringReader.ReadString(12704), EmbeddedStringReader.ReadString(12721), EmbeddedStringReader.ReadString(12734), EmbeddedStringReader.ReadString(12745),
            EmbeddedStringReader.ReadString(12762), EmbeddedStringReader.ReadString(12771), EmbeddedStringReader.ReadString(12790), EmbeddedStringReader.ReadString(12803), EmbeddedStringReader.ReadString(12814),
            EmbeddedStringReader.ReadString(12831), EmbeddedStringReader.ReadString(12852), EmbeddedStringReader.ReadString(12869), EmbeddedStringReader.ReadString(12880), EmbeddedStringReader.ReadString(12899),
            EmbeddedStringReader.ReadString(12922), EmbeddedStringReader.ReadString(12941), EmbeddedStringReader.ReadString(12952), EmbeddedStringReader.ReadString(12967), EmbeddedStringReader.ReadString(12988),
            EmbeddedStringReader.ReadString(13005), EmbeddedStringReader.ReadString(13018), EmbeddedStringReader.ReadString(13029), EmbeddedStringReader.ReadString(13042), EmbeddedStringReader.ReadString(13055),
            EmbeddedStringReader.ReadString(13068), EmbeddedStringReader.ReadString(13083), EmbeddedStringReader.ReadString(13102), EmbeddedStringReader.ReadString(13119), EmbeddedStringReader.ReadString(13128),
            EmbeddedStringReader.ReadString(13145), EmbeddedStringReader.ReadString(13158), EmbeddedStringReader.ReadString(13171), EmbeddedStringReader.ReadString(13180), EmbeddedStringReader.ReadString(13191),
            EmbeddedStringReader.ReadString(13208), EmbeddedStringReader.ReadString(13227), EmbeddedStringReader.ReadString(13242), EmbeddedStringReader.ReadString(13255), EmbeddedStringReader.ReadString(13266),
            EmbeddedStringReader.ReadString(13277), EmbeddedStringReader.ReadString(13288), EmbeddedStringReader.ReadString(13299), EmbeddedStringReader.ReadString(13318), EmbeddedStringReader.ReadString(13329),
            EmbeddedStringReader.ReadString(13338), EmbeddedStringReader.ReadString(13357), EmbeddedStringReader.ReadString(13368), EmbeddedStringReader.ReadString(13379), EmbeddedStringReader.ReadString(13394),
            EmbeddedStringReader.ReadString(13413), EmbeddedStringReader.ReadString(13430), EmbeddedStringReader.ReadString(13451), EmbeddedStringReader.ReadString(13464), EmbeddedStringReader.ReadString(13473),
            EmbeddedStringReader.ReadString(13482), EmbeddedStringReader.ReadString(13495), EmbeddedStringReader.ReadString(13508), EmbeddedStringReader.ReadString(13523), EmbeddedStringReader.ReadString(13538),
            EmbeddedStringReader.ReadString(13551), EmbeddedStringReader.ReadString(13568), EmbeddedStringReader.ReadString(13581), EmbeddedStringReader.ReadString(13594), EmbeddedStringReader.ReadString(13609),
            EmbeddedStringReader.ReadString(13620), EmbeddedStringReader.ReadString(13639), EmbeddedStringReader.ReadString(13650), EmbeddedStringReader.ReadString(13663), EmbeddedStringReader.ReadString(13672),
            EmbeddedStringReader.ReadString(13683), EmbeddedStringReader.ReadString(13690), EmbeddedStringReader.ReadString(13705), EmbeddedStringReader.ReadString(13722), EmbeddedStringReader.ReadString(13737),
            EmbeddedStringReader.ReadString(13746), EmbeddedStringReader.ReadString(13759), EmbeddedStringReader.ReadString(13768), EmbeddedStringReader.ReadString(13783), EmbeddedStringReader.ReadString(13798),
            EmbeddedStringReader.ReadString(13813), EmbeddedStringReader.ReadString(13822), EmbeddedStringReader.ReadString(13835), EmbeddedStringReader.ReadString(13844), EmbeddedStringReader.ReadString(13853),
            EmbeddedStringReader.ReadString(13866), EmbeddedStringReader.ReadString(13881), EmbeddedStringReader.ReadString(13888), EmbeddedStringReader.ReadString(13901), EmbeddedStringReader.ReadString(13912),
            EmbeddedStringReader.ReadString(13925), EmbeddedStringReader.ReadString(13934), EmbeddedStringReader.ReadString(13943), EmbeddedStringReader.ReadString(13956), EmbeddedStringReader.ReadString(13969),
            EmbeddedStringReader.ReadString(13982), EmbeddedStringReader.ReadString(13997), EmbeddedStringReader.ReadString(14014), EmbeddedStringReader.ReadString(14025), EmbeddedStringReader.ReadString(14032),
            EmbeddedStringReader.ReadString(14045), EmbeddedStringReader.ReadString(14060), EmbeddedStringReader.ReadString(14069), EmbeddedStringReader.ReadString(14078), EmbeddedStringReader.ReadString(14093),
            EmbeddedStringReader.ReadString(14102), EmbeddedStringReader.ReadString(14111), EmbeddedStringReader.ReadString(14124), EmbeddedStringReader.ReadString(14137), EmbeddedStringReader.ReadString(14146),
            EmbeddedStringReader.ReadString(14157), EmbeddedStringReader.ReadString(14170), EmbeddedStringReader.ReadString(14183), EmbeddedStringReader.ReadString(14198), EmbeddedStringReader.ReadString(14211),
            EmbeddedStringReader.ReadString(14228), EmbeddedStringReader.ReadString(14243), EmbeddedStringReader.ReadString(14256), EmbeddedStringReader.ReadString(14271), EmbeddedStringReader.ReadString(14284),
            EmbeddedStringReader.ReadString(14293), EmbeddedStringReader.ReadString(14306), EmbeddedStringReader.ReadString(14321), EmbeddedStringReader.ReadString(14332), EmbeddedStringReader.ReadString(14349),
            EmbeddedStringReader.ReadString(14368), EmbeddedStringReader.ReadString(14375), EmbeddedStringReader.ReadString(14388), EmbeddedStringReader.ReadString(14395), EmbeddedStringReader.ReadString(14408),
            EmbeddedStringReader.ReadString(13881), EmbeddedStringReader.ReadString(14415), EmbeddedStringReader.ReadString(14428), EmbeddedStringReader.ReadString(14435), EmbeddedStringReader.ReadString(14452),
            EmbeddedStringReader.ReadString(14461), EmbeddedStringReader.ReadString(14474), EmbeddedStringReader.ReadString(14489), EmbeddedStringReader.ReadString(14502), EmbeddedStringReader.ReadString(14519),
            EmbeddedStringReader.ReadString(14532),
        };

        /// <summary>
        /// Holds 157 entries: thirty-one rows of five plus two, indexes 0 to 156. The count differs
        /// from the 151 in maleFirstNames, so an index drawn for one array cannot be reused for the
        /// other. For example, 155 is valid here but lies past the end of maleFirstNames, where it
        /// would throw IndexOutOfRangeException. The argument 14321 is passed in both first-name
        /// arrays.
        /// </summary>
        string[] femaleFirstNames = new string[]
        {
            EmbeddedStringReader.ReadString(14541), EmbeddedStringReader.ReadString(14552), EmbeddedStringReader.ReadString(14561), EmbeddedStringReader.ReadString(14570), EmbeddedStringReader.ReadString(14583),
            EmbeddedStringReader.ReadString(14596), EmbeddedStringReader.ReadString(14609), EmbeddedStringReader.ReadString(14618), EmbeddedStringReader.ReadString(14627), EmbeddedStringReader.ReadString(14646),
            EmbeddedStringReader.ReadString(14665), EmbeddedStringReader.ReadString(14678), EmbeddedStringReader.ReadString(14689), EmbeddedStringReader.ReadString(14706), EmbeddedStringReader.ReadString(14719),
            EmbeddedStringReader.ReadString(14732), EmbeddedStringReader.ReadString(14749), EmbeddedStringReader.ReadString(14766), EmbeddedStringReader.ReadString(14781), EmbeddedStringReader.ReadString(14800),
            EmbeddedStringReader.ReadString(14815), EmbeddedStringReader.ReadString(14824), EmbeddedStringReader.ReadString(14841), EmbeddedStringReader.ReadString(14860), EmbeddedStringReader.ReadString(14875),
            EmbeddedStringReader.ReadString(14890), EmbeddedStringReader.ReadString(14901), EmbeddedStringReader.ReadString(14918), EmbeddedStringReader.ReadString(14937), EmbeddedStringReader.ReadString(14954),
            EmbeddedStringReader.ReadString(14961), EmbeddedStringReader.ReadString(14970), EmbeddedStringReader.ReadString(14979), EmbeddedStringReader.ReadString(14996), EmbeddedStringReader.ReadString(15015),
            EmbeddedStringReader.ReadString(15026), EmbeddedStringReader.ReadString(15035), EmbeddedStringReader.ReadString(15048), EmbeddedStringReader.ReadString(15065), EmbeddedStringReader.ReadString(15080),
            EmbeddedStringReader.ReadString(15091), EmbeddedStringReader.ReadString(15100), EmbeddedStringReader.ReadString(15113), EmbeddedStringReader.ReadString(15124), EmbeddedStringReader.ReadString(15143),
            EmbeddedStringReader.ReadString(15156), EmbeddedStringReader.ReadString(15173), EmbeddedStringReader.ReadString(15192), EmbeddedStringReader.ReadString(15209), EmbeddedStringReader.ReadString(15222),
            EmbeddedStringReader.ReadString(15231), EmbeddedStringReader.ReadString(15248), EmbeddedStringReader.ReadString(15263), EmbeddedStringReader.ReadString(15278), EmbeddedStringReader.ReadString(15287),
            EmbeddedStringReader.ReadString(15300), EmbeddedStringReader.ReadString(15313), EmbeddedStringReader.ReadString(15332), EmbeddedStringReader.ReadString(15351), EmbeddedStringReader.ReadString(15372),
            EmbeddedStringReader.ReadString(15383), EmbeddedStringReader.ReadString(15396), EmbeddedStringReader.ReadString(15407), EmbeddedStringReader.ReadString(15422), EmbeddedStringReader.ReadString(15433),
            EmbeddedStringReader.ReadString(15452), EmbeddedStringReader.ReadString(15465), EmbeddedStringReader.ReadString(15478), EmbeddedStringReader.ReadString(15491), EmbeddedStringReader.ReadString(15504),
            EmbeddedStringReader.ReadString(15513), EmbeddedStringReader.ReadString(15536), EmbeddedStringReader.ReadString(15549), EmbeddedStringReader.ReadString(15562), EmbeddedStringReader.ReadString(15579),
            EmbeddedStringReader.ReadString(15596), EmbeddedStringReader.ReadString(15611), EmbeddedStringReader.ReadString(15626), EmbeddedStringReader.ReadString(15637), EmbeddedStringReader.ReadString(15646),
            EmbeddedStringReader.ReadString(15661), EmbeddedStringReader.ReadString(15672), EmbeddedStringReader.ReadString(15681), EmbeddedStringReader.ReadString(15692), EmbeddedStringReader.ReadString(15709),
            EmbeddedStringReader.ReadString(15726), EmbeddedStringReader.ReadString(15743), EmbeddedStringReader.ReadString(15754), EmbeddedStringReader.ReadString(15769), EmbeddedStringReader.ReadString(15784),
            EmbeddedStringReader.ReadString(15799), EmbeddedStringReader.ReadString(15812), EmbeddedStringReader.ReadString(15827), EmbeddedStringReader.ReadString(15844), EmbeddedStringReader.ReadString(15855),
            EmbeddedStringReader.ReadString(15864), EmbeddedStringReader.ReadString(15873), EmbeddedStringReader.ReadString(15880), EmbeddedStringReader.ReadString(15891), EmbeddedStringReader.ReadString(15902),
            EmbeddedStringReader.ReadString(15913), EmbeddedStringReader.ReadString(15924), EmbeddedStringReader.ReadString(15931), EmbeddedStringReader.ReadString(15940), EmbeddedStringReader.ReadString(15951),
            EmbeddedStringReader.ReadString(15960), EmbeddedStringReader.ReadString(15971), EmbeddedStringReader.ReadString(15988), EmbeddedStringReader.ReadString(16001), EmbeddedStringReader.ReadString(16012),
            EmbeddedStringReader.ReadString(16025), EmbeddedStringReader.ReadString(16040), EmbeddedStringReader.ReadString(16053), EmbeddedStringReader.ReadString(16068), EmbeddedStringReader.ReadString(16081),
            EmbeddedStringReader.ReadString(16092), EmbeddedStringReader.ReadString(16109), EmbeddedStringReader.ReadString(16124), EmbeddedStringReader.ReadString(16137), EmbeddedStringReader.ReadString(16152),
            EmbeddedStringReader.ReadString(16169), EmbeddedStringReader.ReadString(16178), EmbeddedStringReader.ReadString(16191), EmbeddedStringReader.ReadString(16204), EmbeddedStringReader.ReadString(16223),
            EmbeddedStringReader.ReadString(16236), EmbeddedStringReader.ReadString(16253), EmbeddedStringReader.ReadString(16264), EmbeddedStringReader.ReadString(16283), EmbeddedStringReader.ReadString(16298),
            EmbeddedStringReader.ReadString(16309), EmbeddedStringReader.ReadString(16316), EmbeddedStringReader.ReadString(16331), EmbeddedStringReader.ReadString(16344), EmbeddedStringReader.ReadString(16359),
            EmbeddedStringReader.ReadString(16378), EmbeddedStringReader.ReadString(16393), EmbeddedStringReader.ReadString(16402), EmbeddedStringReader.ReadString(16415), EmbeddedStringReader.ReadString(14321),
            EmbeddedStringReader.ReadString(16426), EmbeddedStringReader.ReadString(16443), EmbeddedStringReader.ReadString(16460), EmbeddedStringReader.ReadString(16475), EmbeddedStringReader.ReadString(16484),
            EmbeddedStringReader.ReadString(16497), EmbeddedStringReader.ReadString(16508), EmbeddedStringReader.ReadString(16523), EmbeddedStringReader.ReadString(16536), EmbeddedStringReader.ReadString(16549),
            EmbeddedStringReader.ReadString(16556), EmbeddedStringReader.ReadString(16571), EmbeddedStringReader.ReadString(16580), EmbeddedStringReader.ReadString(16593), EmbeddedStringReader.ReadString(16610),
            EmbeddedStringReader.ReadString(16627), EmbeddedStringReader.ReadString(16636),
        };

        /// <summary>
        /// Holds 98 entries: nineteen rows of five plus three, indexes 0 to 97. Nine arguments here
        /// also occur in maleFirstNames: 12555, 12624, 12667, 13102, 13338, 13551, 13969, 14102 and
        /// 14395. If entries are removed until the array is empty, random.Next(0) returns 0 and
        /// reading index 0 then throws, so each pool needs at least one entry for a pick to
        /// succeed.
        /// </summary>
        string[] lastNames = new string[]
        {
            EmbeddedStringReader.ReadString(16649), EmbeddedStringReader.ReadString(16662), EmbeddedStringReader.ReadString(16677), EmbeddedStringReader.ReadString(16696), EmbeddedStringReader.ReadString(16711),
            EmbeddedStringReader.ReadString(16722), EmbeddedStringReader.ReadString(16733), EmbeddedStringReader.ReadString(16746), EmbeddedStringReader.ReadString(16759), EmbeddedStringReader.ReadString(16772),
            EmbeddedStringReader.ReadString(16789), EmbeddedStringReader.ReadString(16804), EmbeddedStringReader.ReadString(16813), EmbeddedStringReader.ReadString(16824), EmbeddedStringReader.ReadString(16839),
            EmbeddedStringReader.ReadString(16850), EmbeddedStringReader.ReadString(16859), EmbeddedStringReader.ReadString(16876), EmbeddedStringReader.ReadString(16891), EmbeddedStringReader.ReadString(16906),
            EmbeddedStringReader.ReadString(16927), EmbeddedStringReader.ReadString(16938), EmbeddedStringReader.ReadString(16951), EmbeddedStringReader.ReadString(16966), EmbeddedStringReader.ReadString(16983),
            EmbeddedStringReader.ReadString(16994), EmbeddedStringReader.ReadString(17009), EmbeddedStringReader.ReadString(17024), EmbeddedStringReader.ReadString(17037), EmbeddedStringReader.ReadString(17048),
            EmbeddedStringReader.ReadString(17063), EmbeddedStringReader.ReadString(17078), EmbeddedStringReader.ReadString(17089), EmbeddedStringReader.ReadString(17102), EmbeddedStringReader.ReadString(17119),
            EmbeddedStringReader.ReadString(12667), EmbeddedStringReader.ReadString(17130), EmbeddedStringReader.ReadString(17141), EmbeddedStringReader.ReadString(17152), EmbeddedStringReader.ReadString(17165),
            EmbeddedStringReader.ReadString(17176), EmbeddedStringReader.ReadString(17189), EmbeddedStringReader.ReadString(17198), EmbeddedStringReader.ReadString(17211), EmbeddedStringReader.ReadString(17224),
            EmbeddedStringReader.ReadString(17233), EmbeddedStringReader.ReadString(17242), EmbeddedStringReader.ReadString(17251), EmbeddedStringReader.ReadString(17268), EmbeddedStringReader.ReadString(13338),
            EmbeddedStringReader.ReadString(17279), EmbeddedStringReader.ReadString(12555), EmbeddedStringReader.ReadString(12624), EmbeddedStringReader.ReadString(17292), EmbeddedStringReader.ReadString(17305),
            EmbeddedStringReader.ReadString(17320), EmbeddedStringReader.ReadString(17329), EmbeddedStringReader.ReadString(17338), EmbeddedStringReader.ReadString(17351), EmbeddedStringReader.ReadString(17366),
            EmbeddedStringReader.ReadString(17379), EmbeddedStringReader.ReadString(17396), EmbeddedStringReader.ReadString(17413), EmbeddedStringReader.ReadString(17424), EmbeddedStringReader.ReadString(17437),
            EmbeddedStringReader.ReadString(17446), EmbeddedStringReader.ReadString(17459), EmbeddedStringReader.ReadString(13969), EmbeddedStringReader.ReadString(17470), EmbeddedStringReader.ReadString(17491),
            EmbeddedStringReader.ReadString(17504), EmbeddedStringReader.ReadString(17513), EmbeddedStringReader.ReadString(17524), EmbeddedStringReader.ReadString(14102), EmbeddedStringReader.ReadString(17535),
            EmbeddedStringReader.ReadString(17548), EmbeddedStringReader.ReadString(17557), EmbeddedStringReader.ReadString(13551), EmbeddedStringReader.ReadString(17570), EmbeddedStringReader.ReadString(17583),
            EmbeddedStringReader.ReadString(17592), EmbeddedStringReader.ReadString(17611), EmbeddedStringReader.ReadString(17620), EmbeddedStringReader.ReadString(13102), EmbeddedStringReader.ReadString(17635),
            EmbeddedStringReader.ReadString(17650), EmbeddedStringReader.ReadString(17659), EmbeddedStringReader.ReadString(17668), EmbeddedStringReader.ReadString(17677), EmbeddedStringReader.ReadString(17688),
            EmbeddedStringReader.ReadString(17697), EmbeddedStringReader.ReadString(17708), EmbeddedStringReader.ReadString(14395), EmbeddedStringReader.ReadString(17725), EmbeddedStringReader.ReadString(17736),
            EmbeddedStringReader.ReadString(17747), EmbeddedStringReader.ReadString(17760), EmbeddedStringReader.ReadString(17771),
        };

        /// <summary>
        /// Holds 76 entries: fifteen rows of five plus one, indexes 0 to 75. It is a separate pool
        /// from the eight-entry sampleTextsB. Ranges computed for one of the two must not be
        /// applied to the other, since index 10 is valid here but out of range there.
        /// </summary>
        string[] sampleTextsF = new string[]
        {
            EmbeddedStringReader.ReadString(17788), EmbeddedStringReader.ReadString(17811), EmbeddedStringReader.ReadString(17832), EmbeddedStringReader.ReadString(17855), EmbeddedStringReader.ReadString(17882),
            EmbeddedStringReader.ReadString(17907), EmbeddedStringReader.ReadString(17928), EmbeddedStringReader.ReadString(17953), EmbeddedStringReader.ReadString(17972), EmbeddedStringReader.ReadString(17993),
            EmbeddedStringReader.ReadString(18016), EmbeddedStringReader.ReadString(18037), EmbeddedStringReader.ReadString(18056), EmbeddedStringReader.ReadString(18085), EmbeddedStringReader.ReadString(18110),
            EmbeddedStringReader.ReadString(18129), EmbeddedStringReader.ReadString(18146), EmbeddedStringReader.ReadString(18167), EmbeddedStringReader.ReadString(18192), EmbeddedStringReader.ReadString(18213),
            EmbeddedStringReader.ReadString(18240), EmbeddedStringReader.ReadString(18259), EmbeddedStringReader.ReadString(18288), EmbeddedStringReader.ReadString(18307), EmbeddedStringReader.ReadString(18326),
            EmbeddedStringReader.ReadString(18343), EmbeddedStringReader.ReadString(18368), EmbeddedStringReader.ReadString(18391), EmbeddedStringReader.ReadString(18410), EmbeddedStringReader.ReadString(18427),
            EmbeddedStringReader.ReadString(18452), EmbeddedStringReader.ReadString(18479), EmbeddedStringReader.ReadString(18496), EmbeddedStringReader.ReadString(18515), EmbeddedStringReader.ReadString(18548),
            EmbeddedStringReader.ReadString(18569), EmbeddedStringReader.ReadString(18600), EmbeddedStringReader.ReadString(18619), EmbeddedStringReader.ReadString(18644), EmbeddedStringReader.ReadString(18663),
            EmbeddedStringReader.ReadString(18680), EmbeddedStringReader.ReadString(18705), EmbeddedStringReader.ReadString(18726), EmbeddedStringReader.ReadString(18747), EmbeddedStringReader.ReadString(18762),
            EmbeddedStringReader.ReadString(18783), EmbeddedStringReader.ReadString(18804), EmbeddedStringReader.ReadString(18831), EmbeddedStringReader.ReadString(18854), EmbeddedStringReader.ReadString(18869),
            EmbeddedStringReader.ReadString(18890), EmbeddedStringReader.ReadString(18921), EmbeddedStringReader.ReadString(18942), EmbeddedStringReader.ReadString(18963), EmbeddedStringReader.ReadString(18980),
            EmbeddedStringReader.ReadString(19013), EmbeddedStringReader.ReadString(19032), EmbeddedStringReader.ReadString(19057), EmbeddedStringReader.ReadString(19076), EmbeddedStringReader.ReadString(19103),
            EmbeddedStringReader.ReadString(19124), EmbeddedStringReader.ReadString(19145), EmbeddedStringReader.ReadString(19166), EmbeddedStringReader.ReadString(19205), EmbeddedStringReader.ReadString(19236),
            EmbeddedStringReader.ReadString(19257), EmbeddedStringReader.ReadString(19278), EmbeddedStringReader.ReadString(19303), EmbeddedStringReader.ReadString(19332), EmbeddedStringReader.ReadString(19355),
            EmbeddedStringReader.ReadString(19378), EmbeddedStringReader.ReadString(19403), EmbeddedStringReader.ReadString(19424), EmbeddedStringReader.ReadString(19455), EmbeddedStringReader.ReadString(19474),
            EmbeddedStringReader.ReadString(19491),
        };

        /// <summary>
        /// Holds 22 entries: four rows of five plus two, indexes 0 to 21. None of its ReadString
        /// arguments are shared with cities2, so the two pools hold strings read from entirely
        /// separate arguments.
        /// </summary>
        string[] cities = new string[]
        {
            EmbeddedStringReader.ReadString(19510), EmbeddedStringReader.ReadString(19531), EmbeddedStringReader.ReadString(19546), EmbeddedStringReader.ReadString(19567), EmbeddedStringReader.ReadString(19576),
            EmbeddedStringReader.ReadString(19589), EmbeddedStringReader.ReadString(19606), EmbeddedStringReader.ReadString(19625), EmbeddedStringReader.ReadString(19642), EmbeddedStringReader.ReadString(19655),
            EmbeddedStringReader.ReadString(19670), EmbeddedStringReader.ReadString(19687), EmbeddedStringReader.ReadString(19706), EmbeddedStringReader.ReadString(19721), EmbeddedStringReader.ReadString(19730),
            EmbeddedStringReader.ReadString(19745), EmbeddedStringReader.ReadString(19758), EmbeddedStringReader.ReadString(19777), EmbeddedStringReader.ReadString(19796), EmbeddedStringReader.ReadString(19807),
            EmbeddedStringReader.ReadString(19822), EmbeddedStringReader.ReadString(19837),
        };

        /// <summary>
        /// Holds three entries, indexes 0 to 2. Because the pool is so small, uniform picks from it
        /// repeat often. Over ten picks, at least one entry must come up four times or more, by
        /// simple counting.
        /// </summary>
        string[] cities2 = new string[]
        {
            EmbeddedStringReader.ReadString(19856), EmbeddedStringReader.ReadString(19877), EmbeddedStringReader.ReadString(19900),
        };

        /// <summary>
        /// Holds seven entries: a row of four and a row of three, indexes 0 to 6. It is distinct
        /// from the five-entry emailDomains2 above, so the two arrays give different ranges and
        /// different text for the same index.
        /// </summary>
        string[] emailDomains = new string[]
        {
            EmbeddedStringReader.ReadString(19915), EmbeddedStringReader.ReadString(19926), EmbeddedStringReader.ReadString(19939), EmbeddedStringReader.ReadString(19982),
            EmbeddedStringReader.ReadString(19995), EmbeddedStringReader.ReadString(20014), EmbeddedStringReader.ReadString(20029),
        };

        /// <summary>
        /// Holds five entries, indexes 0 to 4. Like every pool here, it is read once when the
        /// generator is constructed and is not read again afterwards. Any later change to the
        /// underlying strings appears only in generators created after that change.
        /// </summary>
        string[] comments = new string[]
        {
            EmbeddedStringReader.ReadString(20062), EmbeddedStringReader.ReadString(20091), EmbeddedStringReader.ReadString(20128),
            EmbeddedStringReader.ReadString(20171), EmbeddedStringReader.ReadString(20178),
        };

        /// <summary>
        /// Is assigned only in the constructor in this code. It is not readonly, so any method of
        /// the class could replace it. Its value is whatever the caller passed, including null.
        /// </summary>
        AbsenceGenerator absenceGenerator;

        /// <summary>
        /// Is one Random shared by every member of the instance. Random instance methods are not
        /// thread-safe, so a single TestDataGenerator should be driven from one thread at a time.
        /// Otherwise concurrent calls can corrupt its internal state.
        /// </summary>
        Random random;

        #endregion Fields

        /// <summary>
        /// Takes its only dependency from the caller. By the time this body runs, all ten arrays
        /// are already filled, because field initializers execute first. If any ReadString call
        /// throws, the exception escapes here and no generator is created.
        /// </summary>
        public TestDataGenerator(AbsenceGenerator absenceGenerator)
        {
            // Keeps the given reference as is. A null argument is accepted at this point and would
            // surface only where absenceGenerator is later dereferenced.
            this.absenceGenerator = absenceGenerator;
            // Uses the parameterless constructor, so no fixed seed is given and the generated
            // values differ from run to run. Reusing this one instance, rather than creating a new
            // Random per value, matters on .NET Framework. There the default seed comes from the
            // system clock, so instances created in quick succession can repeat the same sequence.
            random = new Random();
        }
    }
}
