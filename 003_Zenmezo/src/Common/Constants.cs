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
