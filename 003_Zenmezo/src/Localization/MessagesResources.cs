/*
 * Serves general message texts by reading Properties.Resources on every property access. Nothing
 * is cached, so the returned text always reflects the culture in force at that moment. Most
 * properties pass their own name as the key to ResourceManager.GetString, together with
 * Properties.Resources.Culture. A few delegate to typed accessors whose names differ. Keyed
 * entries return null when no resource of that name exists, while typed ones are checked when the
 * project compiles.
 */
namespace Zenmezo
{
    /// <summary>
    /// Message texts, kept in Properties/Resources.resx.
    /// </summary>
    public static class MessagesResources
    {
        /// <summary>
        /// Adequate, Good, Low, Noticeable, Satisfactory, Serious, VeryGood and VerySerious are
        /// independent entries; nothing here orders or ranks them.
        /// </summary>
        public static string Adequate => Properties.Resources.ResourceManager.GetString("Adequate", Properties.Resources.Culture);
        /// <summary>
        /// The property is named All, but it reads the typed Text_All accessor. Renaming that resx
        /// entry breaks the build rather than returning null.
        /// </summary>
        public static string All => Properties.Resources.Text_All;
        /// <summary>
        /// Attention reads the typed accessor of the same name, which does the same culture-aware
        /// lookup as the keyed entries.
        /// </summary>
        public static string Attention => Properties.Resources.Attention;
        public static string BackupRestored => Properties.Resources.ResourceManager.GetString("BackupRestored", Properties.Resources.Culture);
        /// <summary>
        /// BracketsNumerationPattern, ColonNumerationPattern, MinusNumerationPattern and
        /// PointNumerationPattern are returned exactly as stored; no formatting is applied here.
        /// </summary>
        public static string BracketsNumerationPattern => Properties.Resources.ResourceManager.GetString("BracketsNumerationPattern", Properties.Resources.Culture);
        public static string ChangesInProgress => Properties.Resources.ResourceManager.GetString("ChangesInProgress", Properties.Resources.Culture);
        public static string ColonNumerationPattern => Properties.Resources.ResourceManager.GetString("ColonNumerationPattern", Properties.Resources.Culture);
        public static string CompetenceRating => Properties.Resources.ResourceManager.GetString("CompetenceRating", Properties.Resources.Culture);
        public static string ConfirmHeader => Properties.Resources.ResourceManager.GetString("ConfirmHeader", Properties.Resources.Culture);
        public static string CopyHeader => Properties.Resources.ResourceManager.GetString("CopyHeader", Properties.Resources.Culture);
        /// <summary>
        /// DirectoryNotFound maps to the typed SyncViewModel_StartSyncing_DirectoryNotFound
        /// accessor, so the resx entry keeps that longer name.
        /// </summary>
        public static string DirectoryNotFound => Properties.Resources.SyncViewModel_StartSyncing_DirectoryNotFound;
        /// <summary>
        /// EnterDatabasePassword is prompt text only. This class holds no password and no state of
        /// any kind.
        /// </summary>
        public static string EnterDatabasePassword => Properties.Resources.ResourceManager.GetString("EnterDatabasePassword", Properties.Resources.Culture);
        public static string ErrorRestoringBackup => Properties.Resources.ResourceManager.GetString("ErrorRestoringBackup", Properties.Resources.Culture);
        /// <summary>
        /// FalseString and TrueString are localized texts. They differ from bool.FalseString and
        /// bool.TrueString, which stay fixed as False and True in every culture.
        /// </summary>
        public static string FalseString => Properties.Resources.ResourceManager.GetString("FalseString", Properties.Resources.Culture);
        /// <summary>
        /// FemaleThenMale and MaleThenFemale come back as text only; the order they name is not
        /// applied here.
        /// </summary>
        public static string FemaleThenMale => Properties.Resources.ResourceManager.GetString("FemaleThenMale", Properties.Resources.Culture);
        public static string FinishTheSynchronization => Properties.Resources.ResourceManager.GetString("FinishTheSynchronization", Properties.Resources.Culture);
        public static string Firstname => Properties.Resources.ResourceManager.GetString("Firstname", Properties.Resources.Culture);
        public static string Good => Properties.Resources.ResourceManager.GetString("Good", Properties.Resources.Culture);
        public static string LocalDatabaseFile => Properties.Resources.ResourceManager.GetString("LocalDatabaseFile", Properties.Resources.Culture);
        public static string Low => Properties.Resources.ResourceManager.GetString("Low", Properties.Resources.Culture);
        public static string MaleThenFemale => Properties.Resources.ResourceManager.GetString("MaleThenFemale", Properties.Resources.Culture);
        public static string ManagerAccessRequiredToChangePassword => Properties.Resources.ResourceManager.GetString("ManagerAccessRequiredToChangePassword", Properties.Resources.Culture);
        public static string MinusNumerationPattern => Properties.Resources.ResourceManager.GetString("MinusNumerationPattern", Properties.Resources.Culture);
        public static string Noticeable => Properties.Resources.ResourceManager.GetString("Noticeable", Properties.Resources.Culture);
        public static string PasswordWrong => Properties.Resources.ResourceManager.GetString("PasswordWrong", Properties.Resources.Culture);
        /// <summary>
        /// PleaseWaitActionPlural and PleaseWaitActionSingular are separate keys, and choosing one
        /// by count is left to the caller.
        /// </summary>
        public static string PleaseWaitActionPlural => Properties.Resources.ResourceManager.GetString("PleaseWaitActionPlural", Properties.Resources.Culture);
        public static string PleaseWaitActionSingular => Properties.Resources.ResourceManager.GetString("PleaseWaitActionSingular", Properties.Resources.Culture);
        public static string PointNumerationPattern => Properties.Resources.ResourceManager.GetString("PointNumerationPattern", Properties.Resources.Culture);
        /// <summary>
        /// PupilFullFirstnameLastname and PupilFullLastnameFirstname return the stored text
        /// unchanged; no pupil name is inserted here.
        /// </summary>
        public static string PupilFullFirstnameLastname => Properties.Resources.ResourceManager.GetString("PupilFullFirstnameLastname", Properties.Resources.Culture);
        public static string PupilFullLastnameFirstname => Properties.Resources.ResourceManager.GetString("PupilFullLastnameFirstname", Properties.Resources.Culture);
        public static string Satisfactory => Properties.Resources.ResourceManager.GetString("Satisfactory", Properties.Resources.Culture);
        /// <summary>
        /// The ScheduleView entries carry the ScheduleView prefix in their keys. Dropping it from
        /// the property name alone keeps them working, but dropping it from the key string does
        /// not.
        /// </summary>
        public static string ScheduleViewCanOnlyPasteOnePaste => Properties.Resources.ResourceManager.GetString("ScheduleViewCanOnlyPasteOnePaste", Properties.Resources.Culture);
        public static string ScheduleViewConfirmDeleteAllItems => Properties.Resources.ResourceManager.GetString("ScheduleViewConfirmDeleteAllItems", Properties.Resources.Culture);
        public static string ScheduleViewConfirmDeleteSelectedItem => Properties.Resources.ResourceManager.GetString("ScheduleViewConfirmDeleteSelectedItem", Properties.Resources.Culture);
        public static string SeeBelow => Properties.Resources.ResourceManager.GetString("SeeBelow", Properties.Resources.Culture);
        public static string Serious => Properties.Resources.ResourceManager.GetString("Serious", Properties.Resources.Culture);
        public static string SortByFirstname => Properties.Resources.ResourceManager.GetString("SortByFirstname", Properties.Resources.Culture);
        /// <summary>
        /// The sync entries are looked up one by one: SynchronizationCompleted,
        /// SynchronizationFailed, Synchronizing, SyncSuccesful and the three Title* entries. A
        /// translation can lack any of them, and only that property falls back to the neutral
        /// resources.
        /// </summary>
        public static string SynchronizationCompleted => Properties.Resources.ResourceManager.GetString("SynchronizationCompleted", Properties.Resources.Culture);
        public static string SynchronizationFailed => Properties.Resources.ResourceManager.GetString("SynchronizationFailed", Properties.Resources.Culture);
        public static string Synchronizing => Properties.Resources.ResourceManager.GetString("Synchronizing", Properties.Resources.Culture);
        /// <summary>
        /// The key string is matched character for character with a case-sensitive comparison, so
        /// the resx entry must be named SyncSuccesful exactly.
        /// </summary>
        public static string SyncSuccesful => Properties.Resources.ResourceManager.GetString("SyncSuccesful", Properties.Resources.Culture);
        public static string TitleIsSyncing => Properties.Resources.ResourceManager.GetString("TitleIsSyncing", Properties.Resources.Culture);
        public static string TitleSynchronizationFailed => Properties.Resources.ResourceManager.GetString("TitleSynchronizationFailed", Properties.Resources.Culture);
        public static string TitleSynchronizationSucceeded => Properties.Resources.ResourceManager.GetString("TitleSynchronizationSucceeded", Properties.Resources.Culture);
        public static string TrueString => Properties.Resources.ResourceManager.GetString("TrueString", Properties.Resources.Culture);
        /// <summary>
        /// Likewise, the key TryToUpdateSnycPath must appear in the resx under exactly this name.
        /// </summary>
        public static string TryToUpdateSnycPath => Properties.Resources.ResourceManager.GetString("TryToUpdateSnycPath", Properties.Resources.Culture);
        public static string ValidateManagerAccess => Properties.Resources.ResourceManager.GetString("ValidateManagerAccess", Properties.Resources.Culture);
        public static string VeryGood => Properties.Resources.ResourceManager.GetString("VeryGood", Properties.Resources.Culture);
        public static string VerySerious => Properties.Resources.ResourceManager.GetString("VerySerious", Properties.Resources.Culture);
        public static string ViolationsOfTheRulesOfProcedure => Properties.Resources.ResourceManager.GetString("ViolationsOfTheRulesOfProcedure", Properties.Resources.Culture);
        public static string WrongPasswordIsEntered => Properties.Resources.ResourceManager.GetString("WrongPasswordIsEntered", Properties.Resources.Culture);
        /// <summary>
        /// YourDatabaseIsLockedLongformat is read on demand like every other entry, so it can be
        /// shown before any culture is set. With Culture null, the current UI culture is used.
        /// </summary>
        public static string YourDatabaseIsLockedLongformat => Properties.Resources.ResourceManager.GetString("YourDatabaseIsLockedLongformat", Properties.Resources.Culture);
    }
}
