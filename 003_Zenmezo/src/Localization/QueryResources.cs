/*
 * Reads the four backup and restore texts by key on every access through
 * Properties.Resources.ResourceManager.
 */
namespace Zenmezo
{
    /// <summary>
    /// Database backup texts, kept in Properties/Resources.resx.
    /// </summary>
    public static class QueryResources
    {
        /// <summary>
        /// The StrId prefix is part of the key itself, so the resx entries carry it too; an unknown
        /// key returns null.
        /// </summary>
        public static string StrIdBackingUpDatabase => Properties.Resources.ResourceManager.GetString("StrIdBackingUpDatabase", Properties.Resources.Culture);
        public static string StrIdDatabase => Properties.Resources.ResourceManager.GetString("StrIdDatabase", Properties.Resources.Culture);
        public static string StrIdRestoringDatabaseStarted => Properties.Resources.ResourceManager.GetString("StrIdRestoringDatabaseStarted", Properties.Resources.Culture);
        public static string StrRestoreDatabase => Properties.Resources.ResourceManager.GetString("StrRestoreDatabase", Properties.Resources.Culture);
    }
}
