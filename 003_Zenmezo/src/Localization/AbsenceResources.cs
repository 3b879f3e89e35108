/*
 * Reads absence texts from the resources on every access, so a culture change shows up on the next
 * read.
 */
namespace Zenmezo
{
    /// <summary>
    /// Absence texts, kept in Properties/Resources.resx.
    /// </summary>
    public static class AbsenceResources
    {
        public static string AbsenceRemoveFailedErrorMessage => Properties.Resources.ResourceManager.GetString("AbsenceRemoveFailedErrorMessage", Properties.Resources.Culture);
        public static string AbsenceRemoveFailedErrorMessageTitle => Properties.Resources.ResourceManager.GetString("AbsenceRemoveFailedErrorMessageTitle", Properties.Resources.Culture);
        public static string AbsenceUpdateFailedErrorMessage => Properties.Resources.ResourceManager.GetString("AbsenceUpdateFailedErrorMessage", Properties.Resources.Culture);
        /// <summary>
        /// Delay goes through the typed Jump_Name_Delay accessor, so a missing entry breaks the
        /// build instead of reading null as the keyed lookups do.
        /// </summary>
        public static string Delay => Properties.Resources.Jump_Name_Delay;
        public static string Illness => Properties.Resources.ResourceManager.GetString("Illness", Properties.Resources.Culture);
    }
}
