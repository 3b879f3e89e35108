using Singletons;

namespace Zenmezo.Utils.Marks
{
    /// <summary>
    /// Each value is fetched once, at type initialization, and never changes afterwards.
    /// </summary>
    public static class MarkSystemCountries
    {
        public static readonly string GERMANY = Holder017.Invoke();

        public static readonly string ENGLAND = Singleton94.Invoke();

        public static readonly string OTHERS = Holder0032.Invoke();
    }
}
