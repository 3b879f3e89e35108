namespace Zenmezo.Content
{
    /// <summary>
    /// Version of the demo data this build generates; start-up records it in the settings.
    /// </summary>
    internal static class TestDataVersion
    {
        internal const int LatestTestDataVersion = 1;
    }
}
