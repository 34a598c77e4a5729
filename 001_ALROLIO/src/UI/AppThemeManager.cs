namespace ALROLIO.UI
{
	/// <summary>
	/// Plain WPF has a single look, so the theme is only remembered by name.
	/// </summary>
	public static class AppThemeManager
	{
		public static string CurrentTheme { get; private set; }

		public static void SetCurrentTheme(string themeName) => CurrentTheme = themeName;
	}
}
