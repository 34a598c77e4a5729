using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// A functionality's view, shown in the main window while its entry is open.
	/// </summary>
	public class FunctionalityView : UserControl
	{
		/// <summary>
		/// The view model that NavBarNavigationService registers in the functionality's container
		/// before it resolves the view; the view binds to it.
		/// </summary>
		[Dependency]
		public ViewModel ViewModel
		{
			get { return DataContext as ViewModel; }
			set { DataContext = value; }
		}

		public void ClearContext()
		{
			DataContext = null;
		}
	}

	/// <summary>
	/// A functionality's view model. By default nothing can be saved and no quick actions exist.
	/// </summary>
	public class ViewModel : INotifyPropertyChanged
	{
		public ViewModel()
		{
			SaveCommand = new DelegateCommand(() => { }, () => false);
		}

		public event PropertyChangedEventHandler PropertyChanged;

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

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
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
