using System;
using System.Runtime.InteropServices;

namespace ALROLIO.InstallationShell.Helpers
{
	/// <summary>
	/// Windows' shell link object; it also implements IPersistFile, which saves the .lnk file.
	/// </summary>
	public static class ShellLink
	{
		public static IShellLinkW CreateShellLink() => (IShellLinkW)new ShellLinkObject();

		[ComImport, Guid("00021401-0000-0000-C000-000000000046")]
		private class ShellLinkObject
		{
		}
	}

	/// <summary>
	/// Every method of the interface stands in its order; only the setters used are typed.
	/// </summary>
	[ComImport, Guid("000214F9-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IShellLinkW
	{
		[PreserveSig] int GetPath(IntPtr file, int maxPath, IntPtr findData, int flags);
		[PreserveSig] int GetIDList(out IntPtr idList);
		[PreserveSig] int SetIDList(IntPtr idList);
		[PreserveSig] int GetDescription(IntPtr name, int maxName);
		[PreserveSig] int SetDescription([MarshalAs(UnmanagedType.LPWStr)] string name);
		[PreserveSig] int GetWorkingDirectory(IntPtr dir, int maxPath);
		[PreserveSig] int SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string dir);
		[PreserveSig] int GetArguments(IntPtr args, int maxPath);
		[PreserveSig] int SetArguments([MarshalAs(UnmanagedType.LPWStr)] string args);
		[PreserveSig] int GetHotkey(out short hotkey);
		[PreserveSig] int SetHotkey(short hotkey);
		[PreserveSig] int GetShowCmd(out int showCmd);
		[PreserveSig] int SetShowCmd(int showCmd);
		[PreserveSig] int GetIconLocation(IntPtr iconPath, int maxPath, out int icon);
		[PreserveSig] int SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string iconPath, int icon);
		[PreserveSig] int SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string relPath, int reserved);
		[PreserveSig] int Resolve(IntPtr hwnd, int flags);
		[PreserveSig] int SetPath([MarshalAs(UnmanagedType.LPWStr)] string file);
	}
}
