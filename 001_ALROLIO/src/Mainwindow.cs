/*
 * The main shell window switches its content area between the navigation panel and an opened
 * functionality, and exposes the Save command and the "+" quick-action menu for that
 * functionality. A window message hook listens for drive arrival and removal, reloads the hardware
 * adapters and pushes the USB dongle state to the navigation panel and IsUsbStateOk. A timer
 * started in the constructor repeatedly empties WPF's internal automation event list on the UI
 * thread. Closing, whether from the close button or the window itself, goes through the
 * CurrentFunctionalityClosed event, whose handlers may refuse it. Initialize must be called after
 * injection to show the client location and the first USB state.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.NavBar;
using CommonServiceLocator;
using Unity;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Collections;
using System.Timers;
using ALROLIO.Common;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Interfaces;
using ALROLIO.HW;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Navigation;
using ALROLIO.UI.Common;
using ALROLIO.Versioning;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;


namespace ALROLIO
{
    /// <summary>
    /// Главное окно ALROLIO.
    /// </summary>
    public partial class MainWindow : DXWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Handlers set allowClose to tell whether the current functionality may close, and
        /// closeCurrentFunctionality returns that value.
        /// </summary>
        public delegate void FunctionalityCloseDelegate(out bool allowClose);

        /// <summary>
        /// WndProc checks the window message number against USB_EVENT and, for that message only,
        /// wParam against the two drive events; any other message or code is ignored.
        /// </summary>
        private const int USB_EVENT = 0x0219;
        private const int EVENT_DRIVE_ARRIVED = 0x8000;
        private const int EVENT_DRIVE_REMOVED = 0x8004;

        /// <summary>
        /// Null means the navigation panel is shown, because the currentView getter substitutes
        /// _mainNavigationPanel for null.
        /// </summary>
        private Control _currentView;
        private string _currentViewCaption;
        private NavigationPanel _mainNavigationPanel;
        private IClientsManager _clientsManager;
        /// <summary>
        /// MinValue lets the first timer tick pass the 300 ms throttle in RemoveAutomationClients.
        /// </summary>
        private DateTime _lastRemovedAutomationClients = DateTime.MinValue;
        /// <summary>
        /// Set to true whenever currentView is assigned null, and false for any other view.
        /// </summary>
        private volatile bool _isHomeView = true;
        /// <summary>
        /// Holds the result of the last detectUsbDevice call and stays false until a check returns
        /// UsbState.Ok.
        /// </summary>
        private bool _isUsbStateOk = false;

        /// <summary>
        /// Зависимость для установленной команды Save.
        /// </summary>
        public static readonly DependencyProperty CommonSaveCommandProperty =
            DependencyProperty.Register("CommonSaveCommand", typeof (ICommand), typeof (MainWindow),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Зависимость для доступности команды Save.
        /// </summary>
        public static readonly DependencyProperty IsSaveCommandEnabledProperty =
            DependencyProperty.Register("IsSaveCommandEnabled", typeof (bool), typeof (MainWindow),
                new UIPropertyMetadata(false));

        /// <summary>
        /// Содержит информацию о видимости кнопки быстрых команд.
        /// </summary>
        public static readonly DependencyProperty IsViewActionsButtonVisibleProperty =
            DependencyProperty.Register("IsViewActionsButtonVisible", typeof (bool), typeof (MainWindow),
                new UIPropertyMetadata(false));

        //Зависимость
        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        // зависимость
        [Dependency]
        public IHardwareEntry HardwareEntry { get; set; }

        //зависимость
        public IVersionStrategy VersionStrategy { get; set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public MainWindow([Dependency] IClientsManager clientsManager, [Dependency] IVersionStrategy versionStrategy)
        {
            // The panel and clients manager are assigned before InitializeComponent because the
            // currentView getter locks on the panel, returns it, and asks the clients manager for
            // the client location.
            VersionStrategy = versionStrategy;
            _mainNavigationPanel = new NavigationPanel();
            _mainNavigationPanel.SetCurrentVersion(versionStrategy.CurrentVersion);
            _clientsManager = clientsManager;

            DXLocalization.DXLocalizer.Localize();
            InitializeComponent();

            // A System.Timers.Timer repeats every 300 ms and raises Elapsed on a thread-pool
            // thread, so the removal is queued to the UI thread, which owns the event list.
            var aTimer = new Timer(300);
            aTimer.Elapsed += (_, __) => Dispatcher.BeginInvoke(new Action(RemoveAutomationClients));
            aTimer.Enabled = true;
        }

        /// <summary>
        /// Событие, наступившее после закрытия текущей функциональности.
        /// </summary>
        public event FunctionalityCloseDelegate CurrentFunctionalityClosed;

        /// <summary>
        /// Видимость панели с текущим функционалом.
        /// Не видна при открытии закладки с навигацией.
        /// </summary>
        public Visibility openedFunctionalityVisibility
        {
            get
            {
                // The navigation panel is not a FunctionalityView, so the functionality panel
                // collapses whenever currentView is null.
                return currentView is FunctionalityView ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Заголовок текущего функционала. Наличие заголовка определяет возможность навигации.
        /// </summary>
        public string currentViewCaption
        {
            get
            {
                return _currentViewCaption;
            }
            set
            {
                // Null falls back to the home-tab caption, so after the first assignment the
                // getter never returns null; before any assignment it does.
                _currentViewCaption = (value == null) ?
                    ShellStrings.CaptionHomeTab : value;
                // No dependency property backs this value, so bindings see changes only through
                // this notification.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("currentViewCaption"));
            }
        }

        /// <summary>
        /// Командусхранения для текущего функционала (для ufc).
        /// </summary>
        public ICommand CommonSaveCommand
        {
            get { return (ICommand) GetValue(CommonSaveCommandProperty); }
            set { SetValue(CommonSaveCommandProperty, value); }
        }

        /// <summary>
        /// Возможность вызова команды Save.
        /// </summary>
        public bool IsSaveCommandEnabled
        {
            get { return (bool) GetValue(IsSaveCommandEnabledProperty); }
            set { SetValue(IsSaveCommandEnabledProperty, value); }
        }

        /// <summary>
        /// Возможность отображения кнопки быстрых команд "+".
        /// </summary>
        public bool IsViewActionsButtonVisible
        {
            get { return (bool) GetValue(IsViewActionsButtonVisibleProperty); }
            set { SetValue(IsViewActionsButtonVisibleProperty, value); }
        }

        /// <summary>
        /// Текующий элемент. При открытии текущая панель навигации.
        /// </summary>
        public Control currentView
        {
            get
            {
                // While no functionality is open, each read refreshes the client location string,
                // so the panel shows the current client whenever it is displayed.
                lock (_mainNavigationPanel)
                {
                    if (_currentView == null)
                    {
                        UpdateCurrentClientLocation();
                        return _mainNavigationPanel;
                    }
                }
                return _currentView;
            }
            set
            {
                // openedFunctionalityVisibility is derived from currentView, so both names are
                // raised; otherwise bindings to it would keep the old visibility.
                _currentView = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("openedFunctionalityVisibility"));
                    PropertyChanged(this, new PropertyChangedEventArgs("currentView"));
                }
                _isHomeView = (value == null);                
            }
        }

        /// <summary>
        /// Установка отображения и действий кнопок быстрых команд.
        /// </summary>
        /// <param name="items">Список команд, с открытия которых вызывается функционал.</param>
        public void SetViewActionsButtonItems(IEnumerable<ViewActionItem> items)
        {
            // A new button replaces the previous content on each call, so earlier menu items are
            // dropped rather than merged.
            var dropDownBtn = new ALROLIO.UI.Controls.DropDownButton
            {
                Margin = new Thickness(0, 0, 4, 0),
                Caption = "+",
            };
            dropDownBtn.ClearMenuItems();
            foreach (var item in items)
            {
                // A separator is added only after at least one command, so leading separators
                // vanish: [separator, A, separator, B] yields A, separator, B. A trailing
                // separator is kept.
                if (item.IsSeparator)
                {
                    if (dropDownBtn.MenuItems.Count != 0)
                        dropDownBtn.AddSeparator();
                    continue;
                }
                dropDownBtn.AddMenuItem(item.Caption, item.Command);
            }
            cntViewActions.Content = dropDownBtn;
        }

        /// <summary>
        /// Открывает пункт выбора клиента, если клиент ещё не инициализирован.
        /// </summary>
        public void InitFirstPage(INavigationService navService)
        {
            // With a client already initialized the selected menu item is left alone; otherwise
            // the open-client item of the client management group is selected.
            if (_clientsManager.IsClientInitialized)
                return;
            navService.SetCurrentMenuItem(
                ShellStrings.ClientManagementGroup, ShellStrings.NavOpenClient);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The window handle exists only once the source is initialized, so the message hook is
            // installed here and not in the constructor.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == USB_EVENT)
            {
                // handled is never set and zero is returned, so every message, the USB ones
                // included, still goes on to default processing.
                if ((int)wParam == EVENT_DRIVE_ARRIVED || (int)wParam == EVENT_DRIVE_REMOVED)
                {
                    detectUsbDevice();
                }
            }
            return IntPtr.Zero;
        }

        private void detectUsbDevice()
        {
            // Adapters are reloaded before the dongle is queried. The state goes both to the
            // navigation panel and to IsUsbStateOk, which is true only for UsbState.Ok.
            HardwareEntry.LoadAdapters();
            var state = CheckUsbState();
            _mainNavigationPanel.SetUsbState(state);
            IsUsbStateOk = (state == UsbState.Ok);
        }

        public void Initialize()
        {
            // HardwareEntry is injected through a property, which the container fills after the
            // constructor returns, so the first USB check is done here and not in the constructor.
            UpdateCurrentClientLocation();
            detectUsbDevice();
        }

        public bool IsUsbStateOk
        {
            get { return _isUsbStateOk; }
            private set { _isUsbStateOk = value; }
        }
        #region region_privat_methods

        /// <summary>
        /// Обновить строку текущей базы в панели навигации на актуальную.
        /// </summary>
        private void UpdateCurrentClientLocation()
        {
            // Without an initialized client, the panel shows the undefined-client caption instead
            // of a location.
            if (_clientsManager.IsClientInitialized)
                _mainNavigationPanel.SetClientLocation(_clientsManager.GetCurrentClientLocation());
            else
                _mainNavigationPanel.SetClientLocation(ClientsViewStrings.UndefinedClientCaption);
        }

        private void RemoveAutomationClients()
        {
            // Any exception, including a member not found by name, is swallowed, and the next
            // timer tick tries again.
            try
            {
                // Duration takes the absolute difference. A call 250 ms after the last run returns
                // early, while one 350 ms after proceeds and restamps the time.
                if ((DateTime.Now - _lastRemovedAutomationClients).Duration().TotalMilliseconds < 300)
                    return;
                _lastRemovedAutomationClients = DateTime.Now;
                // Reflection reaches WPF's non-public ContextLayoutManager for this window's
                // dispatcher and reads its AutomationEvents list. The list's _count, _head and
                // Remove members are then looked up on each run.
                var contextLayoutManager = Assembly.GetAssembly(typeof(ContentElement)).GetType("System.Windows.ContextLayoutManager")
                                   .GetMethod("From", BindingFlags.Static | BindingFlags.NonPublic)
                                   .Invoke(null, new object[] { this.Dispatcher });
                var automationEvents = contextLayoutManager.GetType().GetProperty("AutomationEvents", BindingFlags.Instance | BindingFlags.NonPublic)
                                   .GetValue(contextLayoutManager, null);

                FieldInfo countField = automationEvents.GetType().GetField("_count", BindingFlags.NonPublic | BindingFlags.Instance);
                FieldInfo headField = automationEvents.GetType().GetField("_head", BindingFlags.NonPublic | BindingFlags.Instance);
                MethodInfo removeMethod = automationEvents.GetType().GetMethod("Remove", BindingFlags.NonPublic | BindingFlags.Instance);

                // The current head is removed repeatedly until the count reads zero, which empties
                // the list.
                while((int)countField.GetValue(automationEvents) > 0)
                {
                    var head = headField.GetValue(automationEvents);
                    removeMethod.Invoke(automationEvents, new object[] {head});
                }
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// Логика закрытия текущей функциональности (либо открытие панели с навигацией).
        /// </summary>
        private bool closeCurrentFunctionality()
        {
            // With no subscriber, closing is always allowed. With several subscribers, the
            // delegate is multicast and allowClose holds the value written by the last handler.
            if (CurrentFunctionalityClosed == null)
                return true;
            bool allowClose;
            CurrentFunctionalityClosed(out allowClose);
            return allowClose;
        }

        /// <summary>
        /// Определяет состояния USB-ключа. 
        /// </summary>
        /// <returns> состояния USB-ключа</returns>
        private UsbState CheckUsbState()
        {
            try
            {
                // A missing dongle gives ProgstationNotDetected. A plugged dongle gives Ok only
                // when its version equals the running version, and WrongProgstation otherwise. Any
                // exception from the hardware calls counts as no dongle.
                if (!HardwareEntry.IsUsbDonglePlugged())
                    return UsbState.ProgstationNotDetected;
                if (HardwareEntry.GetCurrentVersionFromUsb() == VersionStrategy.CurrentVersion)
                    return UsbState.Ok;
                return UsbState.WrongProgstation;
            }
            catch 
            {
                return UsbState.ProgstationNotDetected;
            }
        }

        #region event_handling

        /// <summary>
        /// Закрытие текущей функциональности (открытие панели с навигацией).
        /// </summary>
        private void btnCloseFunctionality_Click(object sender, RoutedEventArgs e)
        {
            // The returned permission is discarded; any effect comes from the
            // CurrentFunctionalityClosed handlers themselves.
            closeCurrentFunctionality();
        }

        /// <summary>
        /// Обработчик кнопки помощи.
        /// </summary>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            // A FileNotFoundException, or the shell's file-not-found error, is reported as a missing
            // help file, and any other failure as a read error.
            try
            {
                // Process.Start hands the file to the shell, so it opens in the program associated
                // with PDF files.
                Process.Start(Path.Combine(DirectoryHelper.ApplicationDirectory, "Help.pdf"));
            }
            catch (FileNotFoundException)
            {
                UINotificationsService.ShowError(ShellStrings.ErrHelpFileNotExist);
            }
            catch (Win32Exception ex) when (ex.NativeErrorCode == 2)
            {
                UINotificationsService.ShowError(ShellStrings.ErrHelpFileNotExist);
            }
            catch
            {
                UINotificationsService.ShowError(ShellStrings.ErrHelpFileRead);
            }
        }

        /// <summary>
        /// Закрытие окна ALROLIO.
        /// </summary>
        private void MainWindowObject_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A handler that refuses cancels the window close. Otherwise the whole application
            // shuts down, not just this window.
            e.Cancel = !closeCurrentFunctionality();
            if (!e.Cancel)
                Application.Current.Shutdown();
        }

        /// <summary>
        /// Обработчик кнопки вызова "О программе".
        /// </summary>
        private void btnInfo_Click(object sender, RoutedEventArgs e)
        {
            // Resolved through the service locator so the container supplies its dependencies.
            // ShowDialog blocks until the about window closes, and setting the owner keeps it tied
            // to this window.
            var aboutWindow = ServiceLocator.Current.GetInstance<AboutWindow>();
            aboutWindow.Owner = this;
            aboutWindow.ShowDialog();
        }
        #endregion


        #region event_definiton
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
