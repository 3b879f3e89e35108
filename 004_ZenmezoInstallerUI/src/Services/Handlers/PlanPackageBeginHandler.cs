namespace Zenmezo.Installer.UI.Services.Handlers
{
	using System.Linq;
	using Zenmezo.Installer.UI.Enums;
	using Zenmezo.Installer.UI.Services;
	using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

	/// <summary>
	/// Handles the PlanPackageBegin event in the bootstrapper application.
	/// </summary>
	public class PlanPackageBeginHandler
	{
		readonly BootstrapperApplication bootstrapper;
		readonly LockService lockService;
		readonly Environment environment;

		/// <summary>
		/// These are the .NET redistributable package ids that are skipped during a repair.
		/// </summary>
		private static readonly string[] ignoredPackages =
		{
			"NetFx452Redist", "NetFx452Web",
		};

		/// <summary>
		/// Initializes a new instance of the <see cref="PlanPackageBeginHandler"/> class.
		/// </summary>
		/// <param name="lockService">The <see cref="LockService"/> to use for concurrency.</param>
		/// <param name="environment">The environment information to use.</param>
		public PlanPackageBeginHandler(LockService lockService, Environment environment)
		{
			this.bootstrapper = App.Current;
			this.lockService = lockService;
			this.environment = environment;
		}

		/// <summary>
		/// Handles the event arguments for PlanPackageBegin.
		/// </summary>
		/// <param name="e">The event arguments for PlanPackageBegin.</param>
		public void Handle(PlanPackageBeginEventArgs e)
		{
			this.lockService.Lock(() =>
			{
				// The portable and the regular package exclude each other, so only one of them is
				// ever planned.
				if (e.PackageId == "Zenmezo_Portable_Package" && !this.environment.IsPortableInstallation)
				{
					//Don't need to include portable packages in plan.
					e.State = RequestState.None;
				}
				else if (e.PackageId == "Zenmezo_Package")
				{
					if (this.environment.IsPortableInstallation)
					{
                        e.State = RequestState.None;
                    }
				}
				else
				{
					//Need to not install the microsoft dependency packages when a repair has been requested
					if (ignoredPackages.Any(x => x == e.PackageId) && this.environment.ProgressType == ProgressType.Repairing)
					{
						e.State = RequestState.None;
					}
					//Need to not reload .NET after installation is finished
					else if (this.bootstrapper.Engine.StringVariables.Contains("MbaNetfxPackageId")
							 && e.PackageId.Equals(this.bootstrapper.Engine.StringVariables["MbaNetfxPackageId"], System.StringComparison.Ordinal))
					{
						e.State = RequestState.None;
					}
				}
			});
		}
	}
}
