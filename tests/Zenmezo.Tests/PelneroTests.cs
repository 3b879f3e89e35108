/*
 * These tests run installer helper methods against a unique temp folder, which the constructor
 * creates and Dispose deletes with all its contents. xUnit builds a new instance for each test, so
 * every test starts with its own empty folder.
 */
using System;
using System.IO;
using PELNERO.Helpers;
using Xunit;

namespace Zenmezo.Tests
{
    // The second installer UI's helpers that run without WPF or Burn.
    public class PelneroTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format gives each instance its own folder name under the temp path.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "pelnero-" + Guid.NewGuid().ToString("N"));

        public PelneroTests() => Directory.CreateDirectory(folder);

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void FreeSpace_TheTempDriveHasRoomForTheInstallation()
        {
            Assert.True(FreeSpaceHelper.IsEnoughSpace(Path.GetPathRoot(folder)));
        }

        [Fact]
        public void SelectedFolder_CountsAsEmptyUntilItHoldsAFile()
        {
            Assert.True(General.IsDirectoryEmpty(folder));
            File.WriteAllText(Path.Combine(folder, "readme.txt"), "x");
            Assert.False(General.IsDirectoryEmpty(folder));
        }

        [Fact]
        public void TerminalServerFlag_IsWrittenIntoTheGlobalSettingsFile_AndReplacedOnRewrite()
        {
            var settingsFile = Path.Combine(folder, "Zenmezo.global");

            // Writing the same key twice must leave a single line with the last value, and nothing
            // else in the file, not even a section header.
            IniHelper.IniWriteValue(settingsFile, "IsTerminalServer", true.ToString());
            IniHelper.IniWriteValue(settingsFile, "IsTerminalServer", false.ToString());

            Assert.Equal(new[] { "IsTerminalServer=False" }, File.ReadAllLines(settingsFile));
        }
    }
}
