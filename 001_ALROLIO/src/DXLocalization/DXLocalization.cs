using DevExpress.Xpf.Core;
using ALROLIO.Localization.LocalizationFiles.Shell;

namespace ALROLIO.DXLocalization
{
	/// <summary>
	/// Helper class. Encapsulates all DX internationalization features.
	/// </summary>
	public static class DXLocalizer
	{
		/// <summary>
		/// Turns on application internationalization.
		/// </summary>
		public static void Localize()
		{
			// This replaces the active message-box string provider for the whole process. Call it
			// before any DXMessageBox is shown.
			DevExpress.Utils.Localization.XtraLocalizer<DXMessageBoxStringId>
				.SetActiveLocalizerProvider(
					new DevExpress.Utils.Localization.Internal.DefaultActiveLocalizerProvider<DXMessageBoxStringId>(
						new AlrolioDXMessageBoxLocalizer()));
		}
	}

	/// <summary>
	/// Localizes DX's DXMessageBox controls (i.e. non-themed message boxes).
	/// </summary>
	public class AlrolioDXMessageBoxLocalizer : DXMessageBoxLocalizer
	{
		protected override void PopulateStringTable()
		{
			// The base fills every id first, so ids not overridden below keep their default text.
			base.PopulateStringTable();

			AddString(DXMessageBoxStringId.Ok, ShellStrings.DXMessageBox_Ok);
			AddString(DXMessageBoxStringId.Cancel, ShellStrings.DXMessageBox_Cancel);
			AddString(DXMessageBoxStringId.Yes, ShellStrings.DXMessageBox_Yes);
			AddString(DXMessageBoxStringId.No, ShellStrings.DXMessageBox_No);
		}
	}
}
