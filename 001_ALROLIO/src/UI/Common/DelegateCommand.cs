using System;
using System.Windows.Input;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// A command over delegates. CanExecuteChanged is raised on request and, once something
	/// listens to it, whenever WPF suggests a requery (input, focus changes).
	/// </summary>
	public class DelegateCommand<T> : ICommand
	{
		private readonly Action<T> _execute;
		private readonly Func<T, bool> _canExecute;
		// Kept here because CommandManager holds its handlers weakly.
		private readonly EventHandler _requerySuggested;
		private EventHandler _canExecuteChanged;

		public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
		{
			_execute = execute;
			_canExecute = canExecute;
			_requerySuggested = (s, e) => RaiseCanExecuteChanged();
		}

		public event EventHandler CanExecuteChanged
		{
			add
			{
				if (_canExecuteChanged == null)
					CommandManager.RequerySuggested += _requerySuggested;
				_canExecuteChanged += value;
			}
			remove
			{
				_canExecuteChanged -= value;
				if (_canExecuteChanged == null)
					CommandManager.RequerySuggested -= _requerySuggested;
			}
		}

		public bool CanExecute(object parameter) => _canExecute == null || _canExecute((T)parameter);

		public void Execute(object parameter) => _execute((T)parameter);

		public void RaiseCanExecuteChanged() => _canExecuteChanged?.Invoke(this, EventArgs.Empty);
	}

	public class DelegateCommand : DelegateCommand<object>
	{
		public DelegateCommand(Action execute, Func<bool> canExecute = null)
			: base(p => execute(), canExecute == null ? (Func<object, bool>)null : p => canExecute())
		{
		}
	}
}
