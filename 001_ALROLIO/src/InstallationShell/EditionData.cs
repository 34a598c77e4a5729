using System.IO;

namespace ALROLIO.InstallationShell
{
	/// <summary>
	/// The edition assemblies built beside this program and embedded in it under their file names.
	/// </summary>
	internal static class EditionData
	{
		internal static byte[] Read(string resourceName)
		{
			using (var stream = typeof(EditionData).Assembly.GetManifestResourceStream(resourceName))
			using (var memory = new MemoryStream())
			{
				stream.CopyTo(memory);
				return memory.ToArray();
			}
		}
	}

	internal static class LightData
	{
		public static byte[] Data => EditionData.Read("ALROLIO.Versioning.Light.dll");
	}

	internal static class SystemData
	{
		public static byte[] Data => EditionData.Read("ALROLIO.Versioning.System.dll");
	}

	internal static class SystemPlusData
	{
		public static byte[] Data => EditionData.Read("ALROLIO.Versioning.SystemPlus.dll");
	}
}
