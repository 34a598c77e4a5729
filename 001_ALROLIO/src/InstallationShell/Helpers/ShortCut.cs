using System.Runtime.InteropServices;

namespace ALROLIO.InstallationShell.Helpers
{
	public static class ShortCut
	{
		/// <summary>
		/// Creates a ShortCut
		/// </summary>
		/// <param name="PathToFile">Absolute path to file</param>
		/// <param name="PathToLink">Absolute path to link</param>
		/// <param name="Arguments">Program arguments</param>
		/// <param name="Description">Description</param>
		public static void Create(string PathToFile, string PathToLink, string Arguments, string Description)
		{
			// Each setter returns an HRESULT. ThrowExceptionForHR turns a failure into an
			// exception, so the link is never saved after a failed step.
			var link = ShellLink.CreateShellLink();
			Marshal.ThrowExceptionForHR(link.SetDescription(Description));
			Marshal.ThrowExceptionForHR(link.SetPath(PathToFile));
			Marshal.ThrowExceptionForHR(link.SetArguments(Arguments));
			((System.Runtime.InteropServices.ComTypes.IPersistFile)link).Save(PathToLink, false);
		}
	}
}
