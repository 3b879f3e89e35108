/*
 * Returns pupil-import texts by looking each name up in Properties.Resources on every access,
 * without caching. Property names and resource keys are identical throughout. Renaming a property
 * is harmless, but editing a key string breaks the link to the resx entry, and that getter then
 * returns null.
 */
namespace Zenmezo
{
    /// <summary>
    /// Pupil import texts, kept in Properties/Resources.resx.
    /// </summary>
    public static class LC
    {
        /// <summary>
        /// The Attribute* entries resolve like every other entry here. The lookup is case-sensitive
        /// by default, so the mixed case of AttributeEMail must match the resx name exactly.
        /// </summary>
        public static string AttributeCity => Properties.Resources.ResourceManager.GetString("AttributeCity", Properties.Resources.Culture);
        public static string AttributeComment => Properties.Resources.ResourceManager.GetString("AttributeComment", Properties.Resources.Culture);
        public static string AttributeCountry => Properties.Resources.ResourceManager.GetString("AttributeCountry", Properties.Resources.Culture);
        public static string AttributeDateOfBirth => Properties.Resources.ResourceManager.GetString("AttributeDateOfBirth", Properties.Resources.Culture);
        public static string AttributeEMail => Properties.Resources.ResourceManager.GetString("AttributeEMail", Properties.Resources.Culture);
        public static string AttributeGender => Properties.Resources.ResourceManager.GetString("AttributeGender", Properties.Resources.Culture);
        public static string AttributeLastName => Properties.Resources.ResourceManager.GetString("AttributeLastName", Properties.Resources.Culture);
        public static string AttributeLetterGreetings => Properties.Resources.ResourceManager.GetString("AttributeLetterGreetings", Properties.Resources.Culture);
        public static string AttributeName => Properties.Resources.ResourceManager.GetString("AttributeName", Properties.Resources.Culture);
        public static string AttributePhone => Properties.Resources.ResourceManager.GetString("AttributePhone", Properties.Resources.Culture);
        public static string AttributeReligiousDenomination => Properties.Resources.ResourceManager.GetString("AttributeReligiousDenomination", Properties.Resources.Culture);
        public static string AttributeStreet => Properties.Resources.ResourceManager.GetString("AttributeStreet", Properties.Resources.Culture);
        public static string AttributeZip => Properties.Resources.ResourceManager.GetString("AttributeZip", Properties.Resources.Culture);
        public static string CancellationInfo => Properties.Resources.ResourceManager.GetString("CancellationInfo", Properties.Resources.Culture);
        /// <summary>
        /// With Culture null, the calling thread's UI culture picks the satellite resources. A
        /// missing translation falls back to the parent culture and then to the neutral resx.
        /// </summary>
        public static string FemalePositive => Properties.Resources.ResourceManager.GetString("FemalePositive", Properties.Resources.Culture);
        public static string HelpPupilImport => Properties.Resources.ResourceManager.GetString("HelpPupilImport", Properties.Resources.Culture);
        public static string MalePositive => Properties.Resources.ResourceManager.GetString("MalePositive", Properties.Resources.Culture);
        /// <summary>
        /// MsgImportCriticalFail and MsgImportSuccess are looked up separately. A translation can
        /// supply one and leave the other to the neutral fallback.
        /// </summary>
        public static string MsgImportCriticalFail => Properties.Resources.ResourceManager.GetString("MsgImportCriticalFail", Properties.Resources.Culture);
        public static string MsgImportSuccess => Properties.Resources.ResourceManager.GetString("MsgImportSuccess", Properties.Resources.Culture);
        /// <summary>
        /// WindowTitle is read afresh each time, so code that stores it once keeps the earlier
        /// culture's text after a language switch.
        /// </summary>
        public static string WindowTitle => Properties.Resources.ResourceManager.GetString("WindowTitle", Properties.Resources.Culture);
    }
}
