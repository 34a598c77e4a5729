/*
 * Returns the localized shell caption for the strategy's current AppVersion; only Light, System
 * and SystemPlus have captions.
 */
using System;
using JetBrains.Annotations;
using ALROLIO.Versioning;

namespace ALROLIO.AppServices
{
	[UsedImplicitly]
	internal static class VersionHelper
	{
		[NotNull]
		public static string GetVersionString(IVersionStrategy versionStrategy)
		{
			switch (versionStrategy.CurrentVersion)
			{
				case AppVersion.Light:
					return Localization.LocalizationFiles.Shell.ShellStrings.LightVersionCaption;
				case AppVersion.System:
					return Localization.LocalizationFiles.Shell.ShellStrings.SystemVersionCaption;
				case AppVersion.SystemPlus:
					return Localization.LocalizationFiles.Shell.ShellStrings.SystemPlusVersionCaption;
				default:
					// Any other AppVersion value, including a newly added one, ends here with an
					// exception.
					throw new InvalidOperationException("Version is not recognized");
			}
		}
	}
}
