using System.IO;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

// The namespace is UX.Model, as UX.cs and Main.xaml.cs import it; inside namespace PELNERO the name UX
// means the class PELNERO.UX, so this namespace is only named from the top of a file.
namespace UX.Model
{
    /// <summary>
    /// What the setup run shares: the Burn application, its engine and command line, the planned action,
    /// the folder to install to and the result handed to Engine.Quit.
    /// </summary>
    public class Model
    {
        public Model(BootstrapperApplication bootstrapper)
        {
            Bootstrapper = bootstrapper;
        }

        public BootstrapperApplication Bootstrapper { get; private set; }

        public Command Command
        {
            get { return Bootstrapper.Command; }
        }

        public Engine Engine
        {
            get { return Bootstrapper.Engine; }
        }

        public LaunchAction PlannedAction { get; set; }

        /// <summary>
        /// The HRESULT of the plan or apply that ended the run; 0 until one ends.
        /// </summary>
        public int Result { get; set; }

        public string InstallDirectory { get; set; }

        public string ExecutablePath
        {
            get { return Path.Combine(InstallDirectory ?? string.Empty, "Zenmezo.exe"); }
        }
    }
}
