/*
 * Registers the installer settings in the Unity container as one instance that reads and writes
 * the registry on every access, with nothing cached. Install-wide values go to the machine root
 * and per-user values to the user root, all as strings under one key path, with booleans and Guids
 * converted to and from text.
 */
using System;
using ALROLIO.Common.Application;
using Microsoft.Win32;
using Unity;

namespace ALROLIO.Installation
{
	public static class InstallerHelper
	{
		public static void RegisterInstallerSettings(IUnityContainer container)
		{
			// Registered as an instance, so every resolve of IInstallerSettings returns this same
			// object.
			container.RegisterInstance<IInstallerSettings>(new RegistryInstallerSettings(Registry.LocalMachine, Registry.CurrentUser));
		}
	}

	/// <summary>
	/// Installer settings in the registry: the install-wide ones (IsInstalled, InstallId) under the
	/// machine root, the user's own under the user root, both in SOFTWARE\ALROLIO. A new user of
	/// an installed machine therefore has no UserInstallId yet.
	/// </summary>
	internal class RegistryInstallerSettings : IInstallerSettings
	{
		private const string KeyPath = @"SOFTWARE\ALROLIO";

		private readonly RegistryKey _machineRoot;
		private readonly RegistryKey _userRoot;

		internal RegistryInstallerSettings(RegistryKey machineRoot, RegistryKey userRoot)
		{
			_machineRoot = machineRoot;
			_userRoot = userRoot;
		}

		public bool IsInstalled
		{
			// Stored through bool.ToString, so only the exact text "True" reads as true; a missing
			// key or value reads as false.
			get => Get(_machineRoot, nameof(IsInstalled)) == bool.TrueString;
			set => Set(_machineRoot, nameof(IsInstalled), value.ToString());
		}

		public Guid InstallId
		{
			get => GetGuid(_machineRoot, nameof(InstallId));
			set => Set(_machineRoot, nameof(InstallId), value.ToString());
		}

		public Guid UserInstallId
		{
			get => GetGuid(_userRoot, nameof(UserInstallId));
			set => Set(_userRoot, nameof(UserInstallId), value.ToString());
		}

		public string Culture
		{
			get => Get(_userRoot, nameof(Culture));
			set => Set(_userRoot, nameof(Culture), value);
		}

		public string Theme
		{
			get => Get(_userRoot, nameof(Theme));
			set => Set(_userRoot, nameof(Theme), value);
		}

		public bool LocalDatabaseMode
		{
			get => Get(_userRoot, nameof(LocalDatabaseMode)) == bool.TrueString;
			set => Set(_userRoot, nameof(LocalDatabaseMode), value.ToString());
		}

		public string ConnectionString
		{
			get => Get(_userRoot, nameof(ConnectionString));
			set => Set(_userRoot, nameof(ConnectionString), value);
		}

		public string Password
		{
			get => Get(_userRoot, nameof(Password));
			set => Set(_userRoot, nameof(Password), value);
		}

		/// <summary>
		/// A missing or unparsable value gives Guid.Empty rather than an exception.
		/// </summary>
		private static Guid GetGuid(RegistryKey root, string name) =>
			Guid.TryParse(Get(root, name), out var id) ? id : Guid.Empty;

		private static string Get(RegistryKey root, string name)
		{
			// OpenSubKey returns null while the key does not exist, so every getter returns null
			// before the first write.
			using (var key = root.OpenSubKey(KeyPath))
				return key?.GetValue(name) as string;
		}

		private static void Set(RegistryKey root, string name, string value)
		{
			// CreateSubKey opens the key or creates it; a null value deletes the named value, and
			// DeleteValue with false does not throw when that value is already absent.
			using (var key = root.CreateSubKey(KeyPath))
			{
				if (value == null)
					key.DeleteValue(name, false);
				else
					key.SetValue(name, value);
			}
		}
	}
}
