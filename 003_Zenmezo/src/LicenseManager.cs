/*
 * Forwards messages raised by the LicenseCheck LogLicense event to this class's log4net logger,
 * choosing the log level from each event's type. An instance only holds the main window it is
 * given.
 */
namespace Zenmezo;

using System;
using log4net;
using Zenmezo.Views;
using Console = System.Console;
using Exception = System.Exception;
using Int32 = System.Int32;
using System.Reflection;
using CyvaTec;

public class LicenseManager
{
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    private readonly MainWindow _mainWindow;

    /// <summary>
    /// A static constructor runs once, before the class is first used, so the handler is attached a
    /// single time however many instances are created. Types other than Error, Warning and Info
    /// match no case and are not logged.
    /// </summary>
    static LicenseManager()
    {
        LicenseCheck.LogLicense += (message, type, ex) =>
        {
            switch (type)
            {
                case LogLicenseEventType.Error:
                    Log.Error(message, ex);
                    break;
                case LogLicenseEventType.Warning:
                    Log.Warn(message, ex);
                    break;
                case LogLicenseEventType.Info:
                    Log.Info(message, ex);
                    break;
            }
        };
    }

    public LicenseManager(MainWindow mainWindow)
    {
        _mainWindow = mainWindow;
    }
}
