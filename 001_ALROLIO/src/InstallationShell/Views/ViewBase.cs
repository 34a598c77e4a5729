/*
 * Abstract base for wizard pages. Subclasses must supply Header, while the other members listed
 * here are settable properties or do-nothing override points, with CanReturn and CanContinue
 * defaulting to true.
 */
using System.Windows.Controls;

namespace ALROLIO.InstallationShell.Views
{
	/// <summary>
	/// The base for installation view implementations.
	/// Encapsulates some default behavior.
	/// </summary>
	public abstract class ViewBase : UserControl, IInstallationView
	{
		#region IInstallationView members

		public abstract string Header { get; }

		public virtual InstallationContext Context { get; set; }
		public virtual InstallationNavigator Navigator { get; set; }
		public virtual InstallationCore Core { get; set; }
		public virtual IInstallationView NextView { get; set; }
		public virtual IInstallationView PrevView { get; set; }

		public virtual void OnViewOpen() { }

		public virtual void OnBack() { }
		public virtual void OnNext() { }

		public virtual bool CanReturn { get { return true; } }
		public virtual bool CanContinue { get { return true; } }

		#endregion
	}
}
