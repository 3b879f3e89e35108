namespace Zenmezo.Utils.Marks
{
    /// <summary>
    /// Looks up a mark-system label among the program's resources; a key without an entry is shown as is.
    /// </summary>
    public static class TranslationExtensions
    {
        public static string GetTranslation(this string key)
        {
            return Properties.Resources.ResourceManager.GetString(key) ?? key;
        }
    }
}
