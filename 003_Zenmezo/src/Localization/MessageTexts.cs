namespace Zenmezo
{
    /// <summary>
    /// Restriction texts, kept in Properties/Resources.resx.
    /// </summary>
    public static class MessageTexts
    {
        public static string ActionNotAllowedInMiniDb => Properties.Resources.ResourceManager.GetString("ActionNotAllowedInMiniDb", Properties.Resources.Culture);
    }
}
