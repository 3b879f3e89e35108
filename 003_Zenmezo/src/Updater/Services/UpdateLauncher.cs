/*
 * Starts the update file through the shell, passing the application directory and a silent flag as
 * arguments, then kills the current process.
 */
namespace Zenmezo.Updater.Services
{
    using Zenmezo.DataAccess;
    using System.Diagnostics;

    public class UpdateLauncher
    {
        public void StartUpdateProcess(string updateFilepath)
        {
            Process.Start(new ProcessStartInfo
            {
                UseShellExecute = true,
                FileName = updateFilepath,
                Arguments = GetBaseDirectory()
            } );
            // Runs as soon as Process.Start returns, without waiting for the started process to
            // finish.
            Process.GetCurrentProcess().Kill();
        }

        private string GetBaseDirectory()
        {
            // The trailing separator is dropped so it does not escape the closing quote.
            return "AppDirectory=\"" + Paths.BaseDirectory.TrimEnd('\\', '/') + "\" /silent";
        }
    }
}
