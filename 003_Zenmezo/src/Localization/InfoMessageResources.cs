/*
 * Looks up the start and finished texts of the global-tasks step by key on every read. An absent
 * key yields null.
 */
namespace Zenmezo
{
    /// <summary>
    /// Status bar texts, kept in Properties/Resources.resx.
    /// </summary>
    public static class InfoMessageResources
    {
        public static string OpeningGlobalTasks => Properties.Resources.ResourceManager.GetString("OpeningGlobalTasks", Properties.Resources.Culture);
        public static string OpeningGlobalTasksDone => Properties.Resources.ResourceManager.GetString("OpeningGlobalTasksDone", Properties.Resources.Culture);
    }
}
