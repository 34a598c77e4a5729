using System;
using System.IO;

namespace ALROLIO.Common
{
	public static class DirectoryHelper
	{
		public static string ApplicationDirectory => AppDomain.CurrentDomain.BaseDirectory;

		/// <summary>
		/// Holds Version.dll, the installed edition's module.
		/// </summary>
		public static string AlrolioVersionFolder => Path.Combine(ApplicationDirectory, "Version");
	}
}
