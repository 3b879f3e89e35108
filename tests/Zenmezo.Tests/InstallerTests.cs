/*
 * The installer UI's logic is checked without WPF or Burn: command-line parsing through a private
 * method, the folder and free-space helpers, and the language list. Each test instance creates its
 * own temporary folder in the constructor, and Dispose deletes it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;
using Zenmezo.Installer.UI.Helpers;
using Zenmezo.Installer.UI.Models;
using Zenmezo.Installer.UI.Services;

namespace Zenmezo.Tests
{
    // The installer UI's logic that runs without WPF or Burn.
    public class InstallerTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so each test instance gets a folder
        /// name that no other instance uses.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "installer-" + Guid.NewGuid().ToString("N"));

        public InstallerTests() => Directory.CreateDirectory(folder);

        /// <summary>
        /// The delete is recursive because one test creates a subfolder inside this folder.
        /// </summary>
        public void Dispose() => Directory.Delete(folder, true);

        // Burn's Command.GetCommandLineArgs splits the line with shell32's CommandLineToArgvW, so the
        // test hands the split arguments to the processor's own parsing step.
        private static CommandLineOptions Process(params string[] args)
        {
            var options = new CommandLineOptions();
            // The parsing step is private and is found by name; if it is renamed, GetMethod
            // returns null and Invoke throws.
            typeof(CommandLineProcessor)
                .GetMethod("ProcessZenmezoDirectory", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new CommandLineProcessor(options), new object[] { args });
            // The args array is wrapped in object[] so it reaches the method as a single string[]
            // parameter instead of being spread over several parameters.
            return options;
        }

        [Fact]
        public void UpdaterStart_AppDirectoryRequestsTheUpgradeOfThatFolder()
        {
            // The quotes are part of the argument; the expected AppDirectory has them removed.
            var options = Process("/silent", "APPDIRECTORY=\"C:\\Program Files\\Zenmezo Neo\"");

            Assert.True(options.IsUpgradeRequested);
            Assert.Equal("C:\\Program Files\\Zenmezo Neo", options.AppDirectory);
        }

        [Fact]
        public void UpdaterStart_WithBaseDirInsteadOfAppDirectory_RequestsNoUpgrade()
        {
            var options = Process("/BASEDIR=C:\\Zenmezo", "/SILENT");

            Assert.False(options.IsUpgradeRequested);
            Assert.Null(options.AppDirectory);
        }

        [Fact]
        public void FreeSpace_IsCheckedAgainstTheDriveOfTheFolder()
        {
            var root = Path.GetPathRoot(folder);

            // One byte must fit on the drive and double.MaxValue cannot, so both branches of the
            // check are exercised.
            Assert.True(DirectoryHelper.HasEnoughFreeSpace(root, 1));
            Assert.False(DirectoryHelper.HasEnoughFreeSpace(root, double.MaxValue));
        }

        [Fact]
        public void SelectedFolder_IsEmptyUntilItHoldsASubfolder()
        {
            Assert.True(DirectoryHelper.IsDirectoryEmpty(folder));
            Directory.CreateDirectory(Path.Combine(folder, "data"));
            Assert.False(DirectoryHelper.IsDirectoryEmpty(folder));
        }

        [Fact]
        public void Languages_AreBuiltFromLanguageTypeAttributes()
        {
            var languages = new LocalizationService().Languages;

            // Assert.Equal compares the sequences in order, so German must come before English.
            Assert.Equal(new[] { "German de-DE 1031", "English en-GB 1033" },
                languages.Select(x => $"{x.Name} {x.Culture} {x.Code}"));
        }
    }
}
