using System;
using System.Collections.Generic;
using CyvaTec;
using Xunit;

namespace Zenmezo.Tests
{
    public class LicenceTests
    {
        // The vendor's LicenseCheck.dll is not here: the refresh the program runs must fail closed
        // and log the missing library.
        [Fact]
        public void WithoutNativeLibrary_LicenceIsNotActivated_AndTheLogSaysWhy()
        {
            var errors = new List<Exception>();
            LogLicenseEvent onLog = (message, type, ex) => { if (type == LogLicenseEventType.Error && ex != null) errors.Add(ex); };
            LicenseCheck.LogLicense += onLog;
            try
            {
                LicenseManager.UpdateLicenseStatus(true);

                Assert.False(LicenseCheck.IsActivated);
                Assert.Equal(LicenseStatus.LicenseStatus_NotChecked, LicenseCheck.GetLastStatus());
                Assert.Contains(errors, ex => ex is DllNotFoundException);
            }
            finally
            {
                LicenseCheck.LogLicense -= onLog;
            }
        }
    }
}
