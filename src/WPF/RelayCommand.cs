/*
 * Wraps a required execute delegate and an optional can-execute predicate as a WPF ICommand for
 * view models.
 */
using System;
using System.Windows.Input;

namespace GisCore.WPF
{
    /// <summary>
    /// コマンド入力をMVVMスタイルで処理する ICommand インターフェイス実装クラスです。
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        #region ICommand Members

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always enabled; otherwise the predicate decides for
            // each parameter.
            return _canExecute == null ? true : _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Forwards to CommandManager.RequerySuggested, so WPF asks CanExecute again on its own
            // input cues instead of this class raising the event itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion
    }
}
