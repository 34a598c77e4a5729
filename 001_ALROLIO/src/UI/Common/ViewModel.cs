using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// A functionality's view, shown in the main window while its entry is open.
	/// </summary>
	public class FunctionalityView : UserControl
	{
		public void ClearContext()
		{
			DataContext = null;
		}
	}

	/// <summary>
	/// A functionality's view model. By default nothing can be saved and no quick actions exist.
	/// </summary>
	public class ViewModel
	{
		public ViewModel()
		{
			SaveCommand = new DelegateCommand(() => { }, () => false);
		}

		public ICommand SaveCommand { get; protected set; }

		/// <summary>
		/// Set by a save that requires the application to end once it is done.
		/// </summary>
		public bool AppShutdownOnViewModelCloseRequire { get; protected set; }

		public bool IsSaveCommandEnabled { get; protected set; }

		public bool IsViewActionsButtonVisible { get; protected set; }

		public virtual IEnumerable<ViewActionItem> ViewActionsButtonItems
		{
			get { return Enumerable.Empty<ViewActionItem>(); }
		}

		public virtual void FunctionalityStarted() { }

		/// <summary>
		/// False keeps the functionality open.
		/// </summary>
		public virtual bool FunctionalityClosing() => true;

		public virtual void FunctionalityClosed() { }

		public virtual Control RegisterButtonsControl() => null;
	}

	public class ViewActionItem
	{
		public bool IsSeparator { get; set; }
		public string Caption { get; set; }
		public ICommand Command { get; set; }
	}

	/// <summary>
	/// Passed to SaveCommand when the save happens because the functionality closes.
	/// </summary>
	public class ViewModelClosingIndicatorType
	{
	}
}
