/*
 * Gives each text of the test set window and the mark scale manager a static property that looks
 * up its entry in the program's resources under Properties.Resources.Culture. Nothing is cached:
 * every read performs a new lookup, so a text read after the culture changes comes in the new
 * culture, while a value copied earlier keeps the old one.
 */
namespace Zenmezo.ViewModels.Marks
{
    /// <summary>
    /// Texts of the test set window and the mark scale manager, kept in Properties/Resources.resx
    /// under the key "Marks_" + the property name.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// With Resources.Culture null, ResourceManager uses the current UI culture and falls back
        /// to the neutral resources; a key found in no culture yields null, not the key that
        /// TranslationExtensions.GetTranslation returns.
        /// </summary>
        public static string AllTestItemsHaveTheSameWeight => Properties.Resources.ResourceManager.GetString("Marks_AllTestItemsHaveTheSameWeight", Properties.Resources.Culture);
        public static string AskBeforeTogglePupil => Properties.Resources.ResourceManager.GetString("Marks_AskBeforeTogglePupil", Properties.Resources.Culture);
        public static string Average => Properties.Resources.ResourceManager.GetString("Marks_Average", Properties.Resources.Culture);
        public static string CloseTestSet => Properties.Resources.ResourceManager.GetString("Marks_CloseTestSet", Properties.Resources.Culture);
        /// <summary>
        /// Each key is a string literal, not built from the property name, so renaming a property
        /// keeps its key, and renaming an entry in the resources needs the matching literal here
        /// changed by hand.
        /// </summary>
        public static string ClosingParentheses => Properties.Resources.ResourceManager.GetString("Marks_ClosingParentheses", Properties.Resources.Culture);
        public static string DoYouWantToRemoveAllWeightings => Properties.Resources.ResourceManager.GetString("Marks_DoYouWantToRemoveAllWeightings", Properties.Resources.Culture);
        public static string IfYouWantToUnweightTestItemsPlease => Properties.Resources.ResourceManager.GetString("Marks_IfYouWantToUnweightTestItemsPlease", Properties.Resources.Culture);
        public static string InvalidTestSetDate => Properties.Resources.ResourceManager.GetString("Marks_InvalidTestSetDate", Properties.Resources.Culture);
        public static string MarkLabelAccusative => Properties.Resources.ResourceManager.GetString("Marks_MarkLabelAccusative", Properties.Resources.Culture);
        public static string MarkScaleIncomplete => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleIncomplete", Properties.Resources.Culture);
        /// <summary>
        /// The MarkScaleManager_ texts keep that prefix inside the key too, e.g.
        /// MarkScaleManager_FaultInput_Text reads the entry Marks_MarkScaleManager_FaultInput_Text.
        /// </summary>
        public static string MarkScaleManager_FaultInput_Text => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_FaultInput_Text", Properties.Resources.Culture);
        public static string MarkScaleManager_Format_1_Message => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_Format_1_Message", Properties.Resources.Culture);
        /// <summary>
        /// The numbered help texts 1 to 8 are separate entries that nothing here enumerates; a
        /// further help text needs both a new entry and a new property.
        /// </summary>
        public static string MarkScaleManager_HelpMessage_1_Text => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_HelpMessage_1_Text", Properties.Resources.Culture);
        public static string MarkScaleManager_HelpMessage_2_Text => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_HelpMessage_2_Text", Properties.Resources.Culture);
        public static string MarkScaleManager_HelpMessage_3_Text => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_HelpMessage_3_Text", Properties.Resources.Culture);
        public static string MarkScaleManager_HelpMessage_4_Text => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_HelpMessage_4_Text", Properties.Resources.Culture);
        public static string MarkScaleManager_HelpMessage_5_Text => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_HelpMessage_5_Text", Properties.Resources.Culture);
        public static string MarkScaleManager_HelpMessage_6_Text => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_HelpMessage_6_Text", Properties.Resources.Culture);
        public static string MarkScaleManager_HelpMessage_7_Text => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_HelpMessage_7_Text", Properties.Resources.Culture);
        public static string MarkScaleManager_HelpMessage_8_Text => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_HelpMessage_8_Text", Properties.Resources.Culture);
        /// <summary>
        /// DecString_NoData and MarkString are entries of their own next to the numbered help
        /// texts, and the title below is another separate key.
        /// </summary>
        public static string MarkScaleManager_HelpMessage_DecString_NoData_Text => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_HelpMessage_DecString_NoData_Text", Properties.Resources.Culture);
        public static string MarkScaleManager_HelpMessage_MarkString_Text => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_HelpMessage_MarkString_Text", Properties.Resources.Culture);
        public static string MarkScaleManager_HelpMessage_Title => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_HelpMessage_Title", Properties.Resources.Culture);
        public static string MarkScaleManager_ScoreInput_Text => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_ScoreInput_Text", Properties.Resources.Culture);
        /// <summary>
        /// Message and title of this warning are separate entries, so a culture that has only one
        /// of them falls back for the other or gets null.
        /// </summary>
        public static string MarkScaleManager_SwitchScaleWarningMessage => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_SwitchScaleWarningMessage", Properties.Resources.Culture);
        public static string MarkScaleManager_SwitchScaleWarningTitle => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_SwitchScaleWarningTitle", Properties.Resources.Culture);
        /// <summary>
        /// The switch to fault type and the switch to score type each have a dialog title and a
        /// warning message, four entries in all.
        /// </summary>
        public static string MarkScaleManager_SwitchToFaultTypeDialog_Title => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_SwitchToFaultTypeDialog_Title", Properties.Resources.Culture);
        public static string MarkScaleManager_SwitchToFaultTypeWarningMessage => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_SwitchToFaultTypeWarningMessage", Properties.Resources.Culture);
        public static string MarkScaleManager_SwitchToScoreTypeDialog_Title => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_SwitchToScoreTypeDialog_Title", Properties.Resources.Culture);
        public static string MarkScaleManager_SwitchToScoreTypeWarningMessage => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleManager_SwitchToScoreTypeWarningMessage", Properties.Resources.Culture);
        /// <summary>
        /// MarkScaleConfiguration reads these two when its static Instance builds MarkScaleItems,
        /// which happens once, so a culture change after that does not relabel those items. They
        /// differ from the keys ending in _Fault and _Score that MarkScaleTextHelper builds.
        /// </summary>
        public static string MarkScaleType_Fault => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleType_Fault", Properties.Resources.Culture);
        public static string MarkScaleType_Score => Properties.Resources.ResourceManager.GetString("Marks_MarkScaleType_Score", Properties.Resources.Culture);
        /// <summary>
        /// Each property reads its own entry, so one missing key makes only that property null
        /// while the rest still resolve.
        /// </summary>
        public static string NewTestSet => Properties.Resources.ResourceManager.GetString("Marks_NewTestSet", Properties.Resources.Culture);
        public static string NoTestItemsDeleteTestSet => Properties.Resources.ResourceManager.GetString("Marks_NoTestItemsDeleteTestSet", Properties.Resources.Culture);
        public static string SaveTestSet => Properties.Resources.ResourceManager.GetString("Marks_SaveTestSet", Properties.Resources.Culture);
        public static string SaveTestSetChanges => Properties.Resources.ResourceManager.GetString("Marks_SaveTestSetChanges", Properties.Resources.Culture);
        public static string Scale => Properties.Resources.ResourceManager.GetString("Marks_Scale", Properties.Resources.Culture);
        public static string SingleScale => Properties.Resources.ResourceManager.GetString("Marks_SingleScale", Properties.Resources.Culture);
        public static string SubjectAreaMissing => Properties.Resources.ResourceManager.GetString("Marks_SubjectAreaMissing", Properties.Resources.Culture);
        public static string TestItem => Properties.Resources.ResourceManager.GetString("Marks_TestItem", Properties.Resources.Culture);
        /// <summary>
        /// The text comes back as stored; no formatting happens here, so anything in it that needs
        /// filling is left to the caller.
        /// </summary>
        public static string TestSetChartHoverText => Properties.Resources.ResourceManager.GetString("Marks_TestSetChartHoverText", Properties.Resources.Culture);
        public static string TestSetNameMissing => Properties.Resources.ResourceManager.GetString("Marks_TestSetNameMissing", Properties.Resources.Culture);
        public static string TypedMarksWillBeReplaced => Properties.Resources.ResourceManager.GetString("Marks_TypedMarksWillBeReplaced", Properties.Resources.Culture);
        public static string Warning => Properties.Resources.ResourceManager.GetString("Marks_Warning", Properties.Resources.Culture);
        public static string WorkWithDefaultMarkScaleWarningDialogMessage => Properties.Resources.ResourceManager.GetString("Marks_WorkWithDefaultMarkScaleWarningDialogMessage", Properties.Resources.Culture);
        /// <summary>
        /// The properties are listed in ordinal order of their names; a new text keeps that order,
        /// with its key written as Marks_ plus the new name.
        /// </summary>
        public static string WouldYouLikeToCreateTestSet => Properties.Resources.ResourceManager.GetString("Marks_WouldYouLikeToCreateTestSet", Properties.Resources.Culture);
    }
}
