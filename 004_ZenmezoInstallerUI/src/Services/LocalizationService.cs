/*
 * Builds one Language per LanguageType value and picks the current language from a LanguageCode
 * value saved under the current user's registry hive. On selection it switches the thread and
 * resource cultures, then saves the choice. Every registry failure is swallowed, so a missing or
 * unreadable entry simply yields the first language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Models;
using Microsoft.Win32;
using System.Globalization;
using System.Threading;
using Zenmezo.Installer.UI.Properties;

namespace Zenmezo.Installer.UI.Services;

public class LocalizationService
{
    public List<Language> Languages { get; }

    public LocalizationService()
    {
        // Enum.GetValues returns values sorted by number, so Languages.First() is the
        // lowest-valued language type.
        Languages = Enum.GetValues(typeof(LanguageType)).Cast<LanguageType>().Select(x => new Language(x)).ToList();
    }

    public Language GetCurrentLanguage()
    {
        LanguageType? savedLanguageType = GetSelectedLanguageType();
        Language language = null;

        if (savedLanguageType.HasValue)
        {
            language = Languages.FirstOrDefault(x => x.Type == savedLanguageType);
        }

        // Falls back to the first language when nothing is saved or the saved type matches no
        // entry, for example a stored number outside the enum.
        return language ?? Languages.First();
    }

    public void OnSelectedLanguageChanged(Language language)
    {
        // CultureInfo throws for an unknown culture name; that is not caught here, and the save
        // step would then be skipped.
        var culture = new CultureInfo(language.Culture);
        Thread.CurrentThread.CurrentCulture = culture;
        Thread.CurrentThread.CurrentUICulture = culture;
        // Points generated resource lookups at the selected culture.
        Resources.Culture = culture;

        SaveLanguageSelection(language);
    }

    private void SaveLanguageSelection(Language language)
    {
        try
        {
            // Opens HKEY_CURRENT_USER in the default registry view.
            RegistryKey localMachine = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
            // Opens the key for writing, or creates it when absent.
            RegistryKey savedNetworkTrunkKey = localMachine.OpenSubKey(Constants.RegistryZenmezoPath, true) ?? localMachine.CreateSubKey(Constants.RegistryZenmezoPath);
            if (savedNetworkTrunkKey == null) return;
            savedNetworkTrunkKey.SetValue("LanguageCode", language.Code);
        }
        catch
        {
            // ignore
        }
    }

    private LanguageType? GetSelectedLanguageType()
    {
        try
        {
            RegistryKey localMachine = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
            RegistryKey savedNetworkTrunkKey = localMachine.OpenSubKey(Constants.RegistryZenmezoPath);

            if (savedNetworkTrunkKey != null)
            {
                // The string cast throws for a non-string value, and Convert.ToInt32 throws for
                // text such as "en"; the catch turns both into null.
                string savedNetworkTrunk = (string)savedNetworkTrunkKey.GetValue("LanguageCode");

                if (!string.IsNullOrWhiteSpace(savedNetworkTrunk))
                    return (LanguageType)Convert.ToInt32(savedNetworkTrunk);
            }
        }
        catch
        {
            // ignore
        }

        return null;
    }
}
