namespace Zenmezo.DataAccess.Services.TestData;

public partial class TestDataGenerator
{
    /// <summary>
    /// Fields are only declared here; the string arrays start as null, so any generator code
    /// reading them must run after they are filled or it will throw.
    /// </summary>
    private readonly AbsenceGenerator absenceGenerator;
    private readonly System.Random random;
    private string[] emailDomains2;
    private string[] sampleTextsB;
    private string[] maleFirstNames;
    private string[] femaleFirstNames;
    private string[] lastNames;
    private string[] sampleTextsF;
    private string[] cities;
    private string[] cities2;
    private string[] emailDomains;
    private string[] comments;
    /// <summary>
    /// Count limits are paired low/high values.
    /// </summary>
    private const int ItemCountLow = 100;
    private const int ItemCountHigh = 200;
    private const int ItemCountLowAlt = 100;
    private const int ItemCountHighAlt = 200;
    private const int BatchSize = 10;
    private const int PageLimit = 50;
    private const int MaxRecords = 200;
    private const int MaxEntries = 200;
}
