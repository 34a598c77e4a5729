/*
 * Connects a DevExpress NavBar in the main window to a set of screens and keeps at most one of
 * them open at a time. AddMenuItem builds groups and items whose Tag carries the item's
 * INavMenuItem. When the user picks an item, View_ItemSelecting checks the preconditions, closes
 * the running screen through closeCurrentFunctionality and opens the new one with setCurrentView.
 * Each open screen lives in its own Unity child container together with its view model. The single
 * _saveCommand given to the window forwards to that view model's SaveCommand, and the fields
 * describing the running screen are filled in setCurrentView and emptied in closeCurrentView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.NavBar;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using ALROLIO.UI.Common;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Localization.LocalizationFiles.Shell;
using Microsoft.Practices.Prism.Regions;
using Unity;
using ALROLIO.Common.Modules.Interfaces;
using ALROLIO.Common.Modules.BlServices;

namespace ALROLIO.Navigation
{
	public class NavBarNavigationService : INavigationService
	{
        #region Members

        private MainWindow _mainWindow;
        private NavBarControl _navBar;
        /// <summary>
        /// Keyed by the group header text, so an item whose GroupName equals a header already in
        /// the XAML NavBar is added to that existing group.
        /// </summary>
        private Dictionary<string, NavBarGroup> _groups;
        private Dictionary<INavMenuItem, Type> _itemToViewMap;
        private ResourceDictionary _navBarStyles;
        /// <summary>
        /// Menu data of the screen that is open now. View_ItemSelecting compares it by reference to
        /// detect a click on the item that is already open.
        /// </summary>
        private INavMenuItem _selectedItemData;
        /// <summary>
        /// Child container created for the open screen and disposed when that screen closes.
        /// </summary>
        private IUnityContainer _runningFunctionalityContainer;
        private FunctionalityView _currentView;
        private Control _currentButtonsControl;
        /// <summary>
        /// The one save command the window binds to. Its state and action come from whichever view
        /// model is current.
        /// </summary>
        private DelegateCommand<object> _saveCommand;
        private ViewModel _currentViewModel;
        /// <summary>
        /// Caption of the open screen without the unsaved-changes marker that updateViewCaption
        /// appends.
        /// </summary>
        private String _currentViewCaption;

        #endregion

        #region Contructor

        public NavBarNavigationService(MainWindow mainWindow)
        {
            _saveCommand = new DelegateCommand<object>(saveCommandExecuted, saveCommandCanExecute);
            _mainWindow = mainWindow;
            _mainWindow.currentViewCaption = null;
            // The window's close request is turned into the same save/discard/cancel flow used
            // when switching screens. allowClose is false when the user cancels or the view model
            // refuses to close.
            _mainWindow.CurrentFunctionalityClosed += new MainWindow.FunctionalityCloseDelegate((out bool allowClose) =>
            {
                allowClose = closeCurrentFunctionality();
            }
            );

            _navBar = mainWindow.navMenu;
            _navBar.View.ItemSelected += View_ItemSelected;
            _navBar.View.ItemSelecting += View_ItemSelecting;
            _navBarStyles = new ResourceDictionary();
            _navBarStyles.Source = new Uri("/ALROLIO;component/Navigation/NavBarStyles.xaml", UriKind.RelativeOrAbsolute);
            _groups = new Dictionary<string, NavBarGroup>();
            _itemToViewMap = new Dictionary<INavMenuItem, Type>();
            // Groups declared in the NavBar markup are indexed up front so that AddMenuItem reuses
            // them instead of creating duplicates.
            foreach (NavBarGroup group in _navBar.Groups)
            {
                _groups[group.Header.ToString()] = group;
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Unity fills these properties after construction. They are first read in the selection
        /// handlers, so they must be set before the user can pick an item.
        /// </summary>
        [Dependency]
        public IUnityContainer Container { get; set; }

        [Dependency]
        public IRegionManager RegionManager { get; set; }

        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        [Dependency]
        public IClientsManager ClientsManager { get; set; }

        public void AddMenuItem<TView, TViewModel>(NavMenuItemData<TView, TViewModel> itemData)
            where TView : FunctionalityView, new()
            where TViewModel : ViewModel, new()
        {
            // A group is created the first time its name is seen. Groups therefore appear in the
            // order of the first AddMenuItem call for each name.
            if (!_groups.ContainsKey(itemData.GroupName))
            {
                var group = new NavBarGroup
                {
                    Header = itemData.GroupName,
                    ItemVisualStyle = _navBarStyles["ItemLargeImageStyle"] as Style
                };
                _groups[itemData.GroupName] = group;
                _navBar.Groups.Add(group);
            }

            var navBarItem = new NavBarItem
            {
                Content = itemData.Caption,
                ImageSource = new BitmapImage(
                    new Uri(itemData.ImageUri, UriKind.RelativeOrAbsolute)),
                Tag = itemData
            };
            _groups[itemData.GroupName].Items.Add(navBarItem);
            // Dictionary.Add throws if the same itemData instance is added twice.
            _itemToViewMap.Add(itemData, typeof(TView));
        }

        /// <summary>
        /// Items are matched by their Content, which is the Caption given to AddMenuItem, so
        /// itemName must equal that caption exactly. An unknown groupName throws, two items with
        /// the same caption make SingleOrDefault throw, and no match clears the group's selection.
        /// </summary>
        public void SetCurrentMenuItem(string groupName, string itemName)
        {
            NavBarGroup group = _groups[groupName];
            NavBarItem navBarItem = group.Items.SingleOrDefault(i => (string)((NavBarItem)i).Content == itemName) as NavBarItem;
            group.SelectedItem = navBarItem;
        }

        #endregion

        #region Private

        private IRegion functionalityButtonsRegion
        {
            get
            {
                // Looked up by name in the Prism region manager on every access.
                return RegionManager.Regions["ButtonsControlRegion"];
            }
        }

        /// <summary>
        /// Besides answering CanExecute, this refreshes the window caption, so every re-query of
        /// the shell command also updates the unsaved marker.
        /// </summary>
        private bool saveCommandCanExecute(object parameter)
        {
            bool result;
            if (_currentViewModel != null)
            {
                result = _currentViewModel.SaveCommand.CanExecute(null);
            }
            else
            {
                result = false;
            }
            updateViewCaption(result);
            return result;
        }

        void updateViewCaption(bool canExecute)
        {
            // For example, a caption "Users" is shown as "Users*" while the view model's save can
            // run, and as "Users" otherwise.
            _mainWindow.currentViewCaption = _currentViewCaption + (canExecute ? "*" : String.Empty);
        }

        private void viewModelCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            // Relays the view model's change notice so that the shell command re-queries, which in
            // turn refreshes the caption.
            _saveCommand.RaiseCanExecuteChanged();
        }

        private void saveCommandExecuted(object parameter)
        {
            // The flag is read before saving so that shutdown happens only when this save turned
            // it from false to true.
            bool sdr = _currentViewModel.AppShutdownOnViewModelCloseRequire;
            _currentViewModel.SaveCommand.Execute(parameter);
            if (_currentViewModel.AppShutdownOnViewModelCloseRequire && !sdr)
            {
                Application.Current.Shutdown();
            }
        }

        private bool closeCurrentFunctionality()
        {
            bool flag = true;
            // Save being executable is treated as having unsaved changes, and only then is the
            // user asked. Yes saves and then lets the view model veto the close, No closes without
            // a veto, and Cancel keeps the screen open and returns false.
            if (_saveCommand.CanExecute(null))
            {
                switch (UINotificationsService.RequireYNC(ShellStrings.RequestSaveFunctionalityChanges))
                {
                    case MessageBoxResult.Yes:
                        {
                            // The ViewModelClosingIndicatorType argument is passed through to the
                            // view model's SaveCommand as its parameter.
                            _saveCommand.Execute(new ViewModelClosingIndicatorType());
                            flag = closeCurrentView(true);
                            break;
                        }
                    case MessageBoxResult.No:
                        {
                            closeCurrentView(false);
                            break;
                        }
                    case MessageBoxResult.Cancel:
                        {
                            flag = false;
                            break;
                        }
                }
            }
            else
            {
                closeCurrentView(false);
            }
            return flag;
        }

        private bool closeCurrentView(bool canViewModeCancelClosing)
        {
            if (_currentView == null)
            {
                return true;
            }
            // The view model can refuse only when the caller allows it, which
            // closeCurrentFunctionality does only after a save.
            if (canViewModeCancelClosing && !_currentViewModel.FunctionalityClosing())
            {
                return false;
            }
            _currentView.ClearContext();
            _mainWindow.currentView = null;
            if (_currentButtonsControl != null)
            {
                functionalityButtonsRegion.Remove(_currentButtonsControl);
                _currentButtonsControl.DataContext = null;
                _currentButtonsControl = null;
            }
            // Unhooked before the container is disposed so that the released view model no longer
            // drives the shell command.
            _currentViewModel.SaveCommand.CanExecuteChanged -= viewModelCommand_CanExecuteChanged;
            _mainWindow.currentViewCaption = null;
            _mainWindow.CommonSaveCommand = null;
            // Clears the selection in every group, not just the one that held the closed item.
            _navBar.Groups.ToList<NavBarGroup>().ForEach((g)=>{ g.SelectedItem = null; });
            _currentViewModel.FunctionalityClosed();
            // Disposing the child container also disposes instances registered in it, including
            // the view model, so it comes after the view model's closing hook.
            _runningFunctionalityContainer.Dispose();
            _currentViewModel = null;
            _currentView = null;
            _selectedItemData = null;
            return true;
        }

        private void setCurrentView(INavMenuItem item)
        {
            // The wait cursor stays until view_Loaded fires for the new view.
            Mouse.OverrideCursor = Cursors.Wait;
            _runningFunctionalityContainer = Container.CreateChildContainer();
            _currentViewModel = (ViewModel) _runningFunctionalityContainer.Resolve(item.ViewModelType);
            // The view model is resolved first and registered as ViewModel in the child container,
            // so the view resolved next gets this same instance wherever it depends on ViewModel.
            _runningFunctionalityContainer.RegisterInstance<ViewModel>(_currentViewModel);
            FunctionalityView methodView = (FunctionalityView) _runningFunctionalityContainer.Resolve(item.ViewType);
            methodView.Loaded += view_Loaded;
            // Buttons are optional. When a control is returned, it is bound to the view model and
            // shown in the buttons region until closeCurrentView removes it.
            _currentButtonsControl = _currentViewModel.RegisterButtonsControl();
            if (_currentButtonsControl != null)
            {
                _currentButtonsControl.DataContext = _currentViewModel;
                functionalityButtonsRegion.Add(_currentButtonsControl);
            }
            // Subscribed before FunctionalityStarted so that save-state changes raised while
            // starting reach the shell command.
            _currentViewModel.SaveCommand.CanExecuteChanged += viewModelCommand_CanExecuteChanged;
            _currentViewModel.FunctionalityStarted();
            _currentView = methodView;
            _mainWindow.currentView = methodView;
            _mainWindow.CommonSaveCommand = _saveCommand;
            _mainWindow.IsSaveCommandEnabled = _currentViewModel.IsSaveCommandEnabled;
            _mainWindow.IsViewActionsButtonVisible = _currentViewModel.IsViewActionsButtonVisible;
            _mainWindow.SetViewActionsButtonItems(_currentViewModel.ViewActionsButtonItems);
            _currentViewCaption = item.Caption;
            // Shows the caption with or without the marker, according to the save state right
            // after start.
            updateViewCaption(_saveCommand.CanExecute(null));
        }

        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void View_ItemSelected(object sender, NavBarItemSelectedEventArgs e)
        {
        }

        private void View_ItemSelecting(object sender, NavBarItemSelectingEventArgs e)
        {
            // A null new item is allowed through. It only forgets which item is open.
            if (e.NewItem == null)
            {
                _selectedItemData = null;
                return;
            }

            // The USB and client checks run before anything is closed, so a refused selection
            // leaves the running screen untouched.
            if (!_mainWindow.IsUsbStateOk)
            {
                UINotificationsService.ShowError(ShellStrings.UsbStateError);
                e.Cancel = true;
                return;
            }

            // The Tag was set to the INavMenuItem in AddMenuItem.
            INavMenuItem itemData = (INavMenuItem)(e.NewItem as NavBarItem).Tag;

            if (itemData.IsClientRequired && !ClientsManager.IsClientInitialized)
            {
                UINotificationsService.ShowError(ClientsViewStrings.ClientIsNotOpenedError);
                e.Cancel = true;
                return;
            }


            // Selecting the item that is already open does nothing. Otherwise the old screen must
            // close first, and if it doesn't, the selection is cancelled so the NavBar keeps
            // showing the previous item.
            if (_selectedItemData != itemData)
            {
                bool closingIsSuccess = closeCurrentFunctionality();
                if (closingIsSuccess)
                {
                    _selectedItemData = itemData;
                    setCurrentView(itemData);
                }
                e.Cancel = !closingIsSuccess;
            }
        }

        #endregion
    }
}
