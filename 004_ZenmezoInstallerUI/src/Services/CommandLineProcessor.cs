/*
 * Reads the bootstrapper's command-line arguments and, when a non-blank AppDirectory=value
 * argument is present, copies that value into the shared options and flags an upgrade request.
 * Name matching ignores case, and only the first matching argument is used.
 */
using System;
using System.Linq;
using Zenmezo.Installer.UI.Models;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zenmezo.Installer.UI.Services;

public class CommandLineProcessor
{
    private readonly BootstrapperApplication bootstrapper;
    private readonly CommandLineOptions options;

    public CommandLineProcessor(CommandLineOptions options)
    {
        bootstrapper = App.Current;
        this.options = options;
    }

    public void ProcessCommandLineOptions()
    {
        string[] args = bootstrapper.Command.GetCommandLineArgs();
        // With no arguments the options are left untouched.
        if (args.Length == 0) return;
        ProcessZenmezoDirectory(args);
    }

    private void ProcessZenmezoDirectory(string[] args)
    {
        string zenmezoDirectory = GetArgument(args, "AppDirectory");

        if (!string.IsNullOrWhiteSpace(zenmezoDirectory))
        {
            options.AppDirectory = zenmezoDirectory;
            options.IsUpgradeRequested = true;
        }
    }

    private string GetArgument(string[] args, string name)
    {
        string argumentPrefix = GetArgumentPrefix(name);

        // Both the argument and the prefix are lower-cased, so "APPDIRECTORY=C:\X" matches.
        // "AppDirectoryOld=..." does not match, because the prefix includes the equals sign.
        string arg = args.FirstOrDefault(x => x.ToLowerInvariant().StartsWith(argumentPrefix));

        // Only the index comes from the lower-cased copy, so the value keeps its casing:
        // AppDirectory="C:\My App" yields C:\My App. Returns null when no argument matches.
        return arg?.Substring(arg.ToLowerInvariant().IndexOf(argumentPrefix, StringComparison.Ordinal) + argumentPrefix.Length) // Partition after them
            .Replace("\"", "") // Remove any double quotes in the argument
            .Trim();
    }

    private string GetArgumentPrefix(string name) => name.ToLowerInvariant() + "=";
}
