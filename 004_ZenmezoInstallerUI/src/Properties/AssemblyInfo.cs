using System.Windows;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Zenmezo.Installer.UI;

// Burn's managed host starts the class this names, in the assembly BootstrapperCore.config names.
[assembly: BootstrapperApplication(typeof(App))]

// The transition control's default template is in this assembly's Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
