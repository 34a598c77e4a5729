/*
 * Checks that an edition assembly copied into a version folder is loaded as a module and becomes
 * the container's version strategy. Each test instance gets its own temporary folder. The
 * bootstrapper builds its catalogs on that folder, and Dispose deletes the folder afterwards.
 */
using System;
using System.IO;
using System.Windows;
using ALROLIO.Modularity;
using ALROLIO.Versioning;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.UnityExtensions;
using Unity;
using Xunit;

namespace ALROLIO.Common.Tests
{
	public class ModulesTests : IDisposable
	{
		private readonly string _versionFolder = Path.Combine(Path.GetTempPath(), "alrolio-version-" + Guid.NewGuid());

		public void Dispose() => Directory.Delete(_versionFolder, true);

		/// <summary>
		/// Catalogs as the program's Bootstrapper builds them, on a version folder of the test's own.
		/// </summary>
		private class VersionFolderBootstrapper : UnityBootstrapper
		{
			public string VersionFolder { get; set; }

			protected override DependencyObject CreateShell() => null;

			protected override IModuleCatalog CreateModuleCatalog()
			{
				var catalog = new AggregateModuleCatalog();
				// Modules come from the assemblies in the folder through the directory catalog,
				// and from the application configuration through the second catalog.
				catalog.AddCatalog(new DirectoryModuleCatalog { ModulePath = VersionFolder });
				catalog.AddCatalog(new ConfigurationModuleCatalog());
				return catalog;
			}
		}

		[Fact]
		public void InstalledEditionModule_IsRegisteredAsTheVersionStrategy()
		{
			Directory.CreateDirectory(_versionFolder);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ALROLIO.Versioning.SystemPlus.dll"),
				Path.Combine(_versionFolder, "Version.dll"));
			// The copy is renamed to Version.dll, so the catalog finds the edition by its file and
			// not by its original name.
			var bootstrapper = new VersionFolderBootstrapper { VersionFolder = _versionFolder };

			bootstrapper.Run();

			Assert.Equal(AppVersion.SystemPlus, bootstrapper.Container.Resolve<IVersionStrategy>().CurrentVersion);
		}
	}
}
