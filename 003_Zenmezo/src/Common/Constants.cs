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

        public static string AppName => Zenmezo.Properties.Settings.Default.Title;

        // Texts of the synchronisation window.
        public static string SYNCHRO => Resources.ResourceManager.GetString(nameof(SYNCHRO), Resources.Culture);
        public static string SYNC_WITH_SERVER => Resources.ResourceManager.GetString(nameof(SYNC_WITH_SERVER), Resources.Culture);
        public static string SYNC_EXPLANATION => Resources.ResourceManager.GetString(nameof(SYNC_EXPLANATION), Resources.Culture);
        public static string SYNC_NOT_PROPERLY_SET => Resources.ResourceManager.GetString(nameof(SYNC_NOT_PROPERLY_SET), Resources.Culture);

        public const string OSlash = "Ø";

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
