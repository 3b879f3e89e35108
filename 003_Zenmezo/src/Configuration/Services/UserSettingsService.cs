/*
 * Loads user settings as JSON from the config item named UserSettings through a UnitOfWork. When
 * that item is missing or blank, it builds defaults by reflection from DefaultAttribute values
 * instead. Saving serializes the settings into that item, or into a new one if none exists. A
 * static copy of the last loaded or saved settings lets a save skip unchanged data. Database and
 * JSON errors are logged and rethrown.
 */
using Zenmezo.Configuration.Attributes;
using Zenmezo.DataAccess;
using log4net;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Zenmezo.Configuration.Services
{
    public static class UserSettingsService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()
            .DeclaringType);
        /// <summary>
        /// Stays null until stored settings are loaded or a save succeeds; while it is null, every
        /// save writes.
        /// </summary>
        private static UserSettings _cachedSettings;


        public static UserSettings GetUserSettings()
        {
            try
            {
                using (var unitOfWork = new UnitOfWork())
                {
                    var configsList = unitOfWork.ConfigItemRepository.GetAll();
                    var userSettingsItem =
                        configsList.FirstOrDefault(c =>
                            c.Name == DataAccess.Entities.ConfigItem.ConfigItemName.UserSettings);

                    // A missing row or a blank value returns fresh defaults and leaves the cache
                    // untouched.
                    if (string.IsNullOrWhiteSpace(userSettingsItem?.Value))
                        return GetDefaultUserSettings();

                    // The cache is what SaveUserSettings compares against, so it must hold the
                    // last loaded or saved state; it is not updated on the default path.
                    _cachedSettings = JsonConvert.DeserializeObject<UserSettings>(userSettingsItem.Value);

                    // The JSON is deserialized a second time so the caller never holds the cached
                    // instance; a JSON null yields defaults.
                    return
                        JsonConvert.DeserializeObject<UserSettings>(userSettingsItem.Value)
                        ?? GetDefaultUserSettings();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                // The error is logged, then rethrown with its original stack.
                throw;
            }
        }

        private static UserSettings GetDefaultUserSettings()
        {
            var us = new UserSettings();

            // Only properties marked with DefaultAttribute are set; the others keep whatever the
            // UserSettings constructor gave them.
            var props = typeof (UserSettings).GetProperties();
            foreach (var propertyInfo in props)
            {
                var attr = propertyInfo.GetCustomAttribute<DefaultAttribute>();
                if (attr != null)
                {
                    // A value that is not a string becomes null through the as cast, and
                    // ParseExact then throws.
                    if (propertyInfo.PropertyType == typeof(DateTime))
                    {
                        // Defaults for dates are full dates such as "2021-09-01".
                        propertyInfo.SetValue(us, DateTime.ParseExact(attr.Value as string, "yyyy-MM-dd", CultureInfo.InvariantCulture));
                    }
                    else if (propertyInfo.PropertyType == typeof(decimal))
                    {
                        // Attribute arguments cannot be decimal constants, so the value is
                        // converted; for example, a double 2.5 becomes 2.5m.
                        propertyInfo.SetValue(us, Convert.ToDecimal(attr.Value));
                    }
                    else
                    {
                        // The value must already fit the property type, or SetValue throws.
                        propertyInfo.SetValue(us, attr.Value);
                    }
                }
            }

            return us;
        }

        public static void SaveUserSettings(UserSettings userSettings)
        {
            // Skips the database write when the settings equal the last loaded or saved ones; this
            // depends on how UserSettings implements Equals.
            if (_cachedSettings?.Equals(userSettings) == true)
                return;

            try
            {
                using (var unitOfWork = new UnitOfWork())
                {
                    var configsList = unitOfWork.ConfigItemRepository.GetAll();

                    // Save receives either the stored row or a new item that carries only the
                    // name.
                    var configItem =
                        configsList.FirstOrDefault(
                            c => c.Name == DataAccess.Entities.ConfigItem.ConfigItemName.UserSettings)
                        ??
                        new DataAccess.Entities.ConfigItem {Name = DataAccess.Entities.ConfigItem.ConfigItemName.UserSettings};

                    configItem.Value = JsonConvert.SerializeObject(userSettings);

                    unitOfWork.ConfigItemRepository.Save(configItem);
                    // A separate copy, so later edits of the saved instance still count as changes.
                    _cachedSettings = JsonConvert.DeserializeObject<UserSettings>(configItem.Value);
                }
            }
            catch (Exception e)
            {
                // The cache is replaced only after Save returns, so a failed save leaves it
                // unchanged and the next call tries the write again.
                Log.Error(e);
                throw;
            }
        }
    }
}
