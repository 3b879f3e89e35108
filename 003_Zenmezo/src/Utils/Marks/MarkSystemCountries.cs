using Singletons;

namespace Zenmezo.Utils.Marks
{
    /// <summary>
    /// Each value is fetched once, at type initialization, and never changes afterwards. The values
    /// only serve as distinct keys of AssignedMarkSystemCountries (the obfuscator proxies that
    /// stood here are gone with their hidden names).
    /// </summary>
    public static class MarkSystemCountries
    {
        public static readonly string GERMANY = nameof(GERMANY);

        public static readonly string ENGLAND = nameof(ENGLAND);

        public static readonly string OTHERS = nameof(OTHERS);
    }
}
