using System.Windows;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

// Burn's managed host creates the bootstrapper application named here (see BootstrapperCore.config).
[assembly: BootstrapperApplication(typeof(PELNERO.UX))]

// The default style of DornezoTransitionControl lives in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
