/*
 * Declares compile-time integer constants, from 10 to 200, for the partial test data generator
 * class.
 */
namespace Zenmezo.DataAccess.Services.TestData;

public partial class TestDataGenerator
{
    private const int ItemCountLow = 100;
    private const int ItemCountHigh = 200;
    /// <summary>
    /// Same values as the pair above.
    /// </summary>
    private const int ItemCountLowAlt = 100;
    private const int ItemCountHighAlt = 200;
    private const int BatchSize = 10;
    private const int PageLimit = 50;
    private const int MaxRecords = 200;
    private const int MaxEntries = 200;
}
