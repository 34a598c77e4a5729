using System;
using System.IO;
using System.Runtime.CompilerServices;
using ALROLIO.Installation;
using Microsoft.Win32;

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}

namespace ALROLIO.Common.Tests
{
	/// <summary>
	/// The tests' own registry, new on every run: Mono keeps LocalMachine in MONO_REGISTRY_PATH, set
	/// here before any registry access, and each test user gets a key under it in place of
	/// CurrentUser, so the real user's settings are never touched.
	/// </summary>
	internal static class TestRegistry
	{
		[ModuleInitializer]
		internal static void Initialize()
		{
			if (Type.GetType("Mono.Runtime") == null)
				throw new PlatformNotSupportedException("The tests keep their registry in files, as only Mono does.");
			var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestRegistry");
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);
		}

		internal static RegistryInstallerSettings Settings(string user) =>
			new RegistryInstallerSettings(Registry.LocalMachine, Registry.LocalMachine.CreateSubKey(@"TestUsers\" + user));
	}
}
