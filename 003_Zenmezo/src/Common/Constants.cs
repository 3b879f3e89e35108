using System.Windows;
using Zenmezo.Properties;
using GalaSoft.MvvmLight.Ioc;

namespace Zenmezo.Common
{
    public static class Constants
    {
        /// <summary>
        /// Tolerance for comparing doubles, which rarely match exactly after arithmetic.
        /// </summary>
        public const double EPSILON = 0.0001;

        // Registered names of TemplatedAdornerBehavior's dependency properties.
        public const string ShowOnMouseOver = "ShowOnMouseOver";
        public const string AdornerTemplateProperty = "AdornerTemplate";
        public const string AdornerMarginProperty = "AdornerMargin";
        public const string AdornerVisibleProperty = "AdornerVisible";

        // Shown for a guardian whose role is empty.
        public const string NotAssigned = "-";

        public static string AppName => Zenmezo.Properties.Settings.Default.Title;

        // Texts of the synchronisation window.
        public static string SYNCHRO => Resources.ResourceManager.GetString(nameof(SYNCHRO), Resources.Culture);
        public static string SYNC_WITH_SERVER => Resources.ResourceManager.GetString(nameof(SYNC_WITH_SERVER), Resources.Culture);
        public static string SYNC_EXPLANATION => Resources.ResourceManager.GetString(nameof(SYNC_EXPLANATION), Resources.Culture);
        public static string SYNC_NOT_PROPERLY_SET => Resources.ResourceManager.GetString(nameof(SYNC_NOT_PROPERLY_SET), Resources.Culture);

        // Texts of the update check.
        public static string FormatUpdateWillBeInstalledMessage => Resources.ResourceManager.GetString(nameof(FormatUpdateWillBeInstalledMessage), Resources.Culture);
        public static string InstallUpdatesTitle => Resources.ResourceManager.GetString(nameof(InstallUpdatesTitle), Resources.Culture);
        public static string FormatAppUpToDateMessage => Resources.ResourceManager.GetString(nameof(FormatAppUpToDateMessage), Resources.Culture);
        public static string NoUpdatesAvailableTitle => Resources.ResourceManager.GetString(nameof(NoUpdatesAvailableTitle), Resources.Culture);
        public static string FormatUpdateDownloadDialogMessageFormat => Resources.ResourceManager.GetString(nameof(FormatUpdateDownloadDialogMessageFormat), Resources.Culture);

        // Path parts of the evaluation images (EvaluationToImageConverter). Their texts are hidden like the
        // pooled strings; the stand-in value is each field's own name.
        public static readonly string di45e1a938a4329e8 = nameof(di45e1a938a4329e8);
        public static readonly string d6501293a2bed5c45a6435ec0e16b3b9f = nameof(d6501293a2bed5c45a6435ec0e16b3b9f);
        public static readonly string ce6f2d8a7f2206ef5 = nameof(ce6f2d8a7f2206ef5);
        public static readonly string d961246a36ca61a9f564737c17923b77d = nameof(d961246a36ca61a9f564737c17923b77d);
        public static readonly string c0c52a78e88accdf3 = nameof(c0c52a78e88accdf3);
        public static readonly string d8d2e7378bac660f9cd16e1c588c3b930 = nameof(d8d2e7378bac660f9cd16e1c588c3b930);
        public static readonly string c0190aac549e0c804 = nameof(c0190aac549e0c804);
        public static readonly string c3e5bf86f01a5383e241e23b3c53fa400 = nameof(c3e5bf86f01a5383e241e23b3c53fa400);
        public static readonly string ce4e1d0f1210623bb = nameof(ce4e1d0f1210623bb);
        public static readonly string d6783a99b38749d32ba2717802ff3be46 = nameof(d6783a99b38749d32ba2717802ff3be46);

        public const string OSlash = "Ø";
        public const string CrLf = "\r\n";
        public const string Comma = ",";
        public const string Dot = ".";
        public const string BOpen = "(";
        public const string BClose = ")";

        // Element and attribute names of the subject marks report (MarksSubjectReport).
        public const string SubjectArea = "SubjectArea";
        public const string MarkNode = "markgroup";
        public const string MarkGeneral = "markgeneral";

        // Log lines written when a method is entered and left.
        public const string LogMessageEnter = "Enter";
        public const string LogMessageExit = "Exit";

        // Day-first date format of the week scheduler's date range, so the shared month and year
        // of both ends are printed once.
        public const string yyyyMMdd = "dd.MM.yyyy";

        // Zoom of the seating plan: the stored rate of a course that never zoomed (shown at natural
        // size), bounds and the step of one zoom in / out.
        public const double ZoomRateDefault = 0.0;
        public const double ZoomRateMinimum = 0.2;
        public const double ZoomRateMaximum = 3.0;
        public const double ZoomRateIncrease = 0.1;

        public static class SeatingPlanner
        {
            public const double SliderMinValue = ZoomRateMinimum;
            public const double SliderMaxValue = ZoomRateMaximum;
        }

        public static class Certification
        {
            // Certification periods (half-years) of a school year.
            public const int Period = 2;
        }

        // Wheel delta below which the seating plan's pupil list scrolls right.
        public const int ScrollerStepValue = 0;

        #region non breaking spaces

        // non breaking space
        public const string NbSp = "\u00A0";

        #endregion

        /// <summary>
        /// Read from resources so the date format can follow the UI culture.
        /// </summary>
        public static readonly string DateTimeUiFormat = Resources.Constants_DateTimeUiFormat;
    }
}
