/*
 * Holds the application's current language, loads it from a stored config item at startup, applies
 * it to the thread cultures, and saves a new choice before restarting the application.
 * SetInitialApplicationLanguage must run before GetLanguages, because the latter reads
 * Language.Type. The config value stores the enum's integer as text; a missing or unusable value
 * falls back to a language chosen from the OS UI culture.
 */
namespace Zenmezo.Localization.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Forms;
    using Zenmezo.DataAccess;
    using Zenmezo.Extensions;
    using Zenmezo.Localization.Enums;
    using Zenmezo.Localization.Models;
	using Application = System.Windows.Application;
    using log4net;

    public static class LocalizationService
    {
        private static Language _Language;

        public static Language Language
        {
            get { return _Language; }
            private set { _Language = value; }
        }
        private static readonly ILog _Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static List<Language> GetLanguages()
        {
            var languages = Enum.GetValues(typeof(LanguageType)).Cast<LanguageType>().Select(x => x.CreateLanguage()).ToList();
            // Marks the entry matching the current language; this fails if Language is still null
            // or if no enum member matches it.
            languages.First(x => x.Type == Language.Type).IsSelected = true;
            return languages;
        }

        public static void SetInitialApplicationLanguage()
        {
            Language = GetLanguageFromDatabase();
            // Both cultures are set so that formatting and resource lookup on this thread follow
            // the chosen language.
            var culture = new CultureInfo(Language.Culture);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        public static void ChangeApplicationLanguage(Language language)
        {
            // The change applies only after a restart: the choice is saved, a new instance is
            // started, then this WPF application shuts down.
            SaveLanguageToDatabase(language);
            System.Windows.Forms.Application.Restart();
            Application.Current.Shutdown();
        }

        private static Language GetLanguageFromDatabase()
        {
            try
            {
                using (var unitOfWork = new UnitOfWork())
                {
                    var config = unitOfWork.ConfigItemRepository.GetAll().FirstOrDefault(x => x.Name == DataAccess.Entities.ConfigItem.ConfigItemName.Language);
                    // Example: a value of "abc" fails int.TryParse and yields the default
                    // language, as do a missing item, a blank value, or a number for which
                    // CreateLanguage returns null.
                    return !string.IsNullOrWhiteSpace(config?.Value) && int.TryParse(config.Value, out var value)
                        ? ((LanguageType)value).CreateLanguage() ?? GetDefaultLanguage()
                        : GetDefaultLanguage();
                }
            }
            catch (Exception e)
            {
                // Errors are logged and rethrown, so they propagate out of
                // SetInitialApplicationLanguage instead of falling back to the default.
                _Log.Error(e);
                throw;
            }
        }

        private static Language GetDefaultLanguage()
        {
            // Only English and German are recognised. Any other OS language falls back to English.
            switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
            {
                case "en":
                    return LanguageType.English.CreateLanguage();
                case "de":
                    return LanguageType.German.CreateLanguage();
                default:
                    return LanguageType.English.CreateLanguage();
            }
        }

        private static void SaveLanguageToDatabase(Language language)
        {
            try
            {
                using (var unitOfWork = new UnitOfWork())
                {
                    // A missing Language config item is created here, so saving works whether or
                    // not a value was stored before.
                    var config = unitOfWork.ConfigItemRepository.GetAll().FirstOrDefault(x => x.Name == DataAccess.Entities.ConfigItem.ConfigItemName.Language) ?? new DataAccess.Entities.ConfigItem { Name = DataAccess.Entities.ConfigItem.ConfigItemName.Language };
                    config.Value = ((int)language.Type).ToString();
                    unitOfWork.ConfigItemRepository.Save(config);
                }
            }
            catch (Exception e)
            {
                _Log.Error(e);
                throw;
            }
        }
    }
}
