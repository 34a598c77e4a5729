/*
 * Carries out the installation. It writes the embedded assembly for the chosen AppVersion into the
 * version folder, loads it and registers its IVersionStrategy type with Unity. It then prepares
 * the database in the way Context.DbInstallationType selects and records the outcome in
 * InstallerSettings. Context must be assigned before Install or CheckDatabaseVersion runs, since
 * both read it. Database checks use strategies loaded from the in-memory bytes and cached per
 * version, apart from the registered one. Errors other than BlException go to
 * ExceptionHelper.HandleBlRethrow with a localized message for the failed step.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Unity;
using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.HW;
using ALROLIO.Localization.LocalizationFiles.Installer;
using ALROLIO.Migration;
using ALROLIO.SqlMigration;
using ALROLIO.Versioning;

#endregion

namespace ALROLIO.InstallationShell
{
    public class InstallationCore
    {
        /// <summary>
        /// Name the version assembly is written under inside DirectoryHelper.AlrolioVersionFolder;
        /// RegisterVersion loads it from that path.
        /// </summary>
        private const string VersionFilename = "Version.dll";

        private readonly string _versionFilePath;

        /// <summary>
        /// Filled by GetVersionStrategy. Each Assembly.Load of the byte array loads a fresh copy,
        /// so caching keeps this to one load and one instance per version for the life of this
        /// object.
        /// </summary>
        private readonly Dictionary<AppVersion, IVersionStrategy> _versionsCache;

        public InstallationCore()
        {
            _versionFilePath = Path.Combine(DirectoryHelper.AlrolioVersionFolder, VersionFilename);
            _versionsCache = new Dictionary<AppVersion, IVersionStrategy>();
        }

        [Dependency]
        public IUnityContainer UnityContainer { get; set; }

        [Dependency]
        public IHardwareEntry HardwareEntry { get; set; }

        [Dependency]
        public IInstallerSettings InstallerSettings { get; set; }

        public InstallationContext Context { get; set; }

        public IList<ALROLIO.HW.Data.Channel> LoadChannels()
        {
            return HardwareEntry.Channels;
        }

		/// <summary>
		/// Loads the hardware adapters first, then reads the version from the USB dongle. It
		/// returns null when no dongle is plugged in or when reading it throws any exception.
		/// </summary>
		public AppVersion? CheckVersion()
		{
			HardwareEntry.LoadAdapters();
			if(HardwareEntry.IsUsbDonglePlugged())
			{
				try
				{
					return HardwareEntry.GetCurrentVersionFromUsb();
				}
				catch
				{
				}
			}
			return null;
		}

		/// <summary>
		/// When isVersionInitialized is true, the version file is not rewritten and the existing
		/// InstallId and IsInstalled are kept. Version data is written and registered before the
		/// database step runs.
		/// </summary>
		public void Install(bool isVersionInitialized)
        {
            if (!isVersionInitialized)
            {
                InitializeVersionData();
            }

            switch (Context.DbInstallationType)
            {
                case DbInstallationType.CreateNewDb:
                    CreateNewDb();
                    break;
                case DbInstallationType.UseExistingDb:
                    UseExistingDb();
                    break;
                case DbInstallationType.MigrateFromLocalDb:
                    MigrateFromLocalDb();
                    break;
                case DbInstallationType.MigrateFromLegacyDb:
                    MigrateFromLegacyDb();
                    break;
                // None skips the database work, but culture and install ids below are still
                // written.
                case DbInstallationType.None:
                    break;
                default:
                    throw new InvalidOperationException("Unsupported installation type.");
            }

            // Reached only if the database step did not throw, so a failed step leaves these
            // settings untouched.
            InstallerSettings.Culture = Context.CultureName;
            if (!isVersionInitialized)
            {
                // A new InstallId is created only on a first install; later runs keep the stored
                // one.
                InstallerSettings.InstallId = Guid.NewGuid();
                InstallerSettings.IsInstalled = true;
            }
            // Runs on every install, so UserInstallId always ends up equal to the current
            // InstallId.
            InstallerSettings.UserInstallId = InstallerSettings.InstallId;
        }

        public void Uninstall()
        {
            ClearVersionData();
            InstallerSettings.IsInstalled = false;
        }

        /// <summary>
        /// Deletes the version folder with all its contents and recreates it empty. Any exception
        /// is swallowed. If the delete throws, for example because the folder does not exist,
        /// CreateDirectory is not reached and no folder is made.
        /// </summary>
        public void ClearVersionData()
        {
            try
            {
                Directory.Delete(DirectoryHelper.AlrolioVersionFolder, true);
                Directory.CreateDirectory(DirectoryHelper.AlrolioVersionFolder);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves the strategy type that RegisterVersion mapped in the container.
        /// </summary>
        public AppVersion GetVersion()
        {
            return UnityContainer.Resolve<IVersionStrategy>().CurrentVersion;
        }

        /// <summary>
        /// Uses the in-memory strategy for Context.Version rather than the registered one, so it
        /// works without a version file on disk.
        /// </summary>
        public string CheckDatabaseVersion(IConnectionSettings connSettings)
        {
            var selectedVersion = GetVersionStrategy(Context.Version);
            var manager = UnityContainer.Resolve<IClientsManager>();
            return manager.CheckClientVersion(connSettings, selectedVersion);
        }

        /// <summary>
        /// Resolves the clients manager again on every read.
        /// </summary>
        public int MaxGroupsCount
        {
            get
            {
                var manager = UnityContainer.Resolve<IClientsManager>();
                return manager.MaxGroupsCount;
            }
        }

        /// <summary>
        /// Creates the folder if missing and overwrites the version file. It then loads and
        /// registers that file. Any failure, including a bad assembly, is reported with the
        /// init-version message.
        /// </summary>
        private void InitializeVersionData()
        {
            try
            {
                if (!Directory.Exists(DirectoryHelper.AlrolioVersionFolder))
                {
                    Directory.CreateDirectory(DirectoryHelper.AlrolioVersionFolder);
                }
                var versionData = GetVersionData(Context.Version);
                File.WriteAllBytes(_versionFilePath, versionData);
                RegisterVersion(_versionFilePath);
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBlRethrow(ex, InstallerStrings.InitVersionErrorMessage);
            }
        }

        /// <summary>
        /// Loads the assembly from disk by path and maps IVersionStrategy to the single
        /// implementing type found in it.
        /// </summary>
        private void RegisterVersion(string filePath)
        {
            var assembly = Assembly.LoadFile(filePath);
            UnityContainer.RegisterType(typeof (IVersionStrategy), GetVersionType(assembly));
        }
        
    	/// <summary>
    	/// Only Light, System and SystemPlus have embedded assemblies; any other value throws.
    	/// </summary>
    	private byte[] GetVersionData(AppVersion version)
        {
            switch (version)
            {
                case AppVersion.Light:
                    return LightData.Data;

                case AppVersion.System:
                    return SystemData.Data;

				case AppVersion.SystemPlus:
                    return SystemPlusData.Data;

                default:
                    throw new InvalidOperationException("Unsupported program version.");
            }
        }

        /// <summary>
        /// No implementing type gives the "incorrect" error here. More than one makes
        /// SingleOrDefault itself throw InvalidOperationException.
        /// </summary>
        private Type GetVersionType(Assembly assembly)
        {
            var versionType = assembly.GetTypes().SingleOrDefault(t => typeof (IVersionStrategy).IsAssignableFrom(t));
            if (versionType == null)
            {
                throw new InvalidOperationException("The version file is incorrect.");
            }
            return versionType;
        }

        /// <summary>
        /// Instances come from Activator.CreateInstance, so the strategy type needs a public
        /// parameterless constructor.
        /// </summary>
        private IVersionStrategy GetVersionStrategy(AppVersion version)
        {
            if (!_versionsCache.ContainsKey(version))
            {
                var versionData = GetVersionData(version);
                var assembly = Assembly.Load(versionData);
                var versionType = GetVersionType(assembly);
                _versionsCache[version] = (IVersionStrategy)Activator.CreateInstance(versionType);
            }

            return _versionsCache[version];
        }

        /// <summary>
        /// Builds connection settings from the Target fields and generates a client with the chosen
        /// channel and group count. Settings are stored only after that succeeds. BlException is
        /// rethrown unchanged so its own message reaches the completion view.
        /// </summary>
        private void CreateNewDb()
        {
            try
            {
                var connSettings = new ConnectionSettings
                                       {
                                           ConnectionString = Context.TargetConnectionString,
                                           Password = Context.TargetPassword,
                                           LocalDatabaseMode = Context.IsLocalMode
                                       };
                var clientManager = UnityContainer.Resolve<IClientsManager>();
                clientManager.GenerateClient(connSettings, Context.ChannelId, Context.GroupsNumber, false);
                ApplyConnectionSettings(connSettings);
            }
            catch (BlException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBlRethrow(ex, InstallerStrings.CreateNewDbErrorMessage);
            }
        }

        /// <summary>
        /// Opens an existing client with the target settings and stores them only if opening
        /// succeeds.
        /// </summary>
        private void UseExistingDb()
        {
            try
            {
                var connSettings = new ConnectionSettings
                                       {
                                           ConnectionString = Context.TargetConnectionString,
                                           Password = Context.TargetPassword,
                                           LocalDatabaseMode = Context.IsLocalMode
                                       };
                var clientManager = UnityContainer.Resolve<IClientsManager>();
                clientManager.OpenClient(connSettings, null);
                ApplyConnectionSettings(connSettings);
            }
            catch (BlException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBlRethrow(ex, InstallerStrings.UseExistingDbErrorMessage);
            }
        }

        /// <summary>
        /// A null password leaves the stored InstallerSettings.Password as it was; the other two
        /// values are always overwritten.
        /// </summary>
        private void ApplyConnectionSettings(IConnectionSettings connSettings)
        {
            InstallerSettings.LocalDatabaseMode = connSettings.LocalDatabaseMode;
            InstallerSettings.ConnectionString = connSettings.ConnectionString;
            if (connSettings.Password != null)
            {
                InstallerSettings.Password = connSettings.Password;
            }
        }

        /// <summary>
        /// Creates a fresh target database first, which already stores its connection settings. The
        /// legacy data is then migrated into it. If the migration fails, the stored settings still
        /// point at the new database.
        /// </summary>
        private void MigrateFromLegacyDb()
        {
            try
            {
                CreateNewDb();
                var migrationService = UnityContainer.Resolve<IMigrationService>();
                migrationService.MigrateData(Context.LegacyDatabasePath);
            }
            catch (BlException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBlRethrow(ex, InstallerStrings.MigrateFromLegacyDbErrorMessage);
            }
        }
        
        /// <summary>
        /// Copies data between the Source and Target connections. Unlike the other database paths,
        /// it does not write connection settings to InstallerSettings.
        /// </summary>
        private void MigrateFromLocalDb()
        {
            try
            {
                var integrationService = UnityContainer.Resolve<ISqlMigrationService>();
                integrationService.MigrateData(Context.SourceConnectionString, Context.SourcePassword,
                    Context.TargetConnectionString, Context.TargetPassword, true);
            }
            catch (BlException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBlRethrow(ex, InstallerStrings.MigrateFromLocalDbErrorMessage);
            }
        }
    }
}
