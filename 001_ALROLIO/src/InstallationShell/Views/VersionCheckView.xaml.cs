/*
 * Wizard page that fixes the product version, either when the Check button calls Core.CheckVersion
 * under a wait cursor or when the user picks one of three radio buttons. Both routes go through
 * the DeterminedVersion setter, which stores the value and shows its localized name. CanContinue
 * waits for a value. OnNext then writes the value to Context and replaces the next view set on
 * open: SystemPlus goes to database-type selection, and the other versions go to local settings
 * with local mode turned on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ALROLIO.Common;
using ALROLIO.Localization.LocalizationFiles.Installer;
using RadioButton = System.Windows.Controls.RadioButton;
using ALROLIO.Versioning;
using VersionKind = ALROLIO.Versioning.AppVersion;

namespace ALROLIO.InstallationShell.Views
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public partial class VersionCheckView
	{
		private VersionKind? _determinedVersion;

		private readonly Dictionary<VersionKind, string> _versionNames;

		public VersionCheckView()
		{
			InitializeComponent();

			_versionNames = new Dictionary<VersionKind, string>();
			_versionNames[VersionKind.Light] = InstallerStrings.VersionNameLight;
			_versionNames[VersionKind.System] = InstallerStrings.VersionNameSystem;
			_versionNames[VersionKind.SystemPlus] = InstallerStrings.VersionNameSystemPlus;
		}

		#region ViewBase members

		public
			override string Header
		{
			get { return InstallerStrings.VersionCheckViewHeader; }
		}

		public override void OnViewOpen()
		{
			Navigator.SetNextView<StubView>(this);
		}

		public override void OnNext()
		{
			// Relies on CanContinue having required a determined version, since .Value throws when
			// it is null.
			Context.Version = DeterminedVersion.Value;

			if (Context.Version == VersionKind.SystemPlus)
			{
				Navigator.SetNextView<SelectDbTypeView>(this);
			}
			else
			{
				Context.IsLocalMode = true;

				Navigator.SetNextView<LocalDbSettingsView>(this);
			}
		}

		public override bool CanContinue
		{
			get { return DeterminedVersion != null; }
		}

		#endregion

		private VersionKind? DeterminedVersion
		{
			get { return _determinedVersion; }
			set
			{
				_determinedVersion = value;

				if (value == null)
				{
					tblVersionName.Text = InstallerStrings.VersionNameUnknown;
				}
				else
				{
					// Only the three versions added in the constructor have names. Any other value
					// would throw KeyNotFoundException here.
					tblVersionName.Text = _versionNames[value.Value];
				}
			}
		}

		private void CheckVersion()
		{
			using (CursorOverrider.Wait())
			{
				DeterminedVersion = Core.CheckVersion();
			}
		}

		#region Events

		private void btnCheck_Click(object sender, RoutedEventArgs e)
		{
			CheckVersion();
		}

		private void rbt_Checked(object sender, RoutedEventArgs e)
		{
			var rbt = (RadioButton)sender;

			if (rbt == rbtLight)
			{
				DeterminedVersion = VersionKind.Light;
			}
			else if (rbt == rbtSystem)
			{
				DeterminedVersion = VersionKind.System;
			}
			else if (rbt == rbtSystemPlus)
			{
				DeterminedVersion = VersionKind.SystemPlus;
			}
		}

		#endregion
	}
}
